using System;
using System.Diagnostics;
using System.IO;
using PreviewLabs;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    [Fact]
    public void OpenShowsCoinsCarStatsAndLock()
    {
        Cars.cars[1].Locked = true;
        Cars.cars[1].Acc = 10;
        CarsView view = Garage(1);
        Assert.Equal(Cars.coins.ToString(), Text("txtPlayerCoin"));
        Assert.Equal("2000", Text("txtCarCoin"));
        Assert.Equal(140f / 200, Find<Image>("imgSpeed").fillAmount);
        Assert.Equal("CarPos", view.CurrCarObj.transform.parent.name);
        Assert.NotNull(GameObject.Find("objLock"));
        Assert.False(Find<Button>("btnPlay").interactable);
        Assert.False(Find<Button>("btnUpAcc").interactable);
    }

    [Fact]
    public void BrowsingWrapsRound()
    {
        CarsView view = Garage(0);
        Host.Step("btnPreCar");
        Assert.Same(Cars.cars[2], Cars.currentCar);
        Assert.Equal("Cars/Car2", view.CurrCarObj.name);
        Host.Step("btnNextCar");
        Assert.Same(Cars.cars[0], Cars.currentCar);
    }

    [Fact]
    public void BuyingTakesTheCoinsOnlyWhenTheyCoverThePrice()
    {
        Cars.cars[1].Locked = true;
        Cars.cars[2].Locked = true;
        Cars.coins = 2500;
        Garage(1);
        Host.Step("btnBuyCar");
        Assert.False(Cars.cars[1].Locked);
        Assert.Equal("500", Text("txtPlayerCoin"));
        Assert.True(PlayerPrefs.GetBool("Locked2") && !PlayerPrefs.GetBool("Locked1"));

        Host.Step("btnNextCar");
        Host.Step("btnBuyCar");
        Assert.True(Cars.cars[2].Locked);
        Assert.Equal(500, Cars.coins);
    }

    [Fact]
    public void UpgradesPayAndRaiseEachStatUpToTheBarsMaximum()
    {
        Car car = Cars.cars[2];
        car.MaxSpeed = 160;
        car.Brake = 19.5f;
        car.Fuel = car.Acc = 5;
        Cars.coins = 4 * CarManager.UpPrice;
        Garage(2);
        foreach (string button in new[] { "btnUpSpeed", "btnUpBrake", "btnUpFuel", "btnUpAcc", "btnUpSpeed" })
            Host.Step(button);
        Assert.Equal(new[] { 170f, 20, 6, 6 }, new[] { car.MaxSpeed, car.Brake, car.Fuel, car.Acc });
        Assert.Equal(0, Cars.coins);
        Assert.Equal(170, PlayerPrefs.GetFloat("MaxSpeed2"));
        Assert.False(Find<Button>("btnUpBrake").interactable);
    }

    [Fact]
    public void ColorPaintsTheShownCar()
    {
        CarsView view = Garage(0);
        Host.Step("btnColor");
        Assert.Equal(Color.red, view.CurrCarObj.GetComponent<LineCarControl>().bodyMaterial.color);
    }

    [Fact]
    public void SetTurnsEveryRegisteredSourceOffAndOn()
    {
        SetManager.Instance.Mute = false;
        Garage();
        AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
        Host.Step("btnSet");
        Assert.True(music.mute && PlayerPrefs.GetBool("Mute"));
        Host.Step("btnSet");
        Assert.False(music.mute || PlayerPrefs.GetBool("Mute"));
    }

    [Fact]
    public void PlayStartsARunWithTheCurrentCar()
    {
        Garage(0);
        Host.Step("btnPlay");
        Assert.Equal("Cars/Car0", Player.name);
        Assert.Equal(Cars.cars[0].MaxSpeed, Player.MaxSpeed);
    }

    [Fact]
    public void LevelListShowsEachLevelAndOpensOnlyOpenOnes()
    {
        Mgr.levels[0].Star = 2;
        Mgr.levels[1].Star = 0;
        Mgr.UpdateLock();
        Garage();
        Host.Step("btnLevel");
        GameObject first = GameObject.Find("Level1");
        Assert.Equal(new[] { "1", "City" }, Array.ConvertAll(first.GetComponentsInChildren<Text>(), t => t.text));
        Assert.Equal(new[] { "imgStar1", "imgStar2" }, Array.ConvertAll(first.GetComponentsInChildren<Image>(), i => i.name));
        Assert.Equal("imgLock", Assert.Single(GameObject.Find("Level3").GetComponentsInChildren<Image>()).name);

        Host.Step("level3");
        Assert.Equal("Garage", Scene);
        Host.Step("level2");
        Assert.Same(Mgr.levels[1], Mgr.currentLevel);
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void StarsComeFromScoreAndUnlockTheNextLevel()
    {
        Assert.Equal(new[] { 0, 1, 2, 3 }, Array.ConvertAll(new[] { 19, 20, 50, 100 }, GameMgr.GetStar));
        Mgr.levels[0].Star = 0;
        Mgr.levels[1].Star = 1;
        Mgr.UpdateLock();
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(Mgr.levels, l => l.Lock));
    }

    [Fact]
    public void PlatformButtonsReachTheirServices()
    {
        Garage();
        int coins = Cars.coins;
        string printed = Printed(() =>
        {
            foreach (string button in new[] { "btnRate", "btnShare", "btnRank", "btnGetFree" })
                Host.Step(button);
        });
        Assert.Equal(2, printed.Split("Application.OpenURL").Length - 1);
        Assert.Contains("Social.ShowLeaderboardUI", printed);
        Assert.Equal(coins + 200, Cars.coins);

        Advertisement.result = ShowResult.Skipped;
        Host.Step("btnGetFree");
        Advertisement.result = ShowResult.Finished;
        Assert.Equal(coins + 200, Cars.coins);
    }

    [Fact]
    public void BackQuits()
    {
        Garage();
        Host.Step("btnBack");
        Assert.True(Engine.quit);
        Engine.quit = false;
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Start("btnNextCar btnBuyCar btnUpSpeed btnSet");
        Assert.EndsWith("0: txtPlayerCoin=500 txtCarCoin=2000 txtMaxSpeed=150 txtMaxFuel=4 txtBrake=10 txtAcc=5 car=Cars/Car1", Start("0").Trim());
    }

    private static string Start(string steps)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " " + steps) { RedirectStandardOutput = true };
        using Process example = Process.Start(start);
        string output = example.StandardOutput.ReadToEnd();
        example.WaitForExit();
        return output;
    }
}
