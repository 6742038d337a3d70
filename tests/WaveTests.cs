using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests
{
    [Fact]
    public void WaveItemOfThreeSpawnsOnePerBaseInvokeAndItsProductorGoes()
    {
        TestWorld.EnterGame(true);
        Assert.Equal(1, EnemyManager.Instance.CurrWave);
        List<float> times = new List<float>();
        for (int n = 1; n <= 3; n++)
        {
            Assert.True(EngineHost.StepUntil(() => EnemyManager.Instance.ProductCount == n, 3));
            times.Add(Time.time);
        }
        Assert.InRange(times[1] - times[0], 1.5f, 2.55f);
        Assert.InRange(times[2] - times[1], 1.5f, 2.55f);
        Assert.Equal(0, EnemyManager.Instance.transform.childCount);
        EngineHost.StepSeconds(3);
        Assert.Equal(3, EnemyManager.Instance.ProductCount);
        Assert.Equal(1, EnemyManager.Instance.CurrWave);
    }

    [Theory]
    [InlineData(102, "BigZombie", "BigZombie")]
    [InlineData(104, "RunnerZombie", "CrewZombie")]
    [InlineData(105, "ParachuteZombie", "BalloonZombie")]
    public void SpawnerCodesPickTheirTypes(int code, string typeA, string typeB)
    {
        TestWorld.EnterGame();
        TestWorld.DisarmFirstMine();
        Random.InitState(7);
        ItemData item = new ItemData { routeIndex = 1, startIndex = 0, type = code, totalCount = 8, baseInvoke = 0.1f };
        new GameObject("P").AddComponent<EnemyProductor>().Init(item, null, true);
        EngineHost.StepSeconds(1.5f);

        string[] names = EnemyManager.Instance.FindEnemys(Vector3.zero, 100).Select(e => e.name.Replace("(Clone)", "")).Distinct().OrderBy(s => s).ToArray();
        Assert.Equal(new[] { typeA, typeB }.Distinct().OrderBy(s => s).ToArray(), names);
    }

    [Fact]
    public void NextWaveWaitsForTheWavesEnemiesToDie()
    {
        TestWorld.EnterGame(true);
        Assert.True(EngineHost.StepUntil(() => EnemyManager.Instance.ProductCount == 3, 6));
        EngineHost.Step();
        Assert.Equal(1, EnemyManager.Instance.CurrWave);
        foreach (EnemyBase e in EnemyManager.Instance.FindEnemys(Vector3.zero, 100))
        {
            e.GetHit(EnemyPart.BODY, 1000, e.transform.position, Vector3.zero, 0, DamageType.buttle);
        }
        EngineHost.Step(2);
        Assert.Equal(2, EnemyManager.Instance.CurrWave);
        Assert.Equal(4, EnemyManager.Instance.ProductCount);
    }
}
