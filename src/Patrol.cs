/*
 * Moves this object through patrolPoints in index order, starting at a random point, and turns it
 * smoothly toward its current target.
 */
using UnityEngine;

public class Patrol : MonoBehaviour {

    public Transform[] patrolPoints;        //A list of targets
    public float moveSpeed;
    public float damping;
    private int currentPoint;

    void Start () {

        // Random.Range with int arguments excludes the upper bound, so the start index is 0 to 4
        // and the array needs at least five points.
        int random = Random.Range(0,5);
        transform.position = patrolPoints[random].position;
        currentPoint = random;
    }

	
	// Update is called once per frame
	void Update () {

        if(transform.position == patrolPoints[currentPoint].position)
        {
            currentPoint++;
        }
        // After the last point, Start is run again, which teleports the object to a new random
        // point instead of walking it back to index 0.
        if(currentPoint >= patrolPoints.Length)
        {
            Start();
        }

        transform.position = Vector3.MoveTowards(transform.position, patrolPoints[currentPoint].position, moveSpeed * Time.deltaTime);


        Quaternion targetRotation = Quaternion.LookRotation(patrolPoints[currentPoint].position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * damping);

    }
}
