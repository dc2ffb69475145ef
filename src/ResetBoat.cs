using UnityEngine;

public class ResetBoat : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Turns whatever enters this trigger to face the same way as this object.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        col.gameObject.transform.forward = gameObject.transform.forward;
       
    }

    // Update is called once per frame
    void Update()
    {

    }
}
