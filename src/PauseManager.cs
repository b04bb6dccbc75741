/*
 * Runs the in-game pause, settings, restart, home and death flow. Other scripts reach it through
 * the static PsManage, which Awake sets so it is ready before their Start or trigger code runs.
 * Restart reloads scene 1 and keeps the saved task key, so both death and a completed task resume
 * at the saved task. Going home forces normal mode and loads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PauseManager : MonoBehaviour {

    public static PauseManager PsManage;

    public GameObject PausePanel;
    public GameObject Buttons_Panel;//Mobile controls used to display the in normal mode
    public GameObject PlayerControls;//GameObject to store player controls used to display the in normal mode
    public GameObject OptionsMenu;

    public GameObject deadImage_VR; 
    public GameObject deadImage_Normal;
    public Image fadeImage_VR;
    public Image fadeImage_Normal;
    /// <summary>
    /// Holds the pause state so the Pause button toggles between OnPauseButton and OnPlayButton.
    /// </summary>
    private bool paused;

    public AudioClip JumpScare;


    void Awake()
    {
        PsManage = this;
    }

    void Start () {
        deadImage_VR.SetActive(false);
        deadImage_Normal.SetActive(false);
        PausePanel.SetActive(false);
        PlayerControls.SetActive(true);//activated once the puase menu is closed
        OptionsMenu.SetActive(false);
    }
	
	void Update () {
        // Escape leaves straight for the menu: the mode is reset to normal and the XR device
        // reapplied before scene 0 loads.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainMenu.Mode = 0;//Normal Mode
            switch_mode();
            SceneManager.LoadScene(0);
        }
        if (Input.GetButtonDown("Pause"))
        {
            if (!paused)
            {
                OnPauseButton();
            }
            else
            {
                if (paused)
                {
                    OnPlayButton();
                }
            }
        }
    }

    public void OnPauseButton()
    {
        paused = true;
        PausePanel.SetActive(true);
        PlayerControls.SetActive(false);
        Buttons_Panel.SetActive(false);
    }

    public void OnPlayButton()
    {
        paused = false;
        PausePanel.SetActive(false);
        PlayerControls.SetActive(true);
        Buttons_Panel.SetActive(true);
    }

    public void OnRestartButton()
    {
        SceneManager.LoadScene(1);
        switch_mode();
    }

    /// <summary>
    /// Reapplies the XR device for the current MainMenu.Mode; Escape and restart both use it.
    /// </summary>
    void switch_mode()
    {
        if (MainMenu.Mode == 0)
        {
            StartCoroutine(LoadDevice("None"));
        }
        else
        {
            if (MainMenu.Mode == 1)
            {
                StartCoroutine(LoadDevice("cardboard"));
            }
        }
    }

    IEnumerator LoadDevice(string newDevice)
    {
        XRSettings.LoadDeviceByName(newDevice);
        // Waits one frame because a device loaded by name only becomes active on the next frame.
        yield return null;
        XRSettings.enabled = true;
    }

    public void OnHomeButton()
    {
        // Returning to menu scene 0 forces normal mode and drops the XR device.
        MainMenu.Mode = 0;//Normal Mode
        XRSettings.LoadDeviceByName("None");
        SceneManager.LoadScene(0);
    }
    public void OnSettingsButton()
    {
        PlayerControls.SetActive(false);
        OptionsMenu.SetActive(true);
    }
    public void OnSettingsCloseButton()
    {
        OptionsMenu.SetActive(false);
        PlayerControls.SetActive(true);
    }

    /// <summary>
    /// Plays the jump scare, shows and fades the dead images for both views, and restarts three
    /// seconds later.
    /// </summary>
    public void PlayerDead()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(JumpScare);
        deadImage_VR.SetActive(true);
        deadImage_Normal.SetActive(true);
        fadeImage_VR.GetComponent<Animator>().SetTrigger("Fade");
        fadeImage_Normal.GetComponent<Animator>().SetTrigger("Fade");
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(3f);
        OnRestartButton();
    }

}
