/*
 * Places the current level in the game scene and prepares camera and audio for it. Awake publishes
 * the component through Instance, and Init, whose body runs once, instantiates the level
 * GameResourcesManager already holds, then wires camera-following parts and route points from its
 * LevelVIew.
 */
using UnityEngine;
using OBTETIA.Util;

public class GameSceneManager : MonoBehaviour
{
    private static GameSceneManager _Instance;

    private bool isInit = false;

    private LevelVIew _view;
    
    public static GameSceneManager Instance
    {
        get
        {
            // Before Awake runs this warns and returns null.
            if (_Instance == null)
            {
                OBTETIA_Debug.LogWarning("GameSceneManager havent init!!");
                return null;
            }

            return _Instance;
        }
    }

    /// <summary>
    /// _view is set only by Init, so reading this earlier throws a NullReferenceException.
    /// </summary>
    public SpwanPoint CameraArea { get { return _view.SpawnArea;} }

    private void Awake()
    {
        _Instance = this;
    }

    public void Init()
    {
        if(!isInit) 
        {
            isInit = true;
            GameObject go = UnityAllScenesSingleton<GameResourcesManager>.Instance.GetLevelGo();
            go.transform.SetParent(transform);
            go.transform.position = Vector3.zero;
            _view = GetComponentInChildren<LevelVIew>();
           
            //為每個需要跟隨移動的物體Follow賦上mainCamera的transform
            foreach (var v in _view.FollowPart)
            {
                v.target = Camera.main.transform;
            }
            // RoutePointManager must be initialized before the next line asks its Instance for the
            // camera start point.
            _view.RoutePointManager.Init();
            Camera.main.transform.parent.position = RoutePointManager.Instance.GetPoint(RoutePointType.CameraStartPoint,1).position;
            // The level's music and ambience, on the keys MyAudioManager.LoadBGM preloaded; the
            // ambience players a level does not use are paused.
            string bgaName = AudioName.BGAStartName + GameDataManager.Instance.GetLevelData(-1).Ambient;
            MyAudioManager.Instance.ChangeBGM(AudioName.GameSceneBaseName + GameDataManager.Instance.GetLevelData(-1).SceneID + AudioName.GameSceneEndName);
            MyAudioManager.Instance.ChangeBGA(bgaName != "A_" ? bgaName : "");
            MyAudioManager.Instance.ChangeBGA2(bgaName.Contains("Rain") ? bgaName + "_2" : "");
        }
    }
 
	private void Update ()
	{
		
	}
}
