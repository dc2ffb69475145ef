/*
 * Drives a floating boat forward along z at a speed eased toward an entry of mSpeeds, and starts
 * the inherited BobFloatingObject coroutine on Start. The chosen entry is speedLevel, which
 * dictation results step up or down and the space key overrides. FixedUpdate pushes the boat
 * sideways from motion-controller strokes. forward then overwrites the z velocity and zeroes y, so
 * only the x velocity from those forces carries over.
 */
using UnityEngine;

public class moveBoat : FloatingObject {
    private float speed;
    private int speedLevel;
    [SerializeField]
    private float[] mSpeeds;
    [SerializeField]
    private float speedLerp;

    public float topSpeed;
    public float turnSpeed;
    public Vector3 newPos;
    public Vector3 targetPos;
    public float rowStrength;
    public float rowingCutoff;
    public bool enableRowing;

    Coroutine _floatingCoroutine;


    // Use this for initialization
    void Start () {
        _floatingCoroutine = StartCoroutine(BobFloatingObject(1f));
    }

    // Update is called once per frame
    void Update()
    {
        topSpeed = mSpeeds[speedLevel];
        // speedLerp is both the threshold and the lerp fraction. With speed 0, a target of 10 and
        // speedLerp 0.1, speed goes to 1, then 1.9, and so on. Easing stops once it is within 0.1
        // of the target.
        if(Mathf.Abs(speed - mSpeeds[speedLevel]) >= speedLerp)
        {
            speed = Mathf.Lerp(speed, mSpeeds[speedLevel], speedLerp);
        }

        targetPos = new Vector3(newPos.x, 0.0f, newPos.z);
        

        forward();

        if (Input.GetKeyDown("space"))
        {
            // Holding space jumps to the top level. Letting go drops it to level 0, whatever
            // dictation had set.
            speedLevel = mSpeeds.Length - 1;
        }

        if (Input.GetKey("space"))
        {
            forward();
        }

        if (Input.GetKeyUp("space"))
        {
            speedLevel = 0;
        }

        
        forward();
    }

    public void OnDictationComplete(bool lineMatched)
    {
        if(lineMatched)
        {
            // A matched line raises the level by one, up to the last index of mSpeeds.
            if (speedLevel < mSpeeds.Length-1)
            {
                speedLevel++;
            }
        }
        else
        {
            // A missed line lowers the level by one, down to 0.
            if (speedLevel > 0)
                speedLevel--;
        }
    }

    void FixedUpdate()
    {

        if (PSMoveInput.IsConnected && enableRowing == true)
        { 
            foreach (MoveController move in PSMoveInput.MoveControllers)
            {
                if (move.Connected == true)
                {
                    // A stroke counts only while the controller is below rowingCutoff and moving
                    // toward negative z.
                    if (move.Data.Position.y < rowingCutoff)
                    {
                        if (move.Data.Velocity.z < 0)
                        {
                                // The force is along x only. With velocity.z -2, rowStrength 5 and
                                // the controller at positive x, the force is -10, pushing toward
                                // negative x. A controller at negative x pushes the other way.
                                gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(move.Data.Velocity.z * rowStrength * Mathf.Sign(move.Data.Position.x), 0, 0));
                        }
                    }
                }
            }
            
        }
    }

    public void forward()
    {
        // Keeps the sideways velocity that rowing forces in FixedUpdate build up and sets y to zero.
        Rigidbody body = gameObject.GetComponent<Rigidbody>();
        body.velocity = new Vector3(body.velocity.x, 0, speed);
    }
}
