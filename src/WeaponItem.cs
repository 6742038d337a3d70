using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One weapon of the shop's list, showing its thumbnail. A tap puts the weapon on show.
/// </summary>
public class WeaponItem : MonoBehaviour
{
    public Image Thumbnail;

    private int weaponID;

    public void Init(int weaponID)
    {
        this.weaponID = weaponID;
        Thumbnail.sprite = WeaponDataManager.Instance.GetThumbnail(weaponID);
    }

    public void OnButtonClick()
    {
        UIManager.Instance.ShopMenu.OnWeaponButtonClick(weaponID);
    }
}
