using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The menus' texture buttons and their tap zoom.
/// </summary>
public static class MainMenu {
  private const int zoomFrames = 5;
  private const float cardZoom = 10;

  public static bool Button(Rect rect, Texture texture, bool canShow) {
    return GUI.Button(rect, texture);
  }

  public static bool Button(MonoBehaviour owner, MyRect rect, Texture texture) {
    return Button(owner, rect, texture, null, true);
  }

  // a tap zooms the rect and calls onZoomEnd when the zoom ends
  public static bool Button(MonoBehaviour owner, MyRect rect, Texture texture, Action onZoomEnd, bool flag) {
    if (!GUI.Button(rect.rect, texture)) {
      return false;
    }
    owner.StartCoroutine(Zoom(rect.rect, cardZoom, r => rect.rect = r, onZoomEnd));
    return true;
  }

  public static IEnumerator TapZoomIN(GUITexture texture, float pixels, Action onZoomEnd = null) {
    return Zoom(texture.pixelInset, pixels, r => texture.pixelInset = r, onZoomEnd);
  }

  // grows the rect by that many pixels and back over a few frames
  private static IEnumerator Zoom(Rect start, float pixels, Action<Rect> set, Action onZoomEnd) {
    for (int i = 1; i <= 2 * zoomFrames; i++) {
      float grow = pixels * (zoomFrames - Math.Abs(zoomFrames - i)) / zoomFrames;
      set(new Rect(start.x - grow / 2, start.y - grow / 2, start.width + grow, start.height + grow));
      yield return null;
    }
    if (onZoomEnd != null) {
      onZoomEnd();
    }
  }
}
