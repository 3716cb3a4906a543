using UnityEngine;

/// <summary>
/// Base of the screens: the background and the fonts.
/// </summary>
public class BaseGUI : MonoBehaviour {
  public GUITexture background;
  public Font[] fonts;

  // covers the screen with the background, its aspect kept and centred
  protected void CalcBackgroundRect() {
    float width = background.texture.width;
    float height = background.texture.height;
    float scale = Mathf.Max(Screen.width / width, Screen.height / height);
    background.pixelInset = new Rect((Screen.width - width * scale) / 2, (Screen.height - height * scale) / 2,
                                     width * scale, height * scale);
  }
}
