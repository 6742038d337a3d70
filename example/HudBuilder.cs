using System;
using System.Reflection;
using UnityEngine;
using static Parts;

/// <summary>
/// The shooting part of the host: the bullet and casing prefabs, and the game scene's HUD with
/// the player, the weapon and the score.
/// </summary>
public static class HudBuilder
{
    /// <summary>
    /// Bullet prefabs at "Bullet/&lt;BulletType&gt;" (Spas, the shotgun, uses K98Bullet's
    /// penetration and fall-off), the casing at "Bullet/Shell", and an impact per WorldTag tag
    /// besides the default one; impacts are blank placeholders.
    /// </summary>
    public static void Register()
    {
        using (EngineHost.PrefabScope())
        {
            GameObject hitEffect = new GameObject("HitEffect");
            hitEffect.AddComponent<SpriteRenderer>();
            foreach (FieldInfo field in typeof(WorldTag).GetFields())
            {
                string tag = (string)field.GetValue(null);
                GameObject tagEffect = new GameObject("HitEffect" + tag);
                tagEffect.AddComponent<SpriteRenderer>();
                EngineHost.RegisterPrefab(BulletBase.HitEffectPathStart + tag, tagEffect);
            }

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
        gameUI.FastShootGuidance = Inactive(Child(ui, "FastShootGuidance"));
        gameUI.TapPropGuidance = Inactive(Child(ui, "TapPropGuidance"));
        gameUI.TapProp2Guidance = Inactive(Child(ui, "TapProp2Guidance"));
        gameUI.PausePanel = Inactive(Child(ui, "PausePanel"));

        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(-6, 1, 0);
        player.AddComponent<SpriteRenderer>();
        Box(player, 1, 2, true);
        player.AddComponent<PlayerPosSet>();
        PlayerWeapon weapon = player.AddComponent<PlayerWeapon>();
        weapon.Muzzle = Child(player, "Muzzle").transform;
        weapon.Muzzle.position = new Vector3(-5.2f, 1.4f, 0);
        weapon.ShellPoint = Child(player, "ShellPoint").transform;
        weapon.ShellPoint.position = new Vector3(-5.4f, 1.4f, 0);
        weapon.FlashFireImage = Inactive(Sprite(weapon.Muzzle.gameObject, "FlashFireImage"));
        gameUI.player = player;

        new GameObject("ScoreManager").AddComponent<ScoreManager>();
    }
}
