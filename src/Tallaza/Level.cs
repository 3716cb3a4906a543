/// <summary>
/// Holds one static level number that any code can read or set.
/// </summary>
public static class Level {
  public static int curentLevelNumber;
}
