/*
 * Shows a countdown: g1, g2 and g3 appear one at a time for one second each, then the object
 * deactivates itself after three seconds in all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 倒计时UI
/// </summary>
public class UIGameStart : MonoBehaviour {

    public GameObject g1, g2, g3;

    void Start()
    {
        StartCoroutine(StartGame());
    }

    /// <summary>
    /// 进入游戏倒计时协同
    /// </summary>
    /// <returns></returns>
    IEnumerator StartGame() {
        // Each step sets all three objects, so exactly one is visible at a time.
        g1.SetActive(true);
        g2.SetActive(false);
        g3.SetActive(false);
        yield return new WaitForSeconds(1);
        g1.SetActive(false);
        g2.SetActive(true);
        g3.SetActive(false);
        yield return new WaitForSeconds(1);
        g1.SetActive(false);
        g2.SetActive(false);
        g3.SetActive(true);
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
    }
}
