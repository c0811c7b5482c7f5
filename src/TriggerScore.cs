/*
 * When an AI-tagged collider leaves the trigger while the speed is at least 80 and the game is not
 * over, this adds 5 score and 14 coins, refreshes the score and plays a sound.
 */
using UnityEngine;

public class TriggerScore : MonoBehaviour {

    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        GameMgr.Instance.triggerScoreCar = gameObject;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "AI" && GameMgr.Instance.currentSpeed >= 80 && !GameMgr.Instance.over)
        {
            GameMgr.Instance.score += 5;
            GameMgr.Instance.coins += 14;
            GameMgr.Instance.UpdateScore();
            audioSource.Play();
        }
    }
}
