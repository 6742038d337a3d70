/*
 * Drives the loading screen before the game scene: four loading stages run one after another, each
 * started by Update once the previous stage sets its done flag, and then the game scene loads in
 * the background with activation held back. The stages add 0.2, 0.25, 0.1 and 0.15 to baseProcess
 * (0.7 in all), the scene load supplies the last 0.3, and the bar eases toward that sum every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class LevelLoading : MenuBase
{
    private LevelLoadingView view;
    private float loadingSpeed = 3;
    private float targetValue;
    private AsyncOperation operation;
    private bool hasStart;
    private bool hasEnemyLoadEnd;
    private bool hasLoadLevelEnd;
    private bool hasLoadSurvivorEnd;
    private bool hasLoadBGMEnd;
    private float baseProcess;
    private List<int> enemyList = new List<int>();

    public override void Init()
    {
        if (!hasInit)
        {
            view = GetComponent<LevelLoadingView>();
            view.InitView();
        }
    }


    void Start()
    {
        Init();

        operation = null;
        MyAudioManager.Instance.ChangeBGM(AudioName.Loading);
        view.SliderItem.process = 0;
    }

    IEnumerator AsyncLoading()
    {
        yield return new WaitForEndOfFrame();
        operation = SceneManager.LoadSceneAsync((int)SceneIndex.GameScene);
        operation.allowSceneActivation = false;
        yield return operation;
    }

    /// <summary>
    /// A null request skips the wait and endAction but still adds the stage's share and calls
    /// lastAction, so the chain of stages goes on.
    /// </summary>
    IEnumerator LoadResouces(float percent, Func<ResourceRequest> startFunc, Action<UnityEngine.Object> endAction, Action lastAction)
    {
        yield return new WaitForEndOfFrame();
        ResourceRequest rr = startFunc();
        if (rr != null)
        {
            while (!rr.isDone)
            {
                yield return 0;
            }
            endAction(rr.asset);
        }
        baseProcess += percent;
        lastAction();
    }

    IEnumerator LoadResouces<T>(float percent, Func<Dictionary<int, ResourceRequest>> startFunc, Action<int, UnityEngine.Object> endAction, Action lastAction, List<T> list)
    {
        yield return new WaitForEndOfFrame();
        Dictionary<int, ResourceRequest> rrl = startFunc();
        // The share is split evenly over the requests, e.g. 0.2 over four enemy types adds 0.05 as
        // each one finishes; an empty set adds the whole share at once.
        if (rrl.Count > 0)
        {
            percent /= rrl.Count;
            foreach (KeyValuePair<int, ResourceRequest> rr in rrl)
            {
                while (!rr.Value.isDone)
                {
                    yield return 0;
                }
                endAction(rr.Key, rr.Value.asset);
                baseProcess += percent;
            }
        }
        else
        {
            baseProcess += percent;
        }
        lastAction();
    }

    /// <summary>
    /// startAction runs synchronously, so the music share is added in one step.
    /// </summary>
    IEnumerator LoadBGM(float percent, Action startAction, Action lastAction)
    {
        yield return new WaitForEndOfFrame();
        startAction();
        baseProcess += percent;
        lastAction();
    }

    void Update()
    {
        // The first Update only starts the enemy stage; later frames check the done flags.
        if (hasStart == false)
        {
            hasStart = true;
            enemyList = UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelEnemyList();
            StartCoroutine(LoadResouces(0.2f, () =>
            {
                return UnityAllScenesSingleton<GameResourcesManager>.Instance.RequestEnemyLoad(enemyList);
            }, (int type, UnityEngine.Object rr) =>
            {
                UnityAllScenesSingleton<GameResourcesManager>.Instance.SetEnemyGo(type, rr);
            }, () =>
            {
                hasEnemyLoadEnd = true;
            }, enemyList));
        }
        else
        {
            if (hasEnemyLoadEnd)
            {
                // Each flag is cleared before its next stage starts, so every stage starts only
                // once.
                hasEnemyLoadEnd = false;
                StartCoroutine(LoadResouces(0.25f, () =>
                {
                    return UnityAllScenesSingleton<GameResourcesManager>.Instance.RequestLevelLoad();
                }, (UnityEngine.Object rr) =>
                {
                    UnityAllScenesSingleton<GameResourcesManager>.Instance.SetLevelGo(rr);
                }, () =>
                {
                    hasLoadLevelEnd = true;
                }));
            }
            if (hasLoadLevelEnd)
            {
                hasLoadLevelEnd = false;
                StartCoroutine(LoadResouces(0.1f, () =>
                {
                    return UnityAllScenesSingleton<GameResourcesManager>.Instance.RequestSurvivorLoad();
                }, (UnityEngine.Object rr) =>
                {
                    UnityAllScenesSingleton<GameResourcesManager>.Instance.SetSurvivorGo(rr);
                }, () =>
                {
                    hasLoadSurvivorEnd = true;
                }));
            }
            if (hasLoadSurvivorEnd)
            {
                hasLoadSurvivorEnd = false;
                StartCoroutine(LoadBGM(0.15f, () =>
                {
                    MyAudioManager.Instance.LoadBGM();
                }, () =>
                {
                    hasLoadBGMEnd = true;
                }));
            }
            if (hasLoadBGMEnd)
            {
                hasLoadBGMEnd = false;
                StartCoroutine(AsyncLoading());
            }
        }

        if (operation != null)
        {
            targetValue = operation.progress;
            // With activation held back, Unity reports progress of at most 0.9, so the bar can
            // reach at most 0.7 + 0.9 × 0.3 = 0.97; the 0.969 threshold fires just below that.
            if (view.SliderItem.process >= 0.969f)
            {
                operation.allowSceneActivation = true;
                GameManager.Instance.ChangeScene(SceneIndex.GameScene);
            }
        }

        var target = baseProcess + targetValue * 0.3f;
        if (target != view.SliderItem.process)
        {
            // Uses unscaled time, so the bar keeps moving even when Time.timeScale is 0; with a
            // gap of 0.2 and a 0.016 s frame it closes 4.8% of the gap, and it snaps to the target
            // once within 0.01.
            view.SliderItem.process = Mathf.Lerp(view.SliderItem.process, target, Time.unscaledDeltaTime * loadingSpeed);
            if (Mathf.Abs(view.SliderItem.process - target) < 0.01f)
            {
                view.SliderItem.process = target;
            }
        }
    }
}
