/*
 * Moves the enemy ship along a path of node positions, follows the player during the third song,
 * and sinks it when told to. Update picks one of three modes from isSinking and isThirdSong;
 * slowBoat can be started by other code to stop the ship for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyBoat : FloatingObject
{

    [SerializeField]
    private float speed;
    [SerializeField]
    private float turnSpeed;
    [SerializeField]
    private GameObject nodeParent;
    int newInt;

    [SerializeField]
    private Vector3[] eNodePos;
    private int currentNode = 0;
    private Vector3 targetPos;

    Coroutine _floatingCoroutine;

    public bool isSinking = false;

    public bool isThirdSong = false;
    [SerializeField]
    Animator shipAnim;
    GameObject playerBoat;
    [SerializeField]
    float distanceThresh;

    void Start()
    {
        // Node positions are copied from nodeParent's children once, so moving those children
        // later does not change the path.
        eNodePos = new Vector3[nodeParent.transform.childCount];

        for (int i = 0; i < nodeParent.transform.childCount; i++)
        {
            eNodePos[i] = nodeParent.transform.GetChild(i).position;

        }

        playerBoat = GameObject.FindGameObjectWithTag("Player");


    }



    // Update is called once per frame
    void Update()
    {
        if (!isSinking) {

            if (!isThirdSong)
            {
                for (int i = 0; i < eNodePos.Length - 1; i++)
                {
                    Debug.DrawLine(eNodePos[i], eNodePos[i + 1], Color.red);
                }

                // The target keeps the ship's own y, so path following only moves it across the
                // water plane.
                targetPos = new Vector3(eNodePos[currentNode].x, transform.position.y, eNodePos[currentNode].z);

                float step = speed * Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position, targetPos, step);

                float singleStep = turnSpeed * Time.deltaTime;

                Vector3 newDir = targetPos - transform.position;
                Vector3 finalRot = Vector3.RotateTowards(transform.forward, newDir, singleStep, 0.0f);
                Debug.DrawRay(transform.position, finalRot, Color.red);
                transform.rotation = Quaternion.LookRotation(finalRot);

                // MoveTowards lands exactly on the target once it is within one step, so the exact
                // equality is reached and the ship moves on; at the last node it stays.
                if (transform.position == targetPos && currentNode < eNodePos.Length - 1) {
                    moveEnemy();
                }
            }
            else if (isThirdSong)
            {

                shipAnim.SetTrigger("turn");

                targetPos = new Vector3(eNodePos[currentNode].x, transform.position.y, eNodePos[currentNode].z);

                float step = speed * Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position, targetPos, step);

                // In the third song the ship moves at 15 only while its z is within distanceThresh
                // of the player's, and stops otherwise.
                if (Mathf.Abs(transform.position.z - playerBoat.transform.position.z) <= distanceThresh)
                {
                    speed = 15f;
                }
                else if (Mathf.Abs(transform.position.z - playerBoat.transform.position.z) > distanceThresh)
                {
                    speed = 0f;
                }


            }


        }

        else if (isSinking) {
            targetPos = new Vector3(transform.position.x, -87, transform.position.z);

            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, targetPos, step);
        }


    }

    public void moveEnemy() {


        currentNode++;


    }

    public IEnumerator slowBoat () {

        // The speed is saved and restored after three seconds, so any change to speed made during
        // the wait is overwritten.
        float currentSpeed = speed;
        speed = 0;
        yield return new WaitForSeconds(3);

        speed = currentSpeed;
    }



}
