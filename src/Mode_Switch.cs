/*
 * At scene start it turns on either the normal player with its mobile UI and dashboard or the VR
 * player, as MainMenu.Mode says, and loads the matching XR device. A device loaded by name only
 * becomes active on the next frame, so a coroutine waits one frame before enabling XR.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;

public class Mode_Switch : MonoBehaviour {

    public GameObject normalEvent;
    public GameObject PlayerDashBoard;

    public GameObject normal_Player;
    public GameObject mobileUI;
    public GameObject VR_Player;
    

    void Start () {
        ToggleVR();
    }



    // Choice of mode (normal==0 or vr==1)
    void ToggleVR()
    {
        if (MainMenu.Mode == 0)
        {
            normal_Player.SetActive(true);
            VR_Player.SetActive(false);

            mobileUI.SetActive(true);
            PlayerDashBoard.SetActive(true);

            StartCoroutine(LoadDevice("None"));
        }
        else
        {
            // If Mode is neither 0 nor 1, nothing is toggled and no device is loaded.
            if (MainMenu.Mode == 1)
            {
                normal_Player.SetActive(false);
                VR_Player.SetActive(true);

                mobileUI.SetActive(false);
                PlayerDashBoard.SetActive(false);

                StartCoroutine(LoadDevice("cardboard"));
            }
        }
    }

    IEnumerator LoadDevice(string newDevice)
    {
        XRSettings.LoadDeviceByName(newDevice);
        yield return null;
        XRSettings.enabled = true;
    }

}
