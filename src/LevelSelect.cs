using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One LevelItem tile per normal level, made from LevelItemPrefab under Content the first time
/// the screen shows. Each showing refreshes them: levels up to MaxLevelCount are complete (with
/// their saved stars), the next one is playable, the rest are locked.
/// </summary>
public class LevelSelect : MenuBase
{
    public GameObject LevelItemPrefab;
    public Transform Content;

    private List<LevelItem> items = new List<LevelItem>();

    public override void Init()
    {
        if (!hasInit)
        {
            for (int i = 0; i < GameDataManager.Instance.GetTotalLevelCount(); i++)
            {
                GameObject go = Instantiate(LevelItemPrefab);
                go.transform.parent = Content;
                items.Add(go.GetComponent<LevelItem>());
            }
        }
        base.Init();
    }

    void OnEnable()
    {
        Init();
        int maxLevelCount = GameDataManager.Instance.GetMaxLevelCount();
        for (int i = 0; i < items.Count; i++)
        {
            int level = i + 1;
            items[i].Init(level <= maxLevelCount, level <= maxLevelCount + 1, level);
        }
    }
}
