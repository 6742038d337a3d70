using System.Collections.Generic;
using System.IO;
using AW.Protobuf;

/// <summary>
/// Writes the shipped level files (Assets/Resources/levelDataB_XM*.bytes) with UnityProtobuf's
/// model. The three A/B files hold the same levels. Run once; the output is committed.
/// </summary>
public static class LevelDataWriter
{
    public static void Write(string folder)
    {
        AllLevelData data = Build();
        foreach (string name in GameDataManager.levelDataPathByte)
        {
            using (FileStream file = File.Create(Path.Combine(folder, name + ".bytes")))
            {
                UnityProtobuf.Model.Serialize(file, data);
            }
        }
    }

    /// <summary>
    /// Levels 1..3 and special level 1, all on the level prefab "Level/1A". Level 2 rains, level 3
    /// has 1.5 times the enemy HP, level 1 carries the events.
    /// </summary>
    public static AllLevelData Build()
    {
        AllLevelData data = new AllLevelData();
        data.Levels.Add(Level("", 1f, "1_0_2_3", "3_1_1_-1_1_0.5"));
        data.Levels.Add(Level("Rain", 1f));
        data.Levels.Add(Level("", 1.5f));
        data.SpecialLevels.Add(Level("", 1f));
        data.Enemys.Add(Enemy(1, 30, 1));
        data.Enemys.Add(Enemy(2, 100, 3));
        data.Enemys.Add(Enemy(3, 40, 1));
        data.Enemys.Add(Enemy(10, 30, 1));
        data.Enemys.Add(Enemy(11, 30, 1));
        return data;
    }

    static LevelData Level(string ambient, float hpRate, params string[] events)
    {
        LevelData level = new LevelData();
        level.SceneID = "1";
        level.ABID = "A";
        level.Ambient = ambient;
        level.LevelHPRate = hpRate;
        level.Waves.Add(Wave(1, 3));
        level.Waves.Add(Wave(104, 2));
        level.Survivors.Add(new SurvivorData { routeIndex = 1, startIndex = 3, endIndex = 2, type = 1 });
        for (int i = 0; i < 8; i++)
        {
            level.PropActive.Add(true);
        }
        level.LevelEvents.AddRange(events);
        return level;
    }

    static WaveData Wave(int type, int totalCount)
    {
        WaveData wave = new WaveData();
        wave.Items.Add(new ItemData { routeIndex = 1, startIndex = 0, type = type, totalCount = totalCount, baseInvoke = 2, addFloat = 0.5f, minusFloat = 0.5f });
        return wave;
    }

    static EnemyData Enemy(int type, int hp, float attack)
    {
        return new EnemyData(type) { MaxHp = hp, Attack = attack };
    }
}
