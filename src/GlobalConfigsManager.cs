/*
 * A lazily created singleton that reads and writes a GlobalConfigsAsset loaded from Resources. The
 * LeveldataIndex property reloads that asset on every get and set, works on its LevelDataIndex,
 * and keeps the last value in a private field. GlobalConfigsPath builds the editor-side asset path
 * from three parts.
 */
using UnityEngine;

public class GlobalConfigsManager
{
    private static GlobalConfigsManager instance;

    // 存放GlobalConfigs的路径
    private static string GlobalConfigsPathPrefix = "Assets/Resources/";
    // 存放GlobalConfigs的路径
    private const string GlobalConfigsPathMiddlefix = "Framework/GlobalConfigs";
    // 存放GlobalConfigs的路径
    public static string GlobalConfigsPath { get { return GlobalConfigsPathPrefix + GlobalConfigsPathMiddlefix + GlobalConfigsPathPostfix; } }
    // 存放GlobalConfigs的路径的扩展名
    private const string GlobalConfigsPathPostfix = ".asset";

    public static GlobalConfigsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GlobalConfigsManager();
            }
            return instance;
        }
    }

    private GlobalConfigsManager()
    {

    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Init()
    {
    }
    private int _leveldataIndex;
    public int LeveldataIndex {
        get { 
            // If no asset exists at that path, Load returns null and the next line throws.
            GlobalConfigsAsset asset = Resources.Load<GlobalConfigsAsset>(GlobalConfigsPathMiddlefix);
            _leveldataIndex = asset.LevelDataIndex;
            return _leveldataIndex;
        }
        set
        {
            GlobalConfigsAsset asset = Resources.Load<GlobalConfigsAsset>(GlobalConfigsPathMiddlefix);
            // The value is written into the loaded asset object itself, and the field then mirrors
            // it.
            asset.LevelDataIndex = value;
            _leveldataIndex = asset.LevelDataIndex;
        }
    }

}
