/// <summary>
/// A weapon of the shop.
/// </summary>
public interface IWeapon {
  string weaponID { get; }
  int price { get; }
}
