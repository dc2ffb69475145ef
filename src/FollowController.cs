/*
 * Makes this object follow the position of the first PS Move controller each physics step.
 */
using UnityEngine;

public class FollowController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (PSMoveInput.IsConnected)
        {
            // A connected service with no active first controller only logs a message and moves
            // nothing.
            if (!PSMoveInput.MoveControllers[0].Connected)
            {
                Debug.Log("No controller");
                return;
            }

            gameObject.transform.localPosition = PSMoveInput.MoveControllers[0].Data.Position;

            if (PSMoveInput.MoveControllers[0].Data.GetButtonsDown(MoveButton.Circle))
            {
                Debug.Log("Triggered");
            }


        }
    }
}
