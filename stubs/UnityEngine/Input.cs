// A plain stand-in for Unity (not Unity): the input and immediate-mode GUI that the game's code calls.
using System.Collections.Generic;

namespace UnityEngine {
  public enum KeyCode { Escape }
  public enum TouchPhase { Began }
  public enum TextAnchor { UpperLeft, UpperCenter }

  public struct Touch {
    public TouchPhase phase;
    public Vector2 position;
  }

  // set by the player loop for one frame
  public static class Input {
    internal static bool escape;
    internal static Touch[] touches = new Touch[0];

    public static int touchCount { get { return touches.Length; } }
    public static Touch GetTouch(int index) { return touches[index]; }
    public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
  }

  public class GUIStyle {
    public TextAnchor alignment;
    public Font font;
    public int fontSize;
  }

  public class GUISkin {
    public Font font;
    private GUIStyle label = new GUIStyle();

    public GUIStyle GetStyle(string styleName) { return label; }
  }

  public static class GUI {
    public static GUISkin skin = new GUISkin();
    public static int depth;
    public static Color color = Color.white;
    internal static Vector2? tap;
    // what this frame drew, for the host to show
    public static List<(string texture, Rect rect, Color color)> drawn = new List<(string, Rect, Color)>();

    public static void DrawTexture(Rect position, Texture image) {
      drawn.Add((image.name, position, color));
    }

    public static bool Button(Rect position, Texture image) {
      DrawTexture(position, image);
      return tap is Vector2 p && position.Contains(p);
    }
  }
}
