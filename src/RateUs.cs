/*
 * Shows the gameInstall panel 12 seconds after start and again 12 seconds after each close,
 * because CloseButton runs Start again. The other buttons open app store pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RateUs : MonoBehaviour {

    public GameObject gameInstall;
	
	void Start () {
        gameInstall.SetActive(false);
        StartCoroutine(wait());
	}
    IEnumerator wait()
    {
        yield return new WaitForSeconds(12f);
        gameInstall.SetActive(true);
    }
    public void CloseButton()
    {
        gameInstall.SetActive(false);
        // Running Start again restarts the timer, so closing only hides the panel for another 12
        // seconds.
        Start();
    }
    public void InstallHorrorHouse()
    {
        Application.OpenURL("market://details?id=com.TorroRio.HorrorHouse");
    }
    public void InstallHorrorSurvival()
    {
        Application.OpenURL("market://details?id=com.TorroRio.HorrorSurvival&hl=en");
    }
    public void OnRateUsButtonDown()
    {
        Application.OpenURL("market://details?id=com.TorroRio.HorrorHouse2");
    }
    public void OnMoreApps()
    {
        Application.OpenURL("market://details?id=com.TorroRio.TorroRio");
    }
}
