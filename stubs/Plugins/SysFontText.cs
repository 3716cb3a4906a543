// Replaces an outside script: the SysFont plug-in's text component, which holds the text it shows and its colour.
using UnityEngine;

public class SysFontText : MonoBehaviour {
  public string Text = "";
  public Color FontColor = Color.white;
}
