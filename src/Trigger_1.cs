/*
 * Opens or shuts the door's Animator the first time the player walks in, depending on Opn, and
 * lets RayObject open it through the static tri once the photo task is done. The collider turns
 * off on entry so it fires only once. When opening, the object is destroyed four seconds later.
 */
using UnityEngine;

public class Trigger_1 : MonoBehaviour {

    public static Trigger_1 tri; 
    public Animator door;
    public AudioClip doorOpen;
    public AudioClip doorShut;
    public bool Opn;


    void Start () {
        // If several objects carry this script, tri points to whichever one ran Start last.
        tri = this;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            gameObject.GetComponent<BoxCollider>().enabled = false;

            if (Opn == false)//door closed
            {
                door.SetBool("Open", true);
            
                gameObject.GetComponent<AudioSource>().PlayOneShot(doorOpen);
                Destroy(gameObject, 4f);
            }
            else
            {
                if (Opn == true)//opened door
                {
                    door.SetTrigger("Shut");
                    door.SetBool("Open", false);
                    
                    gameObject.GetComponent<AudioSource>().PlayOneShot(doorShut);                
                }
            }

        }
    }

    /// <summary>
    /// RayObject calls this 30 seconds after the photo is picked. It opens the door, completes task
    /// 1 and removes this trigger after four seconds.
    /// </summary>
    public void PhotoPicked()
    {
        door.SetBool("Open", true);
        gameObject.GetComponent<AudioSource>().PlayOneShot(doorOpen);
        TaskManager.TaskMan.task1done();
        Destroy(gameObject, 4f);
    }
}
