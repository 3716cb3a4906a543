/*
 * Reports an achievement id at progress 100 through Unity's Social API and logs the id when the
 * report fails; the constants are the ids.
 */
using UnityEngine;

/// <summary>
/// Reports achievements to the platform's service.
/// </summary>
public static class AchievementController {
  public const string cityIsYours = "cityIsYours";
  public const string godFather = "godFather";
  public const string bomberMan = "bomberMan";
  public const string rich = "rich";
  public const string killingMachine = "killingMachine";

  public static void UnlockAchievement(string id) {
    Social.ReportProgress(id, 100, success => {
      if (!success) {
        Debug.Log("achievement not reported: " + id);
      }
    });
  }
}
