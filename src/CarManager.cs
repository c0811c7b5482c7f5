/*
 * Keeps the garage's car list, the selected car and the player's coins, starting from built-in
 * defaults overlaid with saved preferences. The constructor reads every value back and Save writes
 * them all out again. Saved keys are the stat name plus the car's list position, so the list order
 * must stay fixed.
 */
using System.Collections.Generic;
using PreviewLabs;

/// <summary>
/// 车辆管理：车辆列表、当前车辆和玩家金币，都保存在PlayerPrefs
/// </summary>
public class CarManager : Single<CarManager>
{
    //每次升级的价格
    public const int UpPrice = 500;

    /// <summary>
    /// Default stats; a saved value for the same index replaces each one.
    /// </summary>
    public List<Car> cars = new List<Car>
    {
        new Car { name = "Cars/Car0", price = 0, MaxSpeed = 120, Brake = 8, Fuel = 3, Acc = 4 },
        new Car { name = "Cars/Car1", price = 2000, MaxSpeed = 140, Brake = 10, Fuel = 4, Acc = 5, Locked = true },
        new Car { name = "Cars/Car2", price = 5000, MaxSpeed = 160, Brake = 12, Fuel = 5, Acc = 6, Locked = true },
    };
    public Car currentCar;
    public int coins;

    public CarManager()
    {
        coins = PlayerPrefs.GetInt("Coins", 3000);
        for (int i = 0; i < cars.Count; i++)
        {
            Car car = cars[i];
            // For example, "MaxSpeed1" overrides Car1's 140 once it has been saved.
            car.Locked = PlayerPrefs.GetBool("Locked" + i, car.Locked);
            car.MaxSpeed = PlayerPrefs.GetFloat("MaxSpeed" + i, car.MaxSpeed);
            car.Brake = PlayerPrefs.GetFloat("Brake" + i, car.Brake);
            car.Fuel = PlayerPrefs.GetFloat("Fuel" + i, car.Fuel);
            car.Acc = PlayerPrefs.GetFloat("Acc" + i, car.Acc);
        }
        // The saved selection is a list index.
        currentCar = cars[PlayerPrefs.GetInt("CurrentCar")];
    }

    /// <summary>
    /// 保存金币、车辆和当前车辆
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("Coins", coins);
        for (int i = 0; i < cars.Count; i++)
        {
            Car car = cars[i];
            PlayerPrefs.SetBool("Locked" + i, car.Locked);
            PlayerPrefs.SetFloat("MaxSpeed" + i, car.MaxSpeed);
            PlayerPrefs.SetFloat("Brake" + i, car.Brake);
            PlayerPrefs.SetFloat("Fuel" + i, car.Fuel);
            PlayerPrefs.SetFloat("Acc" + i, car.Acc);
        }
        // Stores the selection as its position, the counterpart of the index read in the
        // constructor.
        PlayerPrefs.SetInt("CurrentCar", cars.IndexOf(currentCar));
        // Flush commits the values set above.
        PlayerPrefs.Flush();
    }
}
