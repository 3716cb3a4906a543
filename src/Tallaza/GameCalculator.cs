/// <summary>
/// Sixteen entries, so valid indexes run from 0 to 15.
/// </summary>
public static class GameCalculator {
  // experience that each player level needs
  public static int[] level = {
    100, 200, 350, 550, 800, 1100, 1450, 1850, 2300, 2800, 3350, 3950, 4600, 5300, 6050, 6850
  };
}
