/*
 * Picks each mode name by Application.systemLanguage: Japanese and Chinese get their own text, and
 * every other language gets the English one, all through the shared static Instance.
 */
using UnityEngine;

/// <summary>
/// The mode names in the system language.
/// </summary>
public class Localizer {
  public static Localizer Instance = new Localizer();

  /// <summary>
  /// True only for Japanese; Chinese gives false.
  /// </summary>
  public bool isjp {
    get { return Application.systemLanguage == SystemLanguage.Japanese; }
  }

  /// <summary>
  /// The arguments go English, Japanese, Chinese.
  /// </summary>
  private string Text(string english, string japanese, string chinese) {
    switch (Application.systemLanguage) {
    case SystemLanguage.Japanese:
      return japanese;
    case SystemLanguage.Chinese:
      return chinese;
    default:
      return english;
    }
  }

  public string Robbery() { return Text("Robbery", "強盗", "抢劫"); }
  public string Defend() { return Text("Defend", "防衛", "防守"); }
  public string Attack() { return Text("Attack", "攻撃", "进攻"); }
  public string Survival() { return Text("Survival", "サバイバル", "生存"); }
  public string Endless() { return Text("Endless", "エンドレス", "无尽"); }
}
