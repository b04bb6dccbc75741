/*
 * When a Player-tagged collider enters, it saves progress 5 and switches TaskManager to task 6.
 */
using UnityEngine;

public class Task5Done : MonoBehaviour {

	void Start () {
		
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerPrefs.SetInt("TaskCompleted", 5);
            TaskManager.TaskMan.task5done();       
        }
    }
}
