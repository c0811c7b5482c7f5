/*
 * Moves the player car forward each time Move is called with steer, accelerator and brake input.
 * The pedals, or an active fuel boost, change a scalar speed, which is then capped and floored and
 * turned into a forward and sideways translation; the same input also drives body tilt, camera
 * offset and engine-audio pitch. After moving, Move derives a gear and an engine revs ratio from
 * speed as a fraction of MaxSpeed and turns the speedometer and gear needles to match. Collisions
 * with objects tagged AI or Wall play impact sounds, and some AI hits end the game through
 * GameMgr.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LineCarControl : MonoBehaviour
{
    public GameObject cameraObj;
    public GameObject backCamera;
    [HideInInspector]
    public LineCarAudio lineCarAudio;       //发动机音效脚本
    public Transform Body;
    public Material bodyMaterial;
    public float maxSteerAngle = 45;
    [SerializeField]
    private Transform steeringWheel;
    public float steery;
    private Vector3 v1 = new Vector3(0,0,0.01f);
    private Vector3 v2 = new Vector3(0, 0, -0.01f);

    public Transform speedPointer;
    public Transform gearPointer;
    public AudioSource fuelAudioSource;
    //车辆实时速度
    public float CurrentSpeed { get { return speed*3.6f; } }
    //车辆匀速
    private float speed;
    //刹车值
    [HideInInspector]
    public float Brake;
    //加速值
    [HideInInspector]
    public float Acc;
    //燃料
    [HideInInspector]
    public float Fuel;
    //最大速度
    [HideInInspector]
    public float MaxSpeed;
    //开始
    [HideInInspector]
    public bool start;
    //档位数,乘了速度因子进去的就要改这个
    public int m_GearNum;
    /// <summary>
    /// Resting Z angles of the gear needle for gears 1 to 5, each 34 degrees below the last;
    /// SetPointerAngle lerps from the current gear's angle toward -70 as m_GearFactor goes from 0
    /// to 1.
    /// </summary>
    private float gear1AngleZ = 96.5f;
    private float gear2AngleZ = 62.5f;
    private float gear3AngleZ = 28.5f;
    private float gear4AngleZ = -4.5f;
    private float gear5AngleZ = -38.5f;
    /// <summary>
    /// Smoothed 0–1 position of the speed ratio inside the current gear's band, written by
    /// CalculateGearFactor and read by CalculateRevs and the gear needle.
    /// </summary>
    private float m_GearFactor;


    /// <summary>
    /// Number of equal bands the 0..MaxSpeed ratio is split into; with 5, each band is 20% of
    /// MaxSpeed. GearChanging only moves m_GearNum within 0 to 4.
    /// </summary>
    private static int NoOfGears = 5;

    //发动机转数比例
    public float Revs;

    /// <summary>
    /// Distance the body slides back along local Z after game over, growing by 5 per second.
    /// </summary>
    private float overZ;

    [HideInInspector]
    public bool useFuel;

    //车辆朝向 + 漂移  反 速度

    public float bodyRotationY;
    /// <summary>
    /// Only the magnitude matters, because Move sets the sign each frame: positive when the brake
    /// is pressed, negative otherwise.
    /// </summary>
    public float bodyRotationX;
    public float bodyRotationZ;

    public float bodyRotationSpeed;

    public float pitch;

    /// <summary>
    /// Move sets the sign each frame: positive while accelerating, boosting or pressing both
    /// pedals, negative when braking alone or coasting.
    /// </summary>
    public float camerZ;

    /// <summary>
    /// accel + brake clamped to 0..1, so the body pitches fully whenever either pedal is down and
    /// not at all when coasting.
    /// </summary>
    private float pedalFactor;

    private Quaternion target;
    private Quaternion target2;
    private Quaternion wheelTarget;

    /// <summary>
    /// False makes the steering wheel snap to the steer angle with steery as yaw; true eases it
    /// toward the target at 5 per second and ignores steery.
    /// </summary>
    public bool wheelControl;

    /// <summary>
    /// Needle Z angle captured in Awake; it marks zero speed, and the needle turns up to 180
    /// degrees below it at MaxSpeed.
    /// </summary>
    private float speedPointerAngleZ;
    private float gearPoniterAngleZ;
    /// <summary>
    /// Time spent touching a wall, used to space out the repeated scrape sound.
    /// </summary>
    private float timer;

    void Awake ()
	{
        if (SceneManager.GetActiveScene().name == "Garage")
        {
            cameraObj.SetActive(false);
        }
		lineCarAudio = GetComponent<LineCarAudio>();
        speedPointerAngleZ = speedPointer.localEulerAngles.z;

        // A separate AudioSource for the boost sound; Start gives it its clip, and Move stops it
        // when Fuel runs out.
        fuelAudioSource = gameObject.AddComponent<AudioSource>();
    }

    void Start()
    {
        // ResManager.Instance and SoundManager.Instance must already be set when this Start runs.
        fuelAudioSource.clip = ResManager.Instance.LoadPrefab(SoundManager.Instance.ResDir + "/dq") as AudioClip;
        Body.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Every change is scaled by Time.deltaTime, so this must be called once per frame. A
    /// combination that matches no pedal branch, such as accel 0.5, leaves speed unchanged by the
    /// pedals but still applies the caps, movement and gauges.
    /// </summary>
    public void Move(float steer, float accel, int brake)
    {
        steer = Mathf.Clamp(steer, -1, 1);
        accel = Mathf.Clamp(accel, 0, 1);

        if (wheelControl == false)
        {
            // Pitch 21 tilts the wheel, and roll is steer times maxSteerAngle, negated; full right
            // steer of 1 with the default 45 gives -45 degrees.
            steeringWheel.rotation = transform.rotation * Quaternion.Euler(21, steery, steer * maxSteerAngle * -1);
        }
        else {
            wheelTarget = transform.rotation * Quaternion.Euler(21, 0, steer * maxSteerAngle * -1);
            steeringWheel.rotation = Quaternion.Lerp(steeringWheel.rotation, wheelTarget, Time.deltaTime * 5);
        }

        //使用道具
        if (useFuel){
            // The boost overrides pedal input. Speed rises 10 units per second and Fuel drains 1
            // per second until it reaches zero.
            speed += Time.deltaTime * 10;
            Fuel -= Time.deltaTime;
            bodyRotationX = -Mathf.Abs(bodyRotationX);
            camerZ = Mathf.Abs(camerZ);
            if (Fuel <= 0)
            {
                useFuel = false;
                fuelAudioSource.Stop();
            }
        }
        //油门
        else if (accel == 1 && brake == 0) {
            speed += Time.deltaTime * Acc;
            bodyRotationX = -Mathf.Abs(bodyRotationX);
            // Engine pitch eases toward the pitch field while accelerating and toward 0 in the
            // other pedal branches.
            lineCarAudio.p = Mathf.Lerp(lineCarAudio.p,pitch,Time.deltaTime * 10);
            camerZ = Mathf.Abs(camerZ);       
        }
        // 刹车
        else if (accel == 0&&brake == 1){
            speed -= Time.deltaTime * Brake;
            bodyRotationX = Mathf.Abs(bodyRotationX);
            lineCarAudio.p = Mathf.Lerp(lineCarAudio.p, 0, Time.deltaTime * 10);
            camerZ = -Mathf.Abs(camerZ);
        }
        else if (accel == 0&&brake == 0)
        {
            // Coasting loses 3 speed units per second.
            speed -= Time.deltaTime * 3;
            bodyRotationX = -Mathf.Abs(bodyRotationX);
            lineCarAudio.p = Mathf.Lerp(lineCarAudio.p, 0, Time.deltaTime * 10);
            camerZ = -Mathf.Abs(camerZ);
        }
        else if (accel == 1 && brake == 1) {
            // With both pedals pressed, braking wins over the accelerator.
            speed -= Time.deltaTime * Brake;
            bodyRotationX = Mathf.Abs(bodyRotationX);
            lineCarAudio.p = Mathf.Lerp(lineCarAudio.p, 0, Time.deltaTime * 10);
            camerZ = Mathf.Abs(camerZ);
        }

        pedalFactor = accel + brake;
        pedalFactor = Mathf.Clamp(pedalFactor,0,1);

        //车辆正向移动 ,游戏结束
        if (GameMgr.Instance.over) {
            overZ += Time.deltaTime * 5;
            Vector3 b;
            b.x = b.y = 0;
            b.z = -overZ;
            Body.localPosition = b;
            // After game over, speed eases toward 2 and the cap and floor below are skipped, so
            // the car keeps rolling slowly.
            speed = Mathf.Lerp(speed,2,Time.deltaTime * 5);
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
        }
        else {
            // CurrentSpeed is speed × 3.6, so the cap converts MaxSpeed back with 0.27778 (1/3.6);
            // MaxSpeed 120 caps speed at about 33.33.
            if (CurrentSpeed >= MaxSpeed)
            {
                speed = MaxSpeed*0.27778f;
            }
            // While the game runs, braking and coasting bottom out at this floor.
            if (speed < 7.77778f)
            {
                speed = 7.77778f; //28千米每小时
            }
            //车辆转弯移动  ,  漂移
            transform.Translate(Vector3.forward * Time.deltaTime * speed * Mathf.Cos((6.28f * (bodyRotationY * steer / 360))));
            transform.Translate(Vector3.right * Time.deltaTime * speed * Mathf.Sin((6.28f * (bodyRotationY * steer / 360))));

            //车身一起蹲下
            target = Quaternion.Euler(bodyRotationX * pedalFactor, bodyRotationY * 0.4f * steer, bodyRotationZ * steer);
            Body.rotation = Quaternion.Lerp(Body.rotation,target,Time.deltaTime * bodyRotationSpeed);

            Vector3 d;
            d.x = d.y = 0;
            d.z = camerZ;
            target2 = Quaternion.Euler(0, bodyRotationY * 0.4f * steer, 0);
            cameraObj.transform.localPosition = Vector3.Lerp(cameraObj.transform.localPosition,d,Time.deltaTime * 10);
            cameraObj.transform.rotation = Quaternion.Lerp(cameraObj.transform.rotation, target2, Time.deltaTime * bodyRotationSpeed);
        }
        // Revs are computed from the current gear, then the gear shifts, then the needles read the
        // updated gear.
        CalculateRevs();
        GearChanging();
        SetPointerAngle();
    }

    //根据车辆的速度来改变速度盘指针的旋转角度
    private void SetPointerAngle()
    {
        Vector3 v1;
        v1.x = speedPointer.localEulerAngles.x;
        v1.y = speedPointer.localEulerAngles.y;
        // The needle drops linearly with the speed ratio, so at half MaxSpeed it sits 90 degrees
        // below rest.
        v1.z = speedPointerAngleZ - CurrentSpeed / MaxSpeed * 180;
        speedPointer.localEulerAngles = v1;

        if (m_GearNum == 0)
        {
            // Gear 0 runs the needle the opposite way: factor 0 gives -70 and factor 1 gives 131.
            gearPoniterAngleZ = Mathf.Lerp(131, -70, 1- m_GearFactor);
        }
        else if (m_GearNum == 1)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear1AngleZ, -70, m_GearFactor);
        }
        else if (m_GearNum == 2)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear2AngleZ, -70, m_GearFactor);
        }
        else if (m_GearNum == 3)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear3AngleZ, -70, m_GearFactor);
        }
        else if (m_GearNum == 4)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear4AngleZ, -70, m_GearFactor);
        }
        else if (m_GearNum == 5)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear5AngleZ, -70, m_GearFactor);
        }

        Vector3 v2;
        v2.x = v2.y = 0;
        v2.z = gearPoniterAngleZ;
        gearPointer.transform.localEulerAngles = v2;
    }

    public void GearChanging()
    {
        float f = Mathf.Abs(CurrentSpeed/MaxSpeed);
        // In gear 2 of 5, the gear shifts up above a ratio of 0.6 and down below 0.4. Both checks
        // run, so one call can step down and then up.
        float upgearlimit = (1/(float)NoOfGears)*(m_GearNum + 1);
        float downgearlimit = (1/(float) NoOfGears) * (m_GearNum);

        if (m_GearNum > 0 && f < downgearlimit)
        {
            m_GearNum--;
        }

        if (f > upgearlimit && (m_GearNum < (NoOfGears - 1)))
        {
            m_GearNum++;
        }
    }

    // simple function to add a curved bias towards 1 for a value in the 0-1 range
    private static float CurveFactor(float factor)
    {
        // Example: 0.4 becomes 1 - 0.36 = 0.64.
        return 1 - (1 - factor)*(1 - factor);
    }

    // unclamped version of Lerp, to allow value to exceed the from-to range
    public static float ULerp(float from, float to, float value)
    {
        // Example: ULerp(0, 10, 1.5) gives 15.
        return (1.0f - value)*from + value*to;
    }

    private void CalculateGearFactor()
    {
        float f = (1/(float) NoOfGears);
        // InverseLerp clamps the result to 0..1. In gear 1 with ratio 0.3 the target is (0.3 -
        // 0.2) / 0.2 = 0.5, and m_GearFactor eases toward it.
        float targetGearFactor = Mathf.InverseLerp(f*m_GearNum, f*(m_GearNum + 1),
            Mathf.Abs(CurrentSpeed/MaxSpeed));
        m_GearFactor = Mathf.Lerp(m_GearFactor, targetGearFactor, Time.deltaTime*5f);
    }

    private void CalculateRevs()
    {
        CalculateGearFactor();
        // revsRangeMax is 1 for every gear. In gear 2 of 5, the minimum is CurveFactor(0.4) =
        // 0.64, and with m_GearFactor 0.5 Revs is 0.82.
        float gearNumFactor = m_GearNum/(float) NoOfGears;
        float revsRangeMin = ULerp(0f, 1f, CurveFactor(gearNumFactor));
        float revsRangeMax = ULerp(1f, 1f, gearNumFactor);
        Revs = ULerp(revsRangeMin, revsRangeMax, m_GearFactor);
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "AI") {
            SoundManager.Instance.PlayAudio("ZQ", transform.position);
            // AI-tagged objects must carry a CarAI component.
            float ai = col.gameObject.GetComponent<CarAI>().speed;
            // Only a hit where this car is more than 15 units faster ends the game; any other AI
            // contact just plays the bump sound.
            if (speed - ai > 15)
            {
                SoundManager.Instance.PlayAudio("Collsion", transform.position);
                GameMgr.Instance.over = true;            
                GameMgr.Instance.CarCollision();
            }
        }
        if (col.gameObject.tag == "Wall")
        {
            SoundManager.Instance.PlayAudio("ZQ", transform.position);
        }
    }

    void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag == "Wall")
        {
            timer += Time.deltaTime;
            // The scrape sound repeats every 10/speed seconds of wall contact, so at speed 10 it
            // plays once a second. Subtracting keeps the leftover time.
            if (timer > 10/speed)
            {
                SoundManager.Instance.PlayAudio("ZQ", transform.position);
                timer = timer - (10 / speed);
            }
        }
    }

    public void OpenAudioSource(bool b) {
        // When enabling, the engine source is also started if it is not already playing.
        lineCarAudio.enabled = b;
        if(b)
            if(!lineCarAudio.source.isPlaying)
            lineCarAudio.source.Play();
    }
}
