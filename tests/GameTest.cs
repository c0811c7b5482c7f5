using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test opens a scene that the example builds and plays it through the example's steps.
/// </summary>
public abstract class GameTest
{
    static GameTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
    }

    protected static CarManager Cars => CarManager.Instance;
    protected static GameMgr Mgr => GameMgr.Instance;
    protected static LineCarControl Player => GameMgr.Instance.lineCarControl;

    protected static CarsView Garage(int car = 0)
    {
        Input.values.Clear();
        Cars.currentCar = Cars.cars[car];
        Host.Start();
        return Find<CarsView>("CarsView");
    }

    protected static void Run(int level = 1)
    {
        Garage();
        Host.Step("btnLevel");
        Host.Step("level" + level);
        Assert.Equal("Game", Scene);
    }

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;

    protected static GameObject PlaceAI(float x, float ahead, float speed)
    {
        GameObject ai = PoolManager.Instance.GetObject("CarAI0", true);
        ai.transform.position = Player.transform.position + new Vector3(x, 0, ahead);
        ai.GetComponent<CarAI>().speed = speed;
        return ai;
    }

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
