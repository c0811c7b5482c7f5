/*
 * Detects AI-tagged colliders entering its trigger and takes no action on them.
 */
using UnityEngine;
using PreviewLabs;

public class ScoreTirgger : MonoBehaviour {

    void OnTriggerEnter(Collider col) {
        if (col.tag == "AI")
        {

        }
    }
}
