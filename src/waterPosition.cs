/*
 * Whenever the player enters this trigger, the object jumps 600 units further along z.
 */
using UnityEngine;
public class waterPosition : MonoBehaviour {
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 600);
        }
    }


}
