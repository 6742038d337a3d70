using System.Collections.Generic;

namespace AW.Protobuf
{
    /// <summary>
    /// One level: its prefab ("Level/" + SceneID + ABID), ambience, enemy HP factor, waves,
    /// survivors, prop flags (by prop pointer ID) and event strings (see
    /// GameDataManager.LevelEventAnalysis).
    /// </summary>
    public class LevelData
    {
        public string SceneID;
        public string ABID;
        public string Ambient;
        public float LevelHPRate;
        public List<WaveData> Waves = new List<WaveData>();
        public List<SurvivorData> Survivors = new List<SurvivorData>();
        public List<bool> PropActive = new List<bool>();
        public List<string> LevelEvents = new List<string>();
    }
}
