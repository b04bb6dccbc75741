/*
 * Holds the six task objects and shows one at a time. The scene starts at the task after the one
 * saved under "TaskCompleted", with the players moved to that task's start point. Other scripts
 * save a value, then call the matching taskNdone through the static TaskMan, which Awake sets.
 * GameEnd clears the save and, after five seconds, shows the end screen in normal mode or returns
 * to the menu in VR mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskManager : MonoBehaviour {

    public static TaskManager TaskMan;
    public Transform Player1;
    public Transform Player2;
    public GameObject Task1;
    public GameObject Task2;
    public GameObject Task3;
    public GameObject Task4;
    public GameObject Task5;
    public GameObject Task6;
    public GameObject crack;
    public GameObject VRend;
    public GameObject theEnd;

    void Awake()
    {
        TaskMan = this;
    }
    // Use this for initialization
    void Start () {
        // GetInt returns 0 when the key is missing, so a new game keeps Task1. Saved values 1 to 5
        // show Task2 to Task6, and any other value also leaves Task1 with the players where the
        // scene placed them.
        Task1.SetActive(true);
        Task2.SetActive(false);
        Task3.SetActive(false);
        Task4.SetActive(false);
        Task5.SetActive(false);
        Task6.SetActive(false);

        // temporary save system
        if (PlayerPrefs.GetInt("TaskCompleted") == 1)
        {
            Task1.SetActive(false);
            Task2.SetActive(true);
            // Both player transforms go to the same point; for example, progress 1 places both at
            // (11.699, 2.2, -6).
            Player1.position = new Vector3(11.699f, 2.2f, -6);
            Player2.position = new Vector3(11.699f, 2.2f, -6);
        }
        if (PlayerPrefs.GetInt("TaskCompleted") == 2)
        { 
            Task1.SetActive(false);
            Task2.SetActive(false);
            Task3.SetActive(true);
            Player1.position = new Vector3(16, 2.2f, -2);
            Player2.position = new Vector3(16, 2.2f, -2);
        }
        if (PlayerPrefs.GetInt("TaskCompleted") == 3)
        {
            Task1.SetActive(false);
            Task2.SetActive(false);
            Task3.SetActive(false);
            Task4.SetActive(true);
            Player1.position = new Vector3(18, -4, -10);
            Player2.position = new Vector3(18, -4, -10);
        }
        if (PlayerPrefs.GetInt("TaskCompleted") == 4)
        {
            Task1.SetActive(false);
            Task2.SetActive(false);
            Task3.SetActive(false);
            Task4.SetActive(false);
            Task5.SetActive(true);
            Player1.position = new Vector3(8, 2.2f, -2);
            Player2.position = new Vector3(8, 2.2f, -2);
        }
        if (PlayerPrefs.GetInt("TaskCompleted") == 5)
        {
            Task1.SetActive(false);
            Task2.SetActive(false);
            Task3.SetActive(false);
            Task4.SetActive(false);
            Task5.SetActive(false);
            Task6.SetActive(true);
            Player1.position = new Vector3(5, -4, -16);
            Player2.position = new Vector3(5, -4, -16);
        }

    }

    // Update is called once per frame
    void Update () {
		
	}
    /// <summary>
    /// Each taskNdone hides all earlier tasks and shows the next one. It saves nothing; the callers
    /// shown set the key before calling.
    /// </summary>
    public void task1done()
    {
        Task1.SetActive(false);
        Task2.SetActive(true);
    }

    public void task2done()
    {
        Task1.SetActive(false);
        Task2.SetActive(false);
        Task3.SetActive(true);
    }

    public void task3done()
    {
        Task1.SetActive(false);
        Task2.SetActive(false);
        Task3.SetActive(false);
        Task4.SetActive(true);
    }

    public void task4done()
    {
        Task1.SetActive(false);
        Task2.SetActive(false);
        Task3.SetActive(false);
        Task4.SetActive(false);
        Task5.SetActive(true);
    }

    public void task5done()
    {
        Task1.SetActive(false);
        Task2.SetActive(false);
        Task3.SetActive(false);
        Task4.SetActive(false);
        Task5.SetActive(false);
        Task6.SetActive(true);
    }

    public void GameEnd()
    {
        crack.SetActive(true);
        VRend.SetActive(true);
        // Deleting the key hides Continue on the next menu visit and makes the next game start at
        // Task1.
        PlayerPrefs.DeleteKey("TaskCompleted");
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(5);

        if (MainMenu.Mode == 0)//Normal Mode
        {
            theEnd.SetActive(true);
        }
        else
        {
            // VR mode leaves through OnHomeButton, which resets the mode to normal and loads the
            // menu.
            if (MainMenu.Mode == 1)//VR Mode
            {
                PauseManager.PsManage.OnHomeButton();
            }
        }       
    }

}
