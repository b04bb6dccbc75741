/*
 * Kills the player if they stay in this trigger for eight seconds. Leaving first saves progress 2,
 * completes task 2 and destroys the trigger, which also stops the pending timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrigStay : MonoBehaviour {

    /// <summary>
    /// Set on entry and cleared on exit; read when the eight-second wait ends.
    /// </summary>
    bool stay;
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            stay = true;           
            StartCoroutine(wait());        
        }

    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(8);

        if (stay == true)
        {
            PauseManager.PsManage.PlayerDead();
        }

    }


    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            stay = false;
            PlayerPrefs.SetInt("TaskCompleted", 2);
            TaskManager.TaskMan.task2done();
            Destroy(gameObject);
        }
    }

}
