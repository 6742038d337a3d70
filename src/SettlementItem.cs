using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 不同等级物品
/// </summary>
public class SettlementItem : MonoBehaviour
{
    /// <summary>
    /// 旋转动画
    /// </summary>
    public Transform Circle;
    /// <summary>
    /// 星星
    /// </summary>
    public GameObject Stars;
    public GameObject LeftStar;
    public GameObject MidStar;
    public GameObject RightStar;

    /// <summary>
    /// 本物体的animator
    /// </summary>
    [HideInInspector]
    public Animator _animator;
    /// <summary>
    /// 可以培养
    /// </summary>
    private bool canPlay;
    /// <summary>
    /// 完成
    /// </summary>
    private bool complete;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // The animator sits on a parent and uses unscaled time, so the display still animates
        // while the game is paused with timeScale 0.
        _animator = GetComponentInParent<Animator>();
        _animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        Circle.eulerAngles = new Vector3(0, 0, Random.Range(0f,360f));
        StartCoroutine(Rotate());
    }

    /// <summary>
    /// 设置开始动画
    /// </summary>
    public void SetStartAnima()
    {
        _animator.SetTrigger("Start");
    }

    /// <summary>
    /// 设置继续动画
    /// </summary>
    public void SetAddAnima()
    {
        _animator.SetTrigger("Add");
    }

    /// <summary>
    /// 旋转
    /// </summary>
    IEnumerator Rotate()
    {
        while (true)
        {
            Circle.RotateAround(Vector3.forward, 0.02f);
            // Waits on real time so the spin keeps running while game time is paused, but each
            // step is a fixed 0.02 rather than scaled by frame time.
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
    }
}
