using System.Collections.Generic;

/// <summary>
/// The contents of StreamingAssets/weaponData.json.
/// </summary>
[System.Serializable]
public class AllWeaponData
{
    public List<WeaponData> Weapons;
}
