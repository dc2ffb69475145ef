/*
 * Shows or hides this object to match the microphone flag and logs the state.
 */
using UnityEngine;

public class MicrophoneActive : MonoBehaviour {

    public void OnMicrophoneToggle(bool isActive)
    {

        this.gameObject.SetActive(isActive);
        Debug.LogFormat("Microphone is active:{0}", isActive);
    }
}
