using System;

/// <summary>
/// Lives: one comes back each period since the saved time of the last change, up to the most.
/// </summary>
public static class LifeTimeController {
  public const int period = 30 * 60;
  public const int maxLives = 5;
  public const string timeKey = "lifeTime";

  private static int Now() {
    return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
  }

  public static void CheckLifes() {
    int now = Now();
    int lives = EncryptedPlayerPrefs.GetInt("PlayerLives", maxLives);
    int time = EncryptedPlayerPrefs.GetInt(timeKey, now);
    int given = Math.Max(0, Math.Min((now - time) / period, maxLives - lives));
    EncryptedPlayerPrefs.SetInt("PlayerLives", lives + given);
    EncryptedPlayerPrefs.SetInt(timeKey, time + given * period);
  }

  // false with no lives left; spend takes a life
  public static bool IsAllowToPlay(bool spend) {
    CheckLifes();
    int lives = EncryptedPlayerPrefs.GetInt("PlayerLives", maxLives);
    if (lives <= 0) {
      return false;
    }
    if (spend) {
      if (lives >= maxLives) {
        EncryptedPlayerPrefs.SetInt(timeKey, Now());
      }
      EncryptedPlayerPrefs.SetInt("PlayerLives", lives - 1);
    }
    return true;
  }
}
