/// <summary>
/// A weapon's upgrade state.
/// </summary>
public class WeaponParams {
  public bool isBought;
}
