using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Resources/Framework/weaponData.asset: the weapons' pictures by weapon ID.
/// </summary>
public class WeaponDataAssetList : ScriptableObject
{
    public List<WeaponDataAsset> weaponDataList;
}
