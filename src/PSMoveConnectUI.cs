/*
 * Connects to the PS Move service using the IP and port typed into two UI texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSMoveConnectUI : MonoBehaviour
{
    public Text IP;
    public Text port;


    // Use this for initialization
    void Start()
    {

        // int.Parse throws if the port text is not a whole number.
        PSMoveInput.Connect(IP.text, int.Parse(port.text));
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {

    }

    public void Connect() {
        // A connection already open is not opened again.
        if (!PSMoveInput.IsConnected)
        {
            PSMoveInput.Connect(IP.text, int.Parse(port.text));
            print("Connected");
        }
    }
}
