using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void CountdownShowsThreeTwoOneThenHides()
    {
        Run();
        Host.Step("1.5");
        Assert.Null(GameObject.Find("g1"));
        Assert.NotNull(GameObject.Find("g2"));
        Host.Step("2");
        Assert.Null(GameObject.Find("UIGameStart"));
    }

    [Fact]
    public void DrivingFollowsSteeringThrottleAndBrake()
    {
        Run();
        AudioSource engine = Player.lineCarAudio.source;
        float pitch = engine.pitch;
        Host.Step("Vertical=1");
        Host.Step("Horizontal=1");
        Host.Step("3");
        Assert.InRange(Mgr.currentSpeed, 70, Player.MaxSpeed);
        Assert.Equal(2, Player.m_GearNum);
        Assert.True(Player.transform.position.x > 2);
        Assert.NotEqual(0, Player.speedPointer.localEulerAngles.z);
        Assert.NotEqual(0, Player.gearPointer.localEulerAngles.z);
        Assert.True(engine.pitch > pitch);

        Host.Step("Vertical=-1");
        Host.Step("4");
        Assert.Equal(28, Mgr.currentSpeed, 0.01);
        Assert.Equal(1, Player.m_GearNum);

        // Inputs persist between steps, so steering is cleared to keep the car moving straight
        // along z.
        Host.Step("Horizontal=0");
        float z = Player.transform.position.z;
        Host.Step("1");
        // At a steady 28 km/h, one second covers 28 / 3.6 ≈ 7.78 units along z.
        Assert.Equal(28 / 3.6, Player.transform.position.z - z, 0.1);
    }

    [Fact]
    public void NitroBoostsToTheMaximumWhileFuelLasts()
    {
        Run();
        Host.Step("Jump=1");
        Host.Step("2.8");
        Assert.True(Player.useFuel && Player.fuelAudioSource.isPlaying);
        Assert.Equal(Player.MaxSpeed, Mgr.currentSpeed, 0.01);
        // By now the fuel has run out.
        Host.Step("0.5");
        Assert.False(Player.useFuel || Player.fuelAudioSource.isPlaying);
    }

    [Fact]
    public void TrafficSpawnsDrivesAndReturnsToThePool()
    {
        Run();
        Host.Step("7");
        Assert.NotEmpty(PoolManager.Instance.carAIactive);
        GameObject ai = PoolManager.Instance.carAIactive[0];
        Assert.InRange(ai.GetComponent<CarAI>().speed, 8, 16);
        float z = ai.transform.position.z;
        Host.Step("0.5");
        Assert.True(ai.transform.position.z > z);

        // Moving the car onto the hide trigger forces it back into the pool without waiting for it
        // to drive there.
        ai.transform.position = GameObject.Find("TriggerHideCar").transform.position;
        Host.Step("0.02");
        Assert.False(ai.activeSelf);
        Assert.DoesNotContain(ai, PoolManager.Instance.carAIactive);
        // The pool hands the same instance back, so it is reused rather than recreated.
        Assert.Same(ai, PoolManager.Instance.GetObject(ai.name, true));
    }

    [Fact]
    public void TheRoadLeftBehindMovesAhead()
    {
        Run();
        Player.transform.position = new Vector3(2, 0, 100);
        Host.Step("0.02");
        // Once the player passes z = 100, the first road piece is expected to move ahead to z =
        // 400.
        Assert.Equal(400, RoadSetting.Instance.roads[0].transform.localPosition.z);
    }

    [Fact]
    public void TimePickupsSpawnOnALaneAndHideOncePassed()
    {
        Run();
        Host.Step("5.2");
        GameObject pickup = GameObject.Find("AddTime");
        Assert.Contains(pickup.transform.position.x, RoadSetting.Instance.roadWay);
        Player.transform.position = pickup.transform.position + new Vector3(0, 0, 30);
        Host.Step("0.04");
        Assert.False(pickup.activeSelf);
    }

    [Fact]
    public void OvertakingScoresOnlyAtEightyOrMore()
    {
        Run();
        // This first overtake happens below eighty, so it must not score.
        PlaceAI(-4, 6, 0);
        Host.Step("1");
        Assert.Equal(0, Mgr.score);

        Host.Step("Vertical=1");
        Host.Step("4");
        PlaceAI(-4, 6, 5);
        Host.Step("1");
        Assert.Equal("5", Text("txtScore"));
        Assert.Equal("14", Text("txtCoins"));
        Assert.True(Find<AudioSource>("TriggerScore").isPlaying);
    }

    [Fact]
    public void CrashEndsTheRunBanksCoinsAndRecordsStars()
    {
        Mgr.levels[0].Star = 1;
        Mgr.levels[1].Star = 0;
        Mgr.UpdateLock();
        // The assertions below expect Run(2) to record its result at levels[1] and under the
        // "Star1" key.
        Run(2);
        // Setting the score to exactly the two-star threshold should record 2 stars and unlock the
        // next level.
        Mgr.score = GameMgr.TwoStarScore;
        Mgr.coins = 14;
        int coins = Cars.coins;
        Host.Step("Vertical=1");
        Host.Step("4");
        PlaceAI(0, 6, 0);
        string printed = Printed(() => Host.Step("0.5"));
        // Matches the text the game prints, including its spelling.
        Assert.Contains("Collsion", printed);
        Assert.True(Mgr.over);
        Assert.True(Player.Body.localPosition.z < 0);
        Assert.Equal(coins + 14, Cars.coins);
        Assert.Equal(2, Mgr.levels[1].Star);
        Assert.Equal(2, PreviewLabs.PlayerPrefs.GetInt("Star1"));
        Assert.False(Mgr.levels[2].Lock);

        Host.Step("3");
        Assert.Equal("Garage", Scene);
    }

    [Fact]
    public void SlowBumpsAndWallsOnlySound()
    {
        Run();
        PlaceAI(0, 6, 0);
        string printed = Printed(() => Host.Step("1"));
        Assert.Contains("ZQ", printed);
        Assert.DoesNotContain("Collsion", printed);

        Host.Step("Vertical=1");
        Host.Step("Horizontal=1");
        printed = Printed(() => Host.Step("4"));
        Assert.Contains("ZQ", printed);
        Assert.False(Mgr.over);
    }
}
