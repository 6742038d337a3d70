using System;
using UnityEngine;

/// <summary>
/// The shooting part of the host: the bullet and casing prefabs, and the game scene's HUD with
/// the player, the weapon and the score.
/// </summary>
public static class HudBuilder
{
    /// <summary>
    /// Bullet prefabs at "Bullet/&lt;BulletType&gt;" (Spas, the shotgun, uses K98Bullet's
    /// penetration and fall-off) and the casing at "Bullet/Shell"; impacts are blank placeholders.
    /// </summary>
    public static void Register()
    {
        using (EngineHost.PrefabScope())
        {
            GameObject hitEffect = new GameObject("HitEffect");
            hitEffect.AddComponent<SpriteRenderer>();

            foreach (BulletType type in Enum.GetValues(typeof(BulletType)))
            {
                GameObject go = new GameObject(type + "Bullet");
                go.AddComponent<SpriteRenderer>().sortingLayerName = SortingLayers.Bullets;
                BulletBase bullet;
                if (type == BulletType.Mauser)
                {
                    bullet = go.AddComponent<MauserBullet>();
                }
                else if (type == BulletType.MG42)
                {
                    bullet = go.AddComponent<MG42Bullet>();
                }
                else
                {
                    bullet = go.AddComponent<K98Bullet>();
                }
                bullet.DefaultHitEffect = hitEffect;
                EngineHost.RegisterPrefab(PlayerWeapon.BulletPathStart + type, go);
            }

            GameObject shell = new GameObject("Shell");
            shell.AddComponent<SpriteRenderer>().sortingLayerName = SortingLayers.Bullets;
            shell.AddComponent<Rigidbody2D>();
            shell.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.05f);
            shell.AddComponent<Shell>();
            EngineHost.RegisterPrefab(PlayerWeapon.ShellPath, shell);
        }
    }

    /// <summary>
    /// GameUIManager (its Start starts the scene), the player at the left of the screen with the
    /// weapon, its muzzle, casing point and flash, and the ScoreManager.
    /// </summary>
    public static void AddSceneObjects()
    {
        GameObject ui = new GameObject("GameUIManager");
        GameUIManager gameUI = ui.AddComponent<GameUIManager>();
        gameUI.FastShootGuidance = Hint("FastShootGuidance", ui.transform);
        gameUI.TapPropGuidance = Hint("TapPropGuidance", ui.transform);
        gameUI.TapProp2Guidance = Hint("TapProp2Guidance", ui.transform);

        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(-6, 1, 0);
        player.AddComponent<SpriteRenderer>();
        BoxCollider2D box = player.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1, 2);
        box.isTrigger = true;
        player.AddComponent<PlayerPosSet>();
        PlayerWeapon weapon = player.AddComponent<PlayerWeapon>();
        weapon.Muzzle = Child("Muzzle", player.transform, new Vector3(-5.2f, 1.4f, 0));
        weapon.ShellPoint = Child("ShellPoint", player.transform, new Vector3(-5.4f, 1.4f, 0));
        weapon.FlashFireImage = Child("FlashFireImage", weapon.Muzzle, weapon.Muzzle.position).gameObject;
        weapon.FlashFireImage.AddComponent<SpriteRenderer>();
        weapon.FlashFireImage.SetActive(false);
        gameUI.player = player;

        new GameObject("ScoreManager").AddComponent<ScoreManager>();
    }

    private static GameObject Hint(string name, Transform parent)
    {
        GameObject go = Child(name, parent, parent.position).gameObject;
        go.SetActive(false);
        return go;
    }

    private static Transform Child(string name, Transform parent, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.transform.parent = parent;
        return go.transform;
    }
}
