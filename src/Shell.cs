using UnityEngine;

/// <summary>
/// 弹壳物体
/// </summary>
public class Shell : MonoBehaviour
{

    /// <summary>
    /// 起始旋转方向
    /// </summary>
    protected float startRotation;
    /// <summary>
    /// 是否需要旋转
    /// </summary>
    protected bool _needRotate;

    /// <summary>
    /// 碰撞声音
    /// </summary>
    protected string _collideAudioName;

    /// <summary>
    /// 是否已碰撞
    /// </summary>
    private bool hasCollide;


    // Use this for initialization
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="startRotation">起始旋转方向</param>
    public virtual void Init(float startRotation,string collideAudioName = "")
    {
        // Only the sign is kept, so the spin rate is always 10 units per second, clockwise or
        // anticlockwise.
        this.startRotation = Mathf.Sign(startRotation);
        _needRotate = true;

        // An empty name falls back to the default casing sound.
        if (collideAudioName == string.Empty)
        {
            _collideAudioName = AudioName.BulletCasingName;
        }
        else
        {
            _collideAudioName = collideAudioName;
        }
    }

    private void Start()
    {
        hasCollide = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(_needRotate)
        {
            transform.RotateAround(new Vector3(0, 0, 1), startRotation * Time.deltaTime * 10);
        }    
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the first hit stops the spin and plays the sound, so a casing bouncing on the
        // ground stays silent.
        if(hasCollide)
        {
            return;
        }

        _needRotate = false;
        hasCollide = true;
        MyAudioManager.Instance.Play(_collideAudioName, transform, false);
    }
}
