using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelEndTests
{
    private static void KillAll()
    {
        foreach (EnemyBase e in EnemyManager.Instance.FindEnemys(Vector3.zero, 100))
        {
            e.GetHit(EnemyPart.HEAD, 1000, e.transform.position, Vector3.zero, 0, DamageType.buttle);
        }
    }

    private static bool InShop()
    {
        return EngineHost.ActiveSceneIndex == (int)SceneIndex.MenuScene && UIManager.Instance.ShopMenu.gameObject.active;
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(10, 2)]
    [InlineData(15, 1)]
    public void WonLevelRaisesMaxLevelCountStoresStarsAndReturnsToTheShop(float hpLost, int stars)
    {
        TestWorld.EnterGame(true);
        GameDataManager data = GameDataManager.Instance;
        Assert.Equal(0, data.GetMaxLevelCount());
        if (hpLost > 0)
        {
            SurvivorMananger.Instance.Survivors[0].GetHit(hpLost);
        }
        Assert.True(EngineHost.StepUntil(() => { KillAll(); return GameUIManager.Instance.GetComponentInChildren<SettlementItem>() != null; }, 20));
        Assert.Equal(5, EnemyManager.Instance.ProductCount);
        Assert.Equal(1, data.GetMaxLevelCount());
        // Stars by the survivor's HP left (of 20): all 3, half 2, a quarter 1; each star shown.
        Assert.Equal(stars, data.SelfData.LevelGradeList[0]);
        Assert.Equal(stars, System.Array.FindAll(GameUIManager.Instance.GetComponentsInChildren<SettlementItem>(), s => s.Stars.active).Length);

        Assert.True(EngineHost.StepUntil(InShop, 5));
        Assert.True(GameManager.Instance.HasReturnFormGameScene);
        Assert.False(GameManager.Instance.userFaultBefore);
    }

    [Fact]
    public void LostLevelCountsAFaultAndReturnsToTheShop()
    {
        TestWorld.EnterGame(true);
        Assert.Equal(0, UserLevelManager.Instance.GetFaultCount());
        Assert.Equal(1, EnemyManager.Instance.CurrWave);
        SurvivorMananger.Instance.Survivors[0].GetHit(100);
        Assert.True(EngineHost.StepUntil(InShop, 5));
        // The hot point of the level's end: level 1, ended in wave 1 at second 0.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => TestWorld.HotPoint.Messages.Exists(m => m.Contains("\"floorid\":1,\"positions\":[[10000,1,1]]")), 10000));
        Assert.Equal(1, UserLevelManager.Instance.GetFaultCount());
        Assert.True(GameManager.Instance.userFaultBefore);
        Assert.Equal(0, GameDataManager.Instance.GetMaxLevelCount());
        Assert.True(GameManager.Instance.HasReturnFormGameScene);
    }

    [Fact]
    public void LevelEventsRunAtTheirEnemyCount()
    {
        // Level 1: a scene trigger (type 1, value "1", 0.5 s) after the first enemy, and the
        // survivor sent to point 3 (x -2) after the second. The trigger cannot act the first
        // time, so it is raised again at the next enemy.
        TestWorld.EnterGame();
        List<SceneTriggerEvent> triggers = new List<SceneTriggerEvent>();
        GameManager.Instance.SceneTriggerEventHandler += (e, ste) => { triggers.Add(ste); e.IsOK = triggers.Count > 1; };
        SurvivorBase survivor = SurvivorMananger.Instance.Survivors[0];
        EnemyManager.Instance.enabled = true;

        Assert.Empty(triggers);
        Assert.True(EngineHost.StepUntil(() => EnemyManager.Instance.ProductCount == 1, 1));
        Assert.Single(triggers);
        Assert.Equal(1, triggers[0].type);
        Assert.Equal("1", triggers[0].value);
        Assert.Equal(0.5f, triggers[0].delayedTime);

        Assert.True(EngineHost.StepUntil(() => EnemyManager.Instance.ProductCount == 2, 3));
        Assert.Equal(2, triggers.Count);
        Assert.True(survivor.transform.position.x > 0);
        EngineHost.StepSeconds(3);
        Assert.True(survivor.transform.position.x < 0);
        Assert.Equal(2, triggers.Count);
    }

    [Fact]
    public void SurvivorMoveForAMissingSurvivorOrWithMissingFieldsIsLoggedAndSkipped()
    {
        // Level 2 (one survivor) gets a move of survivor 5 after the first enemy and one whose
        // enemy count and point are missing (-1, due at once).
        string log = TestWorld.CaptureLog(() =>
        {
            TestWorld.EnterGame(true, 2, () => GameDataManager.Instance.GetLevelData(2).LevelEvents.AddRange(new[] { "1_5_1_3", "1_0" }));
            EngineHost.StepSeconds(1);
        });
        Assert.Equal(1, EnemyManager.Instance.ProductCount);
        Assert.Contains("survivor 5, point 3", log);
        Assert.Contains("survivor 0, point -1", log);
    }
}
