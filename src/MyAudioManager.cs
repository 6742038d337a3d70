/*
 * Plays sound effects and looping background tracks by name. Init reads a text list from Resources
 * that maps names to clip paths, then adds three looping AudioSources to the GameManager object:
 * one for music and two for ambience. TryGetAudio loads each clip from Resources on first request
 * and caches it. The Play overloads resolve a name, create a temporary GameObject with an
 * AudioSource and AudioPart, and schedule it for destruction after one playthrough unless it
 * loops; PlayStatic reuses an existing object for the same clip. Every volume set here is scaled
 * by currVolume, and SetVolume reapplies it to the registered sources.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 挂在GameManageObj下
/// </summary>
public class MyAudioManager : MonoBehaviour {

    static MyAudioManager instance;

    AudioSource bgmPlayer;
    AudioSource bgaPlayer;
    AudioSource bgaPlayer2;       //背景音效声音更大

    /// <summary>
    /// Distance on x from the main camera at which panning reaches fully left or right. It is used
    /// only when use2DOnly is false.
    /// </summary>
    float PanLimit = 15;             //音效拓展范围
    /// <summary>
    /// While true, the pan code in the Vector3 and AudioSource overloads is skipped, so sounds stay
    /// centred.
    /// </summary>
    bool use2DOnly = true;         //全部变成2D效果;
    float currVolume=1f;    //当前总音量

    /// <summary>
    /// The sources that SetVolume rescales: the three background players plus any added through
    /// AddGlobalAudioSource. Effect sources created by Play are not in it.
    /// </summary>
    List<AudioSource> audioSources;
    /// <summary>
    /// Number of lines after splitting the list, including an empty element produced by a trailing
    /// newline.
    /// </summary>
    int clipTotalCount;
    string[] clipLines;
    /// <summary>
    /// Name to Resources path, filled by LoadAudioClips.
    /// </summary>
    Dictionary<string, string> audioSourcesInfo = new Dictionary<string, string>();       //音量String  存储列表
    /// <summary>
    /// Clips already loaded, by name, filled lazily by TryGetAudio.
    /// </summary>
    Dictionary<string, AudioClip> audioClipDict = new Dictionary<string, AudioClip>();       //音量String 存储列表

    public float GetCurrVolume()
    {
        return currVolume;
    }

    //设置当前音量
    public void SetVolume(float volume)
    {
        // Example: 1.4 is clamped to 1. The value is applied to every registered source, the
        // ambience players keeping their 0.7 factor as in ChangeBGA and ChangeBGA2.
        // This throws if the list has never been created.
        currVolume = Mathf.Clamp(volume, 0f, 1f);
        foreach (AudioSource source in audioSources)
        {
            if (source != null)
            {
                // The ambience players are recognised by reference, so their lower level survives
                // a volume change.
                source.volume = (source == bgaPlayer || source == bgaPlayer2 ? 0.7f : 1f) * currVolume;
            }
            
        }
    }

    public static MyAudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Looks the component up on the GameManager object instead of creating one, so
                // this stays null if the component is not attached there.
                instance = GameManager.Instance.gameObject.GetComponent<MyAudioManager>();
            }
            return instance;
        }
    }

    public int GetTotalAudioClipsCount()
    {
        return clipTotalCount;
    }

    //init获取
    public void Init()
    {
        // Names must be known before any playback. The players are created here, so Init must run
        // before any Change, Resume or Stop call; calling it again adds three more sources.
        LoadAudioClips();

        bgmPlayer = GameManager.Instance.gameObject.AddComponent<AudioSource>();
        bgaPlayer = GameManager.Instance.gameObject.AddComponent<AudioSource>();
        bgaPlayer2 = GameManager.Instance.gameObject.AddComponent<AudioSource>();


        // Replaces any list that AddGlobalAudioSource built earlier, so sources registered before
        // Init are dropped.
        audioSources = new List<AudioSource>();
        //把背景音效放入
        audioSources.Add(bgmPlayer);
        audioSources.Add(bgaPlayer);
        audioSources.Add(bgaPlayer2);

        bgmPlayer.loop = true;      //循环
        bgaPlayer.loop = true;      //循环
        bgaPlayer2.loop = true;      //循环

        //当前音量
        this.SetVolume(currVolume);

    }
    /// <summary>
    /// AudioClip   只会在init时被执行
    /// 
    /// 优点：zaikai可以直接使用
    /// 缺点：启动会极慢  不灵活
    /// </summary>
    void LoadAudioClips()
    {
        // Both caches are rebuilt, so clips loaded before are loaded again on next use.
        audioClipDict = new Dictionary<string, AudioClip>();
        audioSourcesInfo = new Dictionary<string, string>();

        TextAsset textasset = Resources.Load<TextAsset>("Framework/audiolist");
        // Each line is read as name,path; for example "Click,Sounds/click" would map Click to
        // Sounds/click.
        clipLines = textasset.text.Split('\n');
        clipTotalCount = clipLines.Length;

        for (int i = 0; i < clipTotalCount; i++)
        {
            // Reading stops at the first empty line, so entries after a blank line are never read.
            if (string.IsNullOrEmpty(clipLines[i]))
            {
                return;
            }
            string[] linearray = clipLines[i].Split(',');
            //名
            string Pvolume_String = linearray[0];
            // Dictionary.Add throws on a repeated name, and a line without a comma throws on
            // linearray[1].
            audioSourcesInfo.Add(Pvolume_String, linearray[1]);

        }
    }




    // 尝试获取Audio信息
    bool TryGetAudio(string key, out AudioClip clip)
    {
        // The clip cache is checked first, then the name list, so each name is loaded from
        // Resources at most once.
        if (audioClipDict.TryGetValue(key, out clip))
        {
            return true;
        }

        string ValueString = string.Empty;
        if (audioSourcesInfo.TryGetValue(key, out ValueString))
        {
            // If the path holds no clip, Load gives null and that null is cached, so the name
            // keeps returning true with a null clip; callers therefore also check the clip itself.
            AudioClip newAudioClip = Resources.Load<AudioClip>(ValueString);
            audioClipDict.Add(key, newAudioClip);
            clip = newAudioClip;
            return true;
        }
        // For an unknown name the clip stays null from the failed cache lookup.
        OBTETIA.Util.OBTETIA_Debug.LogError("init aduioclip fault!");
        return false;
    }
    /// <summary>
    /// 如果背景音乐
    /// 
    /// 加载不同BGM
    /// 
    /// 更换数值（Rain   ploc）
    /// </summary>
    public void LoadBGM()
    {
        AudioClip bgmclip;
        // The music name is the AudioName prefix, plus the SceneID of the level data returned for
        // -1, plus the AudioName suffix.
        string gameSceneName = AudioName.GameSceneBaseName + GameDataManager.Instance.GetLevelData(-1).SceneID + AudioName.GameSceneEndName;
        // The results are discarded: these calls only fill the cache, so later ChangeBGM and
        // ChangeBGA calls find the clips already loaded.
        TryGetAudio(gameSceneName, out bgmclip);

        string bgaName = AudioName.BGAStartName + GameDataManager.Instance.GetLevelData(-1).Ambient ;

        if (bgaName != "A_")//没有bga
        {

            // Rain ambience also has a second clip under the same name plus "_2", loaded for the
            // second player.
            if (bgaName.Contains("Rain"))//加载rain环境声音
            {
                TryGetAudio(bgaName, out bgmclip);
                //非90  发声源2
                TryGetAudio(bgaName + "_2", out bgmclip);
            }
            else
            {
                TryGetAudio(bgaName, out bgmclip);
            }

        }
    }



    //切换当前背景音乐  name 可选
    public void ChangeBGM(string name = "")
    {

        // An empty name only pauses and keeps the clip, unlike the ambience players, which also
        // lose theirs.
        if (name == string.Empty)
        {
            //暂停
            bgmPlayer.Pause();


        }
        else
        {
            // Stopped before the swap. An unknown name still assigns the null clip, leaving the
            // player silent.
            bgmPlayer.Stop();
            AudioClip newClip;
            //包含当前背景音乐
            TryGetAudio(name, out newClip);

            if (newClip == null)
            {
                OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips " + name  + " fault!");
            }
            
            //更换
            bgmPlayer.clip = newClip;
            bgmPlayer.Play();
            // Music always uses the full current level, while ambience uses 0.7 of it.
            bgmPlayer.volume = this.currVolume;
        }

    }



    //切换当前背景效果（雨声音）  name 可选
    public void ChangeBGA(string name = "")
    {

        if (name == string.Empty)
        {
            //暂停
            bgaPlayer.Pause();
            // The clip goes too, so ResumeBGA does not bring back an ambience no longer chosen.
            bgaPlayer.clip = null;


        }
        else
        {
            bgaPlayer.Stop();
            AudioClip newClip;
            //包含当前背景音乐
            TryGetAudio(name, out newClip);
            if (newClip == null)
            {
                OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips " + name + " fault!");
            }

            //更换
            bgaPlayer.clip = newClip;
            bgaPlayer.Play();
            // Example: at currVolume 0.5 the ambience plays at 0.35.
            bgaPlayer.volume = 0.7f * this.currVolume;
        }

    }


    //切换当前背景效果（雨声音）  name 可选
    public void ChangeBGA2(string name = "")
    {

        if (name == string.Empty)
        {
            //暂停
            bgaPlayer2.Pause();
            // The clip goes too, so ResumeBGA does not bring back an ambience no longer chosen.
            bgaPlayer2.clip = null;


        }
        else
        {
            bgaPlayer2.Stop();
            AudioClip newClip;
            //包含当前背景音乐
            TryGetAudio(name, out newClip);
            if (newClip == null)
            {
                OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips " + name + " fault!");
            }

            //更换
            bgaPlayer2.clip = newClip;
            bgaPlayer2.Play();
            bgaPlayer2.volume = 0.7f * this.currVolume;
        }

    }




    //暂时没用
    public bool AddGlobalAudioSource(AudioSource audioSource)
    {
        // Creates the list if Init has not yet run; Init will later replace it.
        if (audioSources == null)
        {
            audioSources = new List<AudioSource>();
        }
        // 没有包含这个AudioSource，则合并
        if (!audioSources.Contains(audioSource))
        {
            audioSources.Add(audioSource);
            return true;
        }
        // A duplicate is refused and reported by false.
        return false;
    }

    public void RemoveGlobalAudioSource(AudioSource audioSource)
    {
        // 包含这个AudioSource，则移除
        if (audioSources.Contains(audioSource))
        {
            // Removing a source that is not listed does nothing.
            audioSources.Remove(audioSource);
        }
    }

    //resstart 用
    //继续播放
    public void ResumeBGM()
    {
        bgmPlayer.Play();
    }
    public void ResumeBGA()
    {
        bgaPlayer.Play();
        bgaPlayer2.Play();
    }


    /// <summary>
    /// 游戏场景中会有的，按Esc显示菜单后调用
    /// </summary>
    public void StopAllBGMBGA()
    {
        // All three players stop but keep their clips, so ResumeBGM and ResumeBGA can start them
        // again.
        bgaPlayer.Stop();
        bgmPlayer.Stop();
        bgaPlayer2.Stop();
        
    }

    /// <summary>
    /// 播放自身空间声音
    /// </summary>
    public AudioSource Play(string name, Transform emitter, bool is2D = false, bool isLoop = false)
    {
        AudioClip clip;
        TryGetAudio(name, out clip);
        if (clip == null)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips " + name + " fault!");
        }
        // Default volume and pitch of 1 are passed on to the emitter overload.
        return Play(clip, emitter, 1f, 1f, is2D, isLoop);
    }


    public AudioClip GetClip(string name)
    {
        AudioClip clip;
        // Only an unknown name logs here; a listed name whose asset is missing returns a null clip
        // silently.
        if (!TryGetAudio(name, out clip))
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("cant find clip by string : " + name);
        }
        return clip;
    }


    public AudioSource Play(string name, Transform emitter, float volume, bool is2D = false, bool isLoop = false)
    {
        AudioClip clip;
         TryGetAudio(name, out clip);
        if (clip == null)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips fault!");
        }
        return Play(clip, emitter, volume, 1f, is2D, isLoop);
    }

    /// <summary>
    /// 播放音效===带位置
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch, bool is2D, bool isLoop)
    {
        // A missing clip (the string overloads have logged it) plays nothing and returns null.
        if (clip == null)
        {
            return null;
        }
        // This "Audio: " plus clip name is the name PlayStatic searches for.
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = emitter.position;
        // Parented to the emitter, so the sound follows it and is destroyed along with it.
        go.transform.parent = emitter;

        AudioSource source = go.AddComponent<AudioSource>();

        // A freshly created object has no AudioPart, so one is added, then initialised.
        AudioPart ap = go.GetComponent<AudioPart>();
        if (ap == null)
        {
            ap = go.AddComponent<AudioPart>();
        }
        ap.Init();
        source.clip = clip;

        // Example: volume 0.8 at currVolume 0.5 plays at 0.4.
        source.volume = volume * this.currVolume;;
        source.pitch = pitch;
        if (is2D)
        {
            // This overload only clears the reverb-zone mix for 2D and leaves spatialBlend
            // untouched.
            source.reverbZoneMix = 0;
        }
        if (isLoop)
        {
            source.loop = true;
        }

        //播放
        source.Play();

        if (!isLoop)
        {
            // Non-looping sounds remove themselves once played through (clip.length over the
            // pitch). Looping ones are never removed here, so the caller owns the returned source.
            Destroy(go, clip.length / Mathf.Abs(pitch));
        }

        return source;
    
    }


    //直接根据string播放音效
    public AudioSource Play(string name, Transform emitter, float volume, float pitch, bool is2D, bool isLoop)
    {
        AudioClip clip;
        TryGetAudio(name, out clip);

        if (clip == null)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips fault!");
        }
        return Play(clip, emitter, volume, pitch, is2D, isLoop);
    }



    public AudioSource Play(string name, Vector3 point, float volume, float pitch, bool is2D, bool isLoop)
    {
        AudioClip clip;
        TryGetAudio(name, out clip);

        if (clip == null)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips fault! " + name);
        }
        return Play(clip, point, volume, pitch, is2D, isLoop);
    }

    /// <summary>
    /// 没有AudioSource的播放
    /// </summary>
    public AudioSource Play(string name, Vector3 point, bool is2D = false, bool isLoop = false)
    {
        AudioClip clip;
        TryGetAudio(name, out clip);
        if (clip == null)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips " + name + " fault!");
        }
        return Play(clip, point, 1f, 1f, is2D, isLoop);
    }

    public AudioSource Play(string name, Vector3 point, float volume, bool is2D = false, bool isLoop = false)
    {
        AudioClip clip;
        TryGetAudio(name, out clip);
        if (clip == null)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips fault!");
        }
        return Play(clip, point, volume, 1f, is2D, isLoop);
    }

    /// <summary>
    /// 播放音效===带位置
    /// </summary>
    public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch, bool is2D, bool isLoop)
    {
        if (clip == null)
        {
            return null;
        }
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = point;
        //and,权宜之计
        go.transform.parent = GameSceneManager.Instance.transform;

        AudioSource source = go.AddComponent<AudioSource>();

        AudioPart ap = go.GetComponent<AudioPart>();
        if (ap == null)
        {
            ap = go.AddComponent<AudioPart>();
        }
        ap.Init();

        source.clip = clip;

        source.volume = volume * this.currVolume;;
        source.pitch = pitch;
        if (is2D)
        {
            // Both branches set spatialBlend to 0; is2D only decides whether panning may apply.
            source.spatialBlend = 0;
        }
        else
        {
            source.spatialBlend = 0;
            //直接2D
            if (!this.use2DOnly)
            {
                // Pans by the x offset from the main camera: beyond PanLimit on either side the
                // pan clamps to ±1, otherwise it is linear. For example, an offset of −3 gives
                // −0.2.
                if (point.x - this.PanLimit > Camera.main.transform.position.x)
                {
                    source.panStereo = 1;
                }
                else if (point.x + this.PanLimit < Camera.main.transform.position.x)
                {
                    source.panStereo = -1;
                }
                else
                {
                    source.panStereo = (point.x - Camera.main.transform.position.x) / this.PanLimit;
                }
            }
        }
        if (isLoop)
        {
            source.loop = true;
        }
        else
        {
            source.loop = false;
        }
        //播放
        source.Play();

        if (!isLoop)
        {
            // Example: a 2 s clip at pitch 0.5 lasts 4 s, so the object is destroyed after 4 s.
            // Abs keeps the delay positive for a negative pitch.
            Destroy(go, clip.length / Mathf.Abs(pitch));
        }

        return source;
    }
    //播放AudioSource
    public AudioSource Play(string name, AudioSource source, float volume = 1.0f, float pitch = 1.0f, bool is2D = true, bool isLoop = false)
    {
        AudioClip clip;
        TryGetAudio(name, out clip);
        if (clip == null)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips fault!");
        }

        // The source's own position feeds the pan calculation below.
        Vector3 point = source.transform.position;
        source.clip = clip;

        source.volume = volume * this.currVolume;;
        source.pitch = pitch;
        if (is2D)
        {
            source.spatialBlend = 0;
        }
        else
        {
            source.spatialBlend = 0;
            //直接2D
            if (!this.use2DOnly)
            {
                if (point.x - this.PanLimit > Camera.main.transform.position.x)
                {
                    source.panStereo = 1;
                }
                else if (point.x + this.PanLimit < Camera.main.transform.position.x)
                {
                    source.panStereo = -1;
                }
                else
                {
                    source.panStereo = (point.x - Camera.main.transform.position.x) / this.PanLimit;
                }
            }
        }
        if (isLoop)
        {
            source.loop = true;
        }
        else
        {
            source.loop = false;
        }

        //播放
        source.Play();

        return source;
    }

    /// <summary>
    /// 播放唯一替换音效===带位置
    /// </summary>
    public AudioSource PlayStatic(string name, Vector3 point, bool is2D = false, bool isLoop = false)
    {
        AudioClip clip;
        TryGetAudio(name, out clip);
        if (clip == null)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("Get Clips " + name + " fault!");
        }
        return PlayStatic(clip, point, 1f, 1f, is2D, isLoop);
    }

    /// <summary>
    /// 播放唯一替换音效===带位置
    /// </summary>
    public AudioSource PlayStatic(AudioClip clip, Vector3 point, float volume, float pitch, bool is2D, bool isLoop)
    {
        if (clip == null)
        {
            return null;
        }
        //播放当前已经存在的音效
        if (GameObject.Find("Audio: "+clip.name) != null)
        {
            return GameObject.Find("Audio: " + clip.name).GetComponent<AudioSource>();
        }

        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = point;
        // Like the Vector3 Play, this is parented to the GameSceneManager object.
        go.transform.parent = GameSceneManager.Instance.gameObject.transform;

        AudioSource source = go.AddComponent<AudioSource>();

        AudioPart ap = go.GetComponent<AudioPart>();
        if (ap == null)
        {
            ap = go.AddComponent<AudioPart>();
        }
        ap.Init();

        source.clip = clip;

        source.volume = volume * this.currVolume;;
        source.pitch = pitch;
        if (is2D)
        {
            source.spatialBlend = 0;
        }
        else
        {
            source.spatialBlend = 0;
            //直接2D
            if (!this.use2DOnly)
            {
                if (point.x - this.PanLimit > Camera.main.transform.position.x)
                {
                    source.panStereo = 1;
                }
                else if (point.x + this.PanLimit < Camera.main.transform.position.x)
                {
                    source.panStereo = -1;
                }
                else
                {
                    source.panStereo = (point.x - Camera.main.transform.position.x) / this.PanLimit;
                }
            }
        }
        if (isLoop)
        {
            source.loop = true;
        }
        else
        {
            source.loop = false;
        }

        //播放
        source.Play();

        if (!isLoop)
        {
            // Looping copies stay, so later PlayStatic calls keep returning them until the caller
            // destroys them.
            Destroy(go, clip.length / Mathf.Abs(pitch));
        }

        return source;
    }
}
