/*
 * Holds one race's state and drives it. InitPlayer copies the selected car's stats into the player
 * controller and resets the score before cars spawn. GameUpdate, run each frame, turns input into
 * movement, keeps the score and hide triggers level with the player, and returns to the garage a
 * few seconds after over is set. CarCollision records stars and banks the coins, and each level's
 * lock depends on the stars of the level before it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 游戏管理：一局比赛的输入、计分、结束和关卡
/// </summary>
public class GameMgr : Single<GameMgr>
{
    //得到1、2、3颗星需要的分数
    public const int OneStarScore = 20, TwoStarScore = 50, ThreeStarScore = 100;
    //游戏结束后回到车库的秒数
    private const float BackTime = 3;
    //隐藏车辆的触发器在玩家身后的距离
    private const float HideDistance = 30;

    public bool over;
    public LineCarControl lineCarControl;
    public float currentSpeed;
    public int score;
    public int coins;
    public GameObject triggerHideCar;
    public GameObject triggerScoreCar;
    public Level[] levels =
    {
        new Level { Index = 1, Name = "City" },
        new Level { Index = 2, Name = "Desert" },
        new Level { Index = 3, Name = "Snow" },
    };
    public Level currentLevel;
    private float overTimer;

    public GameMgr()
    {
        for (int i = 0; i < levels.Length; i++)
            levels[i].Star = PreviewLabs.PlayerPrefs.GetInt("Star" + i);
        UpdateLock();
        currentLevel = levels[0];
    }

    /// <summary>
    /// 前一关没有星时锁住，第一关总是开放
    /// </summary>
    public void UpdateLock()
    {
        for (int i = 0; i < levels.Length; i++)
            levels[i].Lock = i > 0 && levels[i - 1].Star == 0;
    }

    /// <summary>
    /// 分数对应的星数
    /// </summary>
    public static int GetStar(int score)
    {
        // A score of 60 gives 2 stars, 19 gives 0, and 100 or more gives 3.
        return score >= ThreeStarScore ? 3 : score >= TwoStarScore ? 2 : score >= OneStarScore ? 1 : 0;
    }

    /// <summary>
    /// 玩家车辆使用当前车辆的属性，开始新的一局
    /// </summary>
    public void InitPlayer()
    {
        Car car = CarManager.Instance.currentCar;
        lineCarControl.MaxSpeed = car.MaxSpeed;
        lineCarControl.Acc = car.Acc;
        lineCarControl.Brake = car.Brake;
        lineCarControl.Fuel = car.Fuel;
        score = 0;
        coins = 0;
        overTimer = 0;
        UpdateScore();
        GamePlay.Instance.spawnParent.SpawnCar();
    }

    /// <summary>
    /// 每帧：输入控制车辆，触发器跟随玩家，结束后回到车库
    /// </summary>
    public void GameUpdate()
    {
        float v = Input.GetAxis("Vertical");
        // Fuel starts only when Jump is held, it is not already in use and some fuel remains, so
        // holding Jump does not restart the sound each frame.
        if (Input.GetButton("Jump") && !lineCarControl.useFuel && lineCarControl.Fuel > 0)
        {
            lineCarControl.useFuel = true;
            lineCarControl.fuelAudioSource.Play();
        }
        // The vertical axis becomes all-or-nothing: 0.3 means full throttle, −0.3 full brake, and
        // 0 neither.
        lineCarControl.Move(Input.GetAxis("Horizontal"), v > 0 ? 1 : 0, v < 0 ? 1 : 0);
        currentSpeed = lineCarControl.CurrentSpeed;

        float z = lineCarControl.transform.position.z;
        Follow(triggerScoreCar, z);
        // The hide trigger trails 30 behind the player, so cars are removed once they fall that
        // far back.
        Follow(triggerHideCar, z - HideDistance);

        // The timer only advances while over is true; at 0.02 s per frame, the garage loads after
        // about 150 frames.
        if (over && (overTimer += Time.deltaTime) > BackTime)
            SceneManager.LoadScene("Garage");
    }

    private void Follow(GameObject trigger, float z)
    {
        Vector3 pos = trigger.transform.position;
        pos.z = z;
        trigger.transform.position = pos;
    }

    /// <summary>
    /// 显示分数和金币
    /// </summary>
    public void UpdateScore()
    {
        GameObject.Find("txtScore").GetComponent<Text>().text = score.ToString();
        GameObject.Find("txtCoins").GetComponent<Text>().text = coins.ToString();
    }

    /// <summary>
    /// 撞车结束：存入金币，记录关卡星数
    /// </summary>
    public void CarCollision()
    {
        int star = GetStar(score);
        // Stars only ever go up; a worse run keeps the old count and the current locks.
        if (star > currentLevel.Star)
        {
            currentLevel.Star = star;
            // The key uses Index − 1, the same array position the constructor reads.
            PreviewLabs.PlayerPrefs.SetInt("Star" + (currentLevel.Index - 1), star);
            UpdateLock();
        }
        // Coins from the run are banked whatever the star result.
        CarManager.Instance.coins += coins;
        CarManager.Instance.Save();
    }
}
