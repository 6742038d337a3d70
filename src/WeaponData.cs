/// <summary>
/// One weapon of weaponData.json. An upgrade of a slot at level n costs LevelUpBasePrice +
/// LevelUpBasePriceAddCount * n. Bullet is the name of a BulletType; Range -1 is unlimited.
/// </summary>
[System.Serializable]
public class WeaponData
{
    public int ID;
    public int Price;
    public int LevelUpBasePrice;
    public int LevelUpBasePriceAddCount;
    public string Bullet;
    public float Speed;
    public float Damage;
    public float HeadshotRate;
    public float Range;
    public bool IsGoldGun;
}
