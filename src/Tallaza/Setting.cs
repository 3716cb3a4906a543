using UnityEngine;

/// <summary>
/// The settings panel.
/// </summary>
public class Setting : MonoBehaviour {
  public bool canMove = true;
}
