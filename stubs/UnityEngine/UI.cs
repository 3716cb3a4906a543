// A plain stand-in for Unity's UI (not Unity): the components that the game's code calls.
namespace UnityEngine.UI {
  public class Text : MonoBehaviour {
    public string text = "";
  }

  public class Image : MonoBehaviour {
    public Sprite sprite;
    public float fillAmount = 1;
  }
}
