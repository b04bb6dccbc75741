/*
 * Keeps this object's AudioSource enabled only while a Player-tagged collider is inside its
 * trigger; it starts disabled.
 */
using UnityEngine;

public class Sound_Trigger : MonoBehaviour {

	void Start () {
        GetComponent<AudioSource>().enabled = false;
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().enabled = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().enabled = false;
        }

    }
}
