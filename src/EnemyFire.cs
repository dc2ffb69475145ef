/*
 * Fires cannonballs at the boat on a fixed timetable. The two lists built in Start run in
 * parallel: timing[k] is the second the shot fires, and positions[k] gives the lanes hit, where 1
 * is left, 2 is centre and 3 is right. Update consumes the head of both lists once the timer
 * passes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyFire : MonoBehaviour
{
    public GameObject cannonBall;
    public GameObject targetObj;

    public List<float> timing;
    List<List<int>> positions;

    public float flyTime;

    public GameObject boat;
    Rigidbody rig;

    public float timer;

    // Use this for initialization
    void Start()
    {
        timer = 0;
        rig = boat.GetComponent<Rigidbody>();

        // Replaces any timing set in the inspector; its twelve entries pair one-to-one with the
        // twelve position entries below.
        timing = new List<float> { 5, 6, 11, 15, 19, 21, 30, 35, 40, 43, 46, 50 };

        positions = new List<List<int>>();
        positions.Add(new List<int>() { 1 });
        positions.Add(new List<int>() { 2 });
        positions.Add(new List<int>() { 3 });
        positions.Add(new List<int>() { 2 });
        positions.Add(new List<int>() { 3 });
        positions.Add(new List<int>() { 1 });
        positions.Add(new List<int>() { 1 , 2 });
        positions.Add(new List<int>() { 2 , 3 });
        positions.Add(new List<int>() { 1 , 3 });
        positions.Add(new List<int>() { 1 , 2 });
        positions.Add(new List<int>() { 2, 3 });
        positions.Add(new List<int>() { 1, 3 });
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Only one schedule entry is handled per frame.
        if (timing.Count > 0 && timing[0] < timer)
        {
            Vector3 target;

            foreach (int i in positions[0])
            {
                target = boat.transform.position;

                // Aims where the boat will be after flyTime at its current speed.
                target.z += boat.GetComponent<powerUp>().currentSpeed * flyTime;

                // 왼쪽이면
                if (i == 1)
                {
                    // Side lanes sit two cannonball widths from x = 0; lane 2 keeps the boat's own
                    // x.
                    target.x = -cannonBall.transform.lossyScale.x * 2;
                }
                // 오른쪽이면
                else if (i == 3)
                {
                    target.x = cannonBall.transform.lossyScale.x * 2;
                }

                GameObject targetMarker = Instantiate(targetObj);
                targetMarker.transform.position = new Vector3(target.x, target.y - 2.5f, target.z);


                GameObject cannon = Instantiate(cannonBall);
                cannon.transform.position = new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z);

                Vector3 velocity = target - gameObject.transform.position;

                // Horizontal speed covers the distance in flyTime. The upward speed g·flyTime/2
                // brings the ball back to launch height after flyTime. For g = 9.81 and flyTime =
                // 2, vy = 9.81.
                cannon.GetComponent<Rigidbody>().velocity = new Vector3(velocity.x / flyTime, -Physics.gravity.y * (flyTime / 2), velocity.z / flyTime);

                cannon.GetComponent<enemyCannonManager>().target = targetMarker;
            }


            timing.RemoveAt(0);
            positions.RemoveAt(0);
        }
    }
}
