using System.Collections.Generic;

namespace AW.Protobuf
{
    /// <summary>
    /// The contents of a level file (Resources/levelDataB_XM*.bytes), read by UnityProtobuf.
    /// </summary>
    public class AllLevelData
    {
        public List<LevelData> Levels = new List<LevelData>();
        public List<LevelData> SpecialLevels = new List<LevelData>();
        public List<EnemyData> Enemys = new List<EnemyData>();
    }
}
