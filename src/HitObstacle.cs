using System;
using UnityEngine;
using UnityEngine.Events;

public class HitObstacle : MonoBehaviour
{
    public float power;

    [Serializable]
    public class ObstacleCollisionEvent : UnityEvent<bool>
    {
        // My custom Unity Event class
    }

    public ObstacleCollisionEvent _obstacleCollisionEvent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// On contact with a Player-tagged object, raises the event and pushes the player directly away
    /// by power units.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            _obstacleCollisionEvent.Invoke(true);

            Vector3 dir = -this.gameObject.transform.position + coll.gameObject.transform.position;
            // The push is horizontal only. If the centres share x and z, the direction is zero and
            // there is no push.
            dir.y = 0;
            coll.gameObject.transform.position += dir.normalized * power;
        }

    }

}
