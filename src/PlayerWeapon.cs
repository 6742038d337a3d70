using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's gun. Fire shoots the chosen weapon's bullet from the muzzle toward the pointer,
/// with a casing and the muzzle flash.
/// </summary>
public class PlayerWeapon : MonoBehaviour, IWeapon
{
    /// <summary>
    /// Bullet prefabs are loaded from BulletPathStart + the weapon's Bullet (a BulletType name),
    /// the casing from ShellPath.
    /// </summary>
    public static string BulletPathStart = "Bullet/";
    public static string ShellPath = "Bullet/Shell";

    public Transform Muzzle;
    public Transform ShellPoint;
    public GameObject FlashFireImage;
    public float FlashTime = 0.05f;
    public float ShellLifeTime = 5;

    public void Fire()
    {
        int index;
        WeaponData data = GameDataManager.Instance.GetWeaponDatazByID(GameDataManager.Instance.SelfData.ChooseWeapon, out index);

        Vector2 dir = InputHelper.WorldPos - new Vector2(Muzzle.position.x, Muzzle.position.y);

        GameObject go = Instantiate(Resources.Load<GameObject>(BulletPathStart + data.Bullet));
        go.transform.position = Muzzle.position;
        go.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);

        float damage = data.Damage;
        if (data.IsGoldGun)
        {
            damage *= UserLevelManager.Instance.GoldHighlyLevel();
        }
        go.GetComponent<BulletBase>().Init(data.Speed, damage, (BulletType)Enum.Parse(typeof(BulletType), data.Bullet), data.HeadshotRate, data.Range);

        CreateShell();
        FlashFireImagePlay();
    }

    public void CreateShell()
    {
        GameObject go = Instantiate(Resources.Load<GameObject>(ShellPath));
        go.transform.position = ShellPoint.position;
        go.GetComponent<Shell>().Init(1);
        Destroy(go, ShellLifeTime);
    }

    public void FlashFireImagePlay()
    {
        FlashFireImage.SetActive(true);
        StartCoroutine(HideFlash());
    }

    private IEnumerator HideFlash()
    {
        yield return new WaitForSeconds(FlashTime);
        FlashFireImage.SetActive(false);
    }
}
