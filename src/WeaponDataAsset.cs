using UnityEngine;

/// <summary>
/// One weapon's pictures in Resources/Framework/weaponData.asset. The art is not shipped: both
/// sprites are blank placeholders.
/// </summary>
[System.Serializable]
public class WeaponDataAsset
{
    public int ID;

    private Sprite thumbnail = new Sprite();
    private Sprite bulletSprite = new Sprite();

    public Sprite GetThumbnail()
    {
        return thumbnail;
    }

    public Sprite GetBulletSprite()
    {
        return bulletSprite;
    }
}
