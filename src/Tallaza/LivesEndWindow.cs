using UnityEngine;

/// <summary>
/// The out-of-lives window: the back key closes it, and it closes itself when a life is back.
/// </summary>
public class LivesEndWindow : MonoBehaviour {
  public static bool isActive;

  public void Show() {
    isActive = true;
    gameObject.SetActive(true);
  }

  void Update() {
    if (Input.GetKeyDown(KeyCode.Escape)) {
      Close();
      return;
    }
    LifeTimeController.CheckLifes();
    if (EncryptedPlayerPrefs.GetInt("PlayerLives", LifeTimeController.maxLives) > 0) {
      Close();
      SelectLevelScreen.m_selectScreen.Invoke("OnTimeout", 0);
    }
  }

  private void Close() {
    isActive = false;
    gameObject.SetActive(false);
  }
}
