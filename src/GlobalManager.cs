/*
 * A singleton-derived manager that holds debug and play flags and measures the average frame rate.
 * Update counts frames. Once more than f_UpdateInterval seconds of unscaled real time have passed
 * since the last sample, it divides frames by elapsed time into f_FPS and restarts the count;
 * Start sets the first sample time. OnGUI draws that rate and the chosen level while ShowFps is
 * on. GetObjectStats sums mesh triangle and vertex counts into the static verts and tris.
 */
using UnityEngine;

public class GlobalManager : UnityAllScenesSingleton<GlobalManager>
{
    //是否算高低
    public bool UpandDown = false;
    //FPS显示
    public bool ShowFps = false;
    //是否显示所有log
    public bool showLog = false;
    
    
    
    //更新fps的时间间隔
    public float f_UpdateInterval = 0.5f;

    //上次开始计算Fps的时间
    private float f_lastInterval;
    //这段时间里经过了多少帧
    private int i_Frames = 0;
    //平均FPS
    public float f_FPS;

    //新手引导调试打开
    public bool ShowNG = true;
    /// <summary>
    /// Returns the last computed sample, which stays 0 until the first interval has elapsed.
    /// </summary>
    public float GetSceneAveFPS()
    {
        return this.f_FPS;
    }
                //场景GameObject、mesh, Material 总数

    public static int verts;
    public static int tris;

    public bool ShopTest = false;//是不是打开了商店

    // 注：这个东西只在开始的时候赋值，一次都不能修改
    public InputType ChooseInputType;

    public bool IsReplay = false;    //是否启用回放
    public bool IsReplayFailOnly = true;   //是否创建所有死亡重玩

    public override void Awake()
    {
        base.Awake();
    }
    private void Start()
    {
        //开始这次计时
        f_lastInterval = Time.realtimeSinceStartup;
        //重置帧数
        i_Frames = 0;
    }



    //获取场景GameObject、mesh, Material 总数
    void GetObjectStats()
    {
        // Both totals are reset first, so each call recounts from zero.
        verts = 0;
        tris = 0;
        GameObject[] currgameobjcetarray = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject go in currgameobjcetarray)
        {
            GetObjectStats(go);
        }
    }
    void GetObjectStats(GameObject obj)
    {
        MeshFilter[] meshfilter = obj.GetComponentsInChildren<MeshFilter>();
        if (meshfilter == null)
        {
            tris = 0;
            verts = 0;
            return;
        }
        else
        {
            foreach (MeshFilter mf in meshfilter)
            {
                // Filters without an assigned mesh add nothing.
                if (mf.sharedMesh == null)
                    continue;
                // The triangles array holds three indices per triangle, so 36 indices count as 12
                // triangles.
                tris += mf.sharedMesh.triangles.Length / 3;
                verts += mf.sharedMesh.vertexCount;
                
            }
        }
    }
 
    void OnGUI()
    {
        if (this.ShowFps)
        {
            GUI.skin.label.normal.textColor = new Color(255, 255, 255, 1f);
            GUI.Label(new Rect(350, 50, 200, 200), "FPS:" + f_FPS.ToString("f2"));
            GUI.Label(new Rect(350, 100, 200, 200), "当前关卡数:" + GameDataManager.Instance.currChooseLevel);
        }
    }
    
    void Update()
    {
        //这段时间里的帧数加1
        i_Frames++;

        //如果现在的时间减去上次记录的时间大于更新的间隔时间  
        if (Time.realtimeSinceStartup > f_lastInterval + f_UpdateInterval)
        {
            /*
            *Time.realtimeSinceStartup返回的是游戏当前的时间，这个时间不会被time.scale影响
            *Time.time返回的是游戏当前的时间，如果你把time.scale设成0，即暂停，这个也会停止
            * 帧数 FPS=i_Frames/(Time.realtimeSinceStartup-f_lastInterval)
            */ 
            f_FPS = i_Frames / (Time.realtimeSinceStartup - f_lastInterval);
            //重置帧数
            i_Frames = 0;
            //重置时间
            f_lastInterval = Time.realtimeSinceStartup;
        }
    }
}
