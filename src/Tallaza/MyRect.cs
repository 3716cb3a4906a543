using System;
using UnityEngine;

/// <summary>
/// A rect that a tap zoom can change while it is drawn.
/// </summary>
[Serializable]
public class MyRect {
  public Rect rect;
}
