/*
 * Starts a race scene. Start stores the static Instance, clears GameMgr's over flag and spawns the
 * current car's prefab at this transform. It then hands the car to spawnParent and GameMgr,
 * registers its engine audio source with SetManager and stops background music. Update calls
 * GameMgr.GameUpdate every frame.
 */
using UnityEngine;
using PreviewLabs;

public class GamePlay : MonoBehaviour
{
    public static GamePlay Instance;

    public SpawnParent spawnParent;
    public Sprite[] sprites;

    void Start()
    {
        Instance = this;
        GameMgr.Instance.over = false;
        GameObject play = Instantiate(ResManager.Instance.LoadPrefab(CarManager.Instance.currentCar.name), transform.position, transform.rotation) as GameObject;
        spawnParent.play = play;

        GameMgr.Instance.lineCarControl = play.GetComponent<LineCarControl>();
        GameMgr.Instance.InitPlayer();
        SetManager.Instance.audioList.Add(GameMgr.Instance.lineCarControl.lineCarAudio.source);
        if(SoundManager.Instance != null)
            SoundManager.Instance.StopBGM();
    }
    void Update()
    {
        GameMgr.Instance.GameUpdate();
    }

}
