/// <summary>
/// What the level scene plays.
/// </summary>
public static class Game {
  public static GameMode gameMode;
  public static string SelectedLevelName;
}
