/*
 * Keeps a black full-screen cover whose alpha moves toward the target of the last FadeIn or
 * FadeOut by speed × deltaTime each Update. On arrival it calls that fade's callback once and sets
 * isFaded only when the cover has cleared to 0. OnGUI draws the cover; DrawDarkness raises it to
 * at least half alpha for the next OnGUI only, so it must be called every frame.
 */
using System;
using UnityEngine;

/// <summary>
/// The scene's fade: a black cover that fades in and out, and the dim behind the mode cards.
/// </summary>
public class Darkness : MonoBehaviour {
  public static Darkness instance;
  public Texture texture;
  public bool isFaded;

  /// <summary>
  /// Starts fully covered, so nothing shows until a FadeIn.
  /// </summary>
  private float alpha = 1;
  private float target = 1;
  private float speed;
  private bool fading;
  private bool dim;
  private Action onFaded;

  void Awake() {
    instance = this;
  }

  public void FadeIn(Action callback) {
    Fade(0, callback, 0.5f);
  }

  public void FadeOut(Action callback, float seconds = 1) {
    Fade(1, callback, seconds);
  }

  private void Fade(float to, Action callback, float seconds) {
    target = to;
    speed = 1 / seconds;
    onFaded = callback;
    fading = true;
    isFaded = false;
  }

  // dims the screen this frame
  public void DrawDarkness() {
    dim = true;
  }

  void Update() {
    if (!fading) {
      return;
    }
    alpha = Mathf.MoveTowards(alpha, target, speed * Time.deltaTime);
    if (alpha == target) {
      fading = false;
      isFaded = target == 0;
      if (onFaded != null) {
        onFaded();
      }
    }
  }

  void OnGUI() {
    float cover = dim ? Mathf.Max(alpha, 0.5f) : alpha;
    dim = false;
    if (cover > 0) {
      GUI.color = new Color(0, 0, 0, cover);
      GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
      GUI.color = Color.white;
    }
  }
}
