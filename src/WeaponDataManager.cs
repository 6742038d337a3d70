/*
 * Loads the weapon asset list into a dictionary keyed by weapon ID on first use of Instance, then
 * serves thumbnail and bullet sprites from it. A lookup of an unknown ID logs a warning and
 * returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTETIA.Util;

public class WeaponDataManager {

    private static WeaponDataManager instance;

    private static string weaponConfigPathPrefix = "Assets/Resources/";
    private const string weaponConfigPathMiddlefix = "Framework/weaponData";
    private const string weaponConfigPathPostfix = ".asset";


    /// <summary>
    /// 对应id 的 讯息
    /// </summary>
    private Dictionary<int, WeaponDataAsset> weaponDataAssetDict;

    private WeaponDataManager()
    {
        // Resources.Load takes a path relative to a Resources folder with no extension, so only
        // the middle part is used; weaponConfigPath names the same asset by its full project path.
        WeaponDataAssetList weaponDataAssetList = Resources.Load<WeaponDataAssetList>(weaponConfigPathMiddlefix);
        weaponDataAssetDict = new Dictionary<int, WeaponDataAsset>();
        foreach (WeaponDataAsset data in weaponDataAssetList.weaponDataList)
        {
            // Dictionary.Add throws on a repeated key, so every ID in the asset list must be
            // unique.
            weaponDataAssetDict.Add(data.ID, data);
        }
    }

    /// <summary>
    /// 武器配置路径, 仅在編輯器下生效
    /// </summary>
    public static string weaponConfigPath
    {
        get { return weaponConfigPathPrefix + weaponConfigPathMiddlefix + weaponConfigPathPostfix; }
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static WeaponDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The instance is built on first access, and that is when the asset list is
                // loaded.
                instance = new WeaponDataManager();
            }
            return instance;
        }
    }


    public void Init()
    {
    }


    /// <summary>
    /// Gets the weapon thumbnail.
    /// </summary>
    /// <returns>The weapon thumbnail.</returns>
    /// <param name="ID">Id.</param>
    public Sprite GetThumbnail(int ID)
    {
        WeaponDataAsset temp;
        if (weaponDataAssetDict.TryGetValue(ID, out temp))
        {
            return temp.GetThumbnail();
        }
        OBTETIA_Debug.LogWarning("id :" + ID + " is not exits!!!!");

        return null;
    }

    /// <summary>
    /// 获取子弹图片
    /// </summary>
    /// <returns>The weapon thumbnail.</returns>
    /// <param name="ID">Id.</param>
    public Sprite GetBulletSprite(int ID)
    {
        WeaponDataAsset dataAsset;
        if (weaponDataAssetDict.TryGetValue(ID, out dataAsset))
        {
            return dataAsset.GetBulletSprite();
        }
        OBTETIA_Debug.LogWarning("id :" + ID + " is not exits!!!!");
        return null;
    }
}
