/*
 * Reacts to GameManager's scene-trigger event according to the event's type. Type 1 shows and
 * hides the configured objects once, type 2 hides them, type 3 starts a guide step, and types 4–6
 * disable, enable or make invincible a prop chosen by the numeric value. Only types 1 and 2
 * compare the value with triggerValue, so every subscribed instance runs types 3–6. Actions run as
 * delayed coroutines. The handler is added in Awake and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 场景特效触发器
/// </summary>
public class SceneTrigger : MonoBehaviour
{
    public GameObject[] Showes;
    public float DelayedTime;
    public GameObject[] Hides;

    /// <summary>
    /// Matched against the event value for types 1 and 2 only.
    /// </summary>
    public string triggerValue = "1";

    /// <summary>
    /// One-shot latch for type 1. Type 2 has no latch and can run repeatedly.
    /// </summary>
    private bool isTrigger = true;

    private void Awake()
    {
        UnityAllScenesSingleton<GameManager>.Instance.SceneTriggerEventHandler += ParticleTrigger;
    }

    // Update is called once per frame
    void Update()
    {

    }


    private void OnDestroy()
    {
        UnityAllScenesSingleton<GameManager>.Instance.SceneTriggerEventHandler -= ParticleTrigger;
    }

    public void ParticleTrigger(SceneTriggerEventArgs e , SceneTriggerEvent ste)
    {
        if (ste.type == 1)
        {
            if (ste.value == triggerValue)
            {
                if (isTrigger)
                {
                    isTrigger = false;
                    // The event's delay replaces the Inspector value before the coroutine reads
                    // it.
                    DelayedTime = ste.delayedTime;
                    StartCoroutine(StartTrigger());
                }
            }
        }
        else if(ste.type == 2 && ste.value == triggerValue)
        {
            StartCoroutine(StartHideTrigger());
        }
        else if (ste.type == 3)
        {
            StartCoroutine(StartStartNGModel(ste));
        }
        else if(ste.type == 4)
        {
            // The prop is checked now. If none is present, the failure is reported through the
            // shared args and no coroutine starts; otherwise the coroutine looks the prop up again
            // after its delay.
            PropBase prop = PropManager.Instance.GetPropPoint(int.Parse(ste.value)).GetProp;
            if(prop != null)
            {
                StartCoroutine(StartUnenableProp(ste));
            }
            else
            {
                e.IsOK = false;
            }
        }
        else if(ste.type == 5)
        {
            StartCoroutine(StartEnableProp(ste));
        }
        else if(ste.type == 6)
        {
            StartCoroutine(StartInvincibleProp(ste));
        }
    }

    /// <summary>
    /// 排队隐藏显示物体
    /// </summary>
    private IEnumerator StartTrigger()
    {
        yield return new WaitForSeconds(DelayedTime);
        foreach (var item in Showes)
        {
            item.SetActive(true);
        }
        foreach(var item in Hides)
        {
            item.SetActive(false);
            Destroy(item, 4f);
        }
    }

    /// <summary>
    /// 开始隐藏物体
    /// </summary>
    private IEnumerator StartHideTrigger()
    {
        // Fixed 1 s delay; the event's delay is ignored for hiding.
        yield return new WaitForSeconds(1f);
        OBTETIA.Util.OBTETIA_Debug.Log(Hides.Length);
        OBTETIA.Util.OBTETIA_Debug.Log(this.name);
        foreach (var item in Hides)
        {
            // A type-1 trigger destroys its hidden objects 4 s after hiding them.
            if (item != null)
            {
                item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 触发新手引导
    /// </summary>
    IEnumerator StartStartNGModel(SceneTriggerEvent ste)
    {
        yield return new WaitForSeconds(ste.delayedTime);
        // The guide step runs only while novice guidance is enabled. value and value2 must parse
        // as integers, or int.Parse throws.
        if (UnityAllScenesSingleton<GlobalManager>.Instance.ShowNG)
        {
            UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.CheckGameSceneNG(int.Parse(ste.value), int.Parse(ste.value2));
        }
        
    }


    IEnumerator StartUnenableProp(SceneTriggerEvent ste)
    {
        yield return new WaitForSeconds(ste.delayedTime);
        // The prop is looked up again after the delay instead of reusing the one checked when the
        // event arrived.
        PropManager.Instance.GetPropPoint(int.Parse(ste.value)).GetProp.UnenableProp();
        
    }

    IEnumerator StartEnableProp(SceneTriggerEvent ste)
    {
        yield return new WaitForSeconds(ste.delayedTime);
        PropManager.Instance.GetPropPoint(int.Parse(ste.value)).GetProp.EnableProp();

    }
    IEnumerator StartInvincibleProp(SceneTriggerEvent ste)
    {
        yield return new WaitForSeconds(ste.delayedTime);
        PropManager.Instance.GetPropPoint(int.Parse(ste.value)).GetProp.InvincibleProp();

    }
}
