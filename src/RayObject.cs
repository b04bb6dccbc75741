/*
 * Casts a ray forward from this object, up to raylength units, so the player can act on what it
 * faces. Update watches for the evil photo and the mirror and confirms them after a five-second
 * look. PickButtonDown handles picks of the photo, TV, remote, telephones and paper pieces. The
 * single hit field is shared by every cast here, including those in coroutines, so each cast
 * overwrites it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RayObject : MonoBehaviour {

    public static RayObject instance;
    public int raylength = 4;
	RaycastHit hit;
    public GameObject childEvilShadow;
    public GameObject evilStanding;
    public GameObject TVglow;
    public GameObject remote;
    public GameObject dummyTrigger1;
    public GameObject[] pieces;
    public AudioClip PaperPick;
    /// <summary>
    /// Counts paper pieces picked; the fifth completes task 4. Each piece is destroyed when picked,
    /// so it counts only once.
    /// </summary>
    int count;

    public GameObject Telephone2;
    public GameObject door6;
    public GameObject Ddoor6;

    public GameObject door7;
    public GameObject Ddoor7;

    public GameObject Task5doneTrig;

    void Start () {
        instance = this;
    }
	
	// Update is called once per frame
	void Update () {

		Vector3 fwd = transform.TransformDirection (Vector3.forward);
       
		if(Physics.Raycast(transform.position, fwd, out hit, raylength))
		{
            // Each frame the ray stays on the photo starts another delayed check, and each check
            // looks again after five seconds.
            if (hit.collider.gameObject.tag == "EvilPhoto")
            {
                StartCoroutine(waitevil());
            }

            if (hit.collider.gameObject.tag == "mirror")
            {
                StartCoroutine(waitend());
            }

        }
	}

    public void PickButtonDown()
    {
        Vector3 fwd = transform.TransformDirection(Vector3.forward);

        if (Physics.Raycast(transform.position, fwd, out hit, raylength))
        {
            // The photo is destroyed and the shadow shown. Thirty seconds later, wait saves
            // progress 1, hides the shadow and opens the door through Trigger_1.
            if (hit.collider.gameObject.tag == "Photo")
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(PaperPick);
                Destroy(hit.collider.gameObject);
                childEvilShadow.SetActive(true);
                StartCoroutine(wait());        
            }


            if (hit.collider.gameObject.tag == "TV")
            {
                print("TV");
                TVglow.SetActive(true);
                remote.SetActive(true);
            }


            if (hit.collider.gameObject.tag == "remote")
            {
                dummyTrigger1.SetActive(true);
                // The remote is hidden by turning off its collider and renderer, so it can no
                // longer be hit or seen.
                hit.collider.gameObject.GetComponent<BoxCollider>().enabled = false;
                hit.collider.gameObject.GetComponent<MeshRenderer>().enabled = false;
                // Loads the texture from a Resources folder onto the TV glow, then stops the TV's
                // sound.
                Texture tex = Resources.Load<Texture>("EvilrockingChair");
                TVglow.GetComponent<MeshRenderer>().material.mainTexture = tex;
                TVglow.GetComponent<AudioSource>().Stop();
            }


            // The first phone swaps door7's two objects, stops its own ringing, starts the second
            // phone and turns off its collider so it responds only once.
            if (hit.collider.gameObject.name == "TelePhone1")
            {
                Ddoor7.SetActive(false);
                door7.SetActive(true);
                hit.collider.gameObject.GetComponent<BoxCollider>().enabled = false;
                hit.collider.gameObject.GetComponent<AudioSource>().Stop();
                Telephone2.GetComponent<AudioSource>().Play();
            }


            // The second phone swaps door7 back, swaps door6, activates Task5doneTrig and likewise
            // turns off its own collider.
            if (hit.collider.gameObject.name == "TelePhone2")
            {
                Ddoor7.SetActive(true);
                door7.SetActive(false);
                Ddoor6.SetActive(false);
                door6.SetActive(true);

                Task5doneTrig.SetActive(true);

                hit.collider.gameObject.GetComponent<BoxCollider>().enabled = false;
                hit.collider.gameObject.GetComponent<AudioSource>().Stop();
            }


            if (hit.collider.gameObject.tag == "PaperPiece")
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(PaperPick);

                // photo6 fills slot 4. Any PaperPiece counts toward the five, even if its name
                // matches none of these.
                if (hit.collider.gameObject.name == "photo1")
                {
                    pieces[0].SetActive(true);
                }
                if (hit.collider.gameObject.name == "photo2")
                {
                    pieces[1].SetActive(true);
                }
                if (hit.collider.gameObject.name == "photo3")
                {
                    pieces[2].SetActive(true);
                }
                if (hit.collider.gameObject.name == "photo4")
                {
                    pieces[3].SetActive(true);
                }
                if (hit.collider.gameObject.name == "photo6")
                {
                    pieces[4].SetActive(true);
                }

                count++;

                // On the fifth piece it saves progress 4, moves on to task 5 and reloads scene 1,
                // where TaskManager places the players at the task-5 start.
                if (count == 5)
                {
                    PlayerPrefs.SetInt("TaskCompleted", 4);
                    TaskManager.TaskMan.task4done();
                    PauseManager.PsManage.OnRestartButton();
                }

                Destroy(hit.collider.gameObject);
            }
        }
    }


    public void PickButtonUp()
    {
        

    }


    IEnumerator wait()
    {

        yield return new WaitForSeconds(30);

        PlayerPrefs.SetInt("TaskCompleted", 1);
        childEvilShadow.SetActive(false);
        Trigger_1.tri.PhotoPicked();

    }
    IEnumerator waitevil()
    { 
        yield return new WaitForSeconds(5);

        Vector3 fwd = transform.TransformDirection(Vector3.forward);

        // Casting again after the delay means the effect needs a held look; turning away within
        // five seconds cancels it.
        if (Physics.Raycast(transform.position, fwd, out hit, raylength))
        {
            if (hit.collider.gameObject.tag == "EvilPhoto")
            {
                evilStanding.SetActive(true);
                StartCoroutine(waitDie());
            }
        }
    }

    IEnumerator waitend()
    { 
        yield return new WaitForSeconds(5);

        Vector3 fwd = transform.TransformDirection(Vector3.forward);

        if (Physics.Raycast(transform.position, fwd, out hit, raylength))
        {
            if (hit.collider.gameObject.tag == "mirror")
            {
                // Turning off the mirror's collider stops later casts from hitting it and calling
                // GameEnd again.
                hit.collider.gameObject.GetComponent<BoxCollider>().enabled = false;
                TaskManager.TaskMan.GameEnd();
            }
        }
    }

    IEnumerator waitDie()
    {
        yield return new WaitForSeconds(5);
    }
}
