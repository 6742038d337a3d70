using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using static Parts;

/// <summary>
/// The enemy prefabs the Unity project keeps under Resources/Enemy, and the game scene's enemy and
/// particle managers. Every enemy type is a runner zombie with blank placeholder art.
/// </summary>
public static class ZombieBuilder
{
    public static void Register()
    {
        using (EngineHost.PrefabScope())
        {
            GameObject bloodSpray = new GameObject("BloodSpray");
            bloodSpray.AddComponent<ParticleSystem>();

            SkeletonDataAsset skeletonData = new SkeletonDataAsset();
            skeletonData.AddAnimation("Run", 1f);
            skeletonData.AddAnimation("Down", 1f);
            skeletonData.AddAnimation("Attack1", 1f);
            // The swing lands halfway through the attack.
            skeletonData.AddAnimation("Attack2", 1f, ("Event_Att", 0.5f));
            skeletonData.AddAnimation("Death_Head", 1f);
            skeletonData.AddAnimation("Death_Normal", 1f);
            skeletonData.AddAnimation("Death_BoomBack", 1f);
            skeletonData.AddAnimation("Death_BoomFront", 1f);
            skeletonData.AddAnimation("Burning", 1f);

            foreach (EnemyType type in Enum.GetValues(typeof(EnemyType)))
            {
                EngineHost.RegisterPrefab("Enemy/" + type, BuildZombie(type.ToString(), skeletonData, bloodSpray));
            }

            EngineHost.RegisterPrefab(GameUIManager.WaveSliderItemPath, BuildWaveSliderItem());
            EngineHost.RegisterPrefab(GameUIManager.SettlementPath, BuildSettlement());
        }
    }

    public static void AddSceneObjects()
    {
        new GameObject("EnemyManager").AddComponent<EnemyManager>();
        new GameObject("ParticlesManager").AddComponent<ParticlesManager>();
    }

    /// <summary>
    /// A zombie standing with its feet at its origin, about 2 units tall, facing left.
    /// </summary>
    private static GameObject BuildZombie(string name, SkeletonDataAsset skeletonData, GameObject bloodSpray)
    {
        GameObject root = new GameObject(name);
        SkeletonAnimation skeleton = root.AddComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = skeletonData;
        RunnerZombie zombie = root.AddComponent<RunnerZombie>();
        // The body EnemyController pushes: its box on layer 11, the layer that sets land mines off;
        // shots, blasts and the rock reach the parts below (layer 10).
        root.layer = 11;
        root.AddComponent<Rigidbody2D>();
        Box(root, 0.6f, 2f, false, 0f, 1f);
        root.AddComponent<EnemyController>().IgnoreCollider = new List<Collider2D>();

        zombie.WeightCenter = Child(root, "WeightCenter", 0f, 1f).transform;
        zombie.FootPoint = Child(root, "FootPoint").transform;
        zombie.HeadPoint = Child(root, "HeadPoint", 0f, 2f).transform;

        Part(root, zombie, "Head", 0f, 1.75f, 0.5f, 0.5f);
        Part(root, zombie, "Body", 0f, 1.1f, 0.6f, 0.8f);
        Part(root, zombie, "LeftArm", -0.4f, 1.1f, 0.2f, 0.7f);
        Part(root, zombie, "RightArm", 0.4f, 1.1f, 0.2f, 0.7f);
        Part(root, zombie, "LeftLeg", -0.15f, 0.35f, 0.25f, 0.7f);
        Part(root, zombie, "RightLeg", 0.15f, 0.35f, 0.25f, 0.7f);

        // The sprite pieces the ragdoll works on; the arms are the ones a shot can knock off.
        GameObject visual = Child(root, "Visual");
        zombie.WeightPart = Sprite(visual, "Torso", 0f, 1.1f);
        Sprite(visual, "Head", 0f, 1.75f);
        Sprite(Sprite(visual, "ArmFront", 0.4f, 1.3f), "ElFront", 0f, -0.4f);
        Sprite(Sprite(visual, "ArmBack", -0.4f, 1.3f), "ElBack", 0f, -0.4f);
        Sprite(Sprite(visual, "LegFront", 0.15f, 0.55f), "ShinFront", 0f, -0.35f);
        Sprite(Sprite(visual, "LegBack", -0.15f, 0.55f), "ShinBack", 0f, -0.35f);

        // The ragdoll stays inactive: its pieces only leave it when an arm is knocked off.
        GameObject ragdollGo = Inactive(Child(root, "Ragdoll"));
        Ragdoll ragdoll = ragdollGo.AddComponent<Ragdoll>();
        ragdoll.target = visual;
        ragdoll.BloodSpray = bloodSpray;
        Sprite(ragdollGo, "ArmFront", 0.4f, 1.3f);
        Sprite(ragdollGo, "ArmBack", -0.4f, 1.3f);
        Piece(ragdollGo, "ElFront", 0.4f, 0.9f);
        Piece(ragdollGo, "ElBack", -0.4f, 0.9f);
        zombie.ragdoll = ragdoll;

        return root;
    }

    /// <summary>
    /// One wave's piece of the wave bar: the fill, its background and the flag line that rises to
    /// its target when the wave is done.
    /// </summary>
    private static GameObject BuildWaveSliderItem()
    {
        GameObject root = new GameObject("GameWaveSliderItem");
        GameWaveSliderItem item = root.AddComponent<GameWaveSliderItem>();
        item.Slider = Child(root, "Slider");
        item.Slider.AddComponent<UnityEngine.UI.Image>();
        item.BG = Child(root, "BG");
        item.BG.AddComponent<UnityEngine.UI.Image>();
        item.AreaLine = Child(root, "AreaLine");
        item.TargetPos = Child(root, "TargetPos", 0f, 0.5f).transform;
        return root;
    }

    /// <summary>
    /// The settlement screen: an animator over three items, one per star, whose stars start hidden.
    /// </summary>
    private static GameObject BuildSettlement()
    {
        GameObject root = new GameObject("Settlement");
        root.AddComponent<Animator>();
        for (int i = 0; i < 3; i++)
        {
            GameObject go = Child(root, "SettlementItem" + (i + 1), i - 1f, 0f);
            SettlementItem item = go.AddComponent<SettlementItem>();
            item.Circle = Child(go, "Circle").transform;
            item.Stars = Inactive(Child(go, "Stars"));
            item.LeftStar = Child(item.Stars, "LeftStar", -0.3f, 0f);
            item.MidStar = Child(item.Stars, "MidStar", 0f, 0.2f);
            item.RightStar = Child(item.Stars, "RightStar", 0.3f, 0f);
        }
        return root;
    }

    private static void Part(GameObject root, EnemyBase owner, string name, float x, float y, float width, float height)
    {
        GameObject go = Child(root, name, x, y);
        go.layer = (int)Layers.ENEMY;
        Box(go, width, height);
        go.AddComponent<ZombieController>().owner = owner;
    }

    private static void Piece(GameObject ragdoll, string name, float x, float y)
    {
        GameObject go = Sprite(ragdoll, name, x, y);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<HingeJoint2D>();
    }
}
