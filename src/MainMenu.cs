/*
 * Runs the start menu: it swaps between the main, options, VR, help, exit and loading panels and
 * plays a click on most buttons. The play mode picked on the slider is kept in the static Mode,
 * which the game scene reads to choose normal or VR play. Continue is offered only when the saved
 * "TaskCompleted" key exists. New Game deletes that key before loading scene 1, so the game starts
 * from its first task.
 */
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
    public Slider vrSwitch;
    public GameObject PurchaseRestoreButton;
    public GameObject ContinueButton;
    public GameObject MenuPanel;
    public GameObject OptionPanel;
    public GameObject VRpanel;
    public GameObject exitPanel;
    public GameObject loading;
    public GameObject helpPanel;

    public AudioClip button;

    private int LevelNum;
    /// <summary>
    /// Static so it survives scene loads. The game scene's mode switch, pause and task scripts read
    /// it and act only on exactly 0 (normal) or 1 (VR).
    /// </summary>
    public static float Mode = 0;



    // Use this for initialization
    void Start () {
        ContinueButton.SetActive(false);
        MenuPanel.SetActive(true);
        OptionPanel.SetActive(false);
        VRpanel.SetActive(false);
        loading.SetActive(false);
        helpPanel.SetActive(false);

        // Any completed task saves this key, and New Game or the game's end deletes it, so whether
        // it exists decides if Continue shows.
        if (PlayerPrefs.HasKey("TaskCompleted"))
        {
            ContinueButton.SetActive(true);
        }
        PurchaseRestoreButton.SetActive(false);
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MenuPanel.SetActive(false);
            exitPanel.SetActive(true);
        }
    }

    // To change the mode (normal==0 or vr==1), slider moves on change
    public void OnValuechange()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(button);
        // The slider value is copied as is. Later code compares Mode with exactly 0 and 1, so any
        // other value selects neither mode.
        Mode = vrSwitch.value;
    }

    // handles the buttons in the main menu and option panel
    public void OnContinueButton()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(button);
        MenuPanel.SetActive(false);
        loading.SetActive(true);
        // This loads the same scene as New Game; the save key it keeps is what makes the game
        // scene resume at the saved task.
        SceneManager.LoadScene(1);
    }
    public void OnNewGameButton()
    {
        PlayerPrefs.DeleteKey("TaskCompleted");
        gameObject.GetComponent<AudioSource>().PlayOneShot(button);
        MenuPanel.SetActive(false);
        loading.SetActive(true);
        SceneManager.LoadScene(1);
    }
    public void OnOptionButton()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(button);
        MenuPanel.SetActive(false);
        OptionPanel.SetActive(true);
        VRpanel.SetActive(false);
    }
    public void OnBackButton()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(button);
        MenuPanel.SetActive(true);
        OptionPanel.SetActive(false);
        VRpanel.SetActive(false);
        helpPanel.SetActive(false);
    }
    public void OnVRButton()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(button);
        MenuPanel.SetActive(false);
        OptionPanel.SetActive(false);
        VRpanel.SetActive(true);
    }
    public void OnQuitButton()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(button);
        MenuPanel.SetActive(false);
        exitPanel.SetActive(true);
    }
    


    public void OnExitYesButton()
    {
        Application.Quit();
    }
    public void OnExitNoButton()
    {
        MenuPanel.SetActive(true);
        exitPanel.SetActive(false);
    }
    public void OnHelpButton()
    {
        helpPanel.SetActive(true);
    }
}
