/*
 * Carries the player object forward along z at a speed smoothed toward targetSpeed. In physics
 * steps it steps x toward a target built up from controller strokes and the horizontal axis. Once
 * the GameState meters fill, it spends them and runs the speed-boost and cannon coroutines. The
 * speedRunning and cannonRunning flags block a new run until the current one ends. spawnStorm also
 * writes enableRowing and targetSpeed on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class powerUp : FloatingObject
{

    Coroutine _floatingCoroutine;
    [SerializeField]
    float minSpeed;
    [SerializeField]
    float maxSpeed;
    public float currentSpeed;
    [SerializeField]
    float boostTime;
    public float targetSpeed;
    float smoothTime;
    bool speedRunning;
    [SerializeField]
    AudioSource boostAudi;
    [SerializeField]
    CameraMotionBlur[] blurEffect;
    [SerializeField]
    GameObject boostEffect;


    //Cannon
    bool cannonRunning;

    [SerializeField]
    GameObject cannonBall;

    Vector3 spawnPos;

    [SerializeField]
    AudioSource cannonAudi;

    //trigger boost script
    [SerializeField]
    FireCannonEvent _triggerCannon;

    [SerializeField]
    SpeedBoostEvent _triggerSpeedBoost;

    public bool enableRowing;

    public float stepSize;
    public float target;
    public float diff;
    public float rowingCutoff = 5.0f;
    public float rowStrength = 5.0f;


    // Use this for initialization
    void Start () {
        _floatingCoroutine = StartCoroutine(BobFloatingObject(1f));

        currentSpeed = minSpeed;
        targetSpeed = currentSpeed;

        target = 0.0f;
    }
	
	// Update is called once per frame
	void Update () {

        // At 9 or more, a boost spends the meter, fires the event with true and starts the boost
        // coroutine, but only when no boost is running.
        if (GameState.currentBoost >= 9)
            {
                if (!speedRunning)
                {

                    GameState.UseBoost();
                    _triggerSpeedBoost.Invoke(true);
                    StartCoroutine(speedBoost());
                }
                else
                {
                    StopCoroutine(speedBoost());
                }

            }

        // This is reset to zero every frame, so each SmoothDamp call starts with no carried
        // velocity.
        float SmoothVelocity = 0.0f;
        // smoothTime stays 0 until the first boost sets it to 0.125. Afterwards it is 0.5.
        currentSpeed = Mathf.SmoothDamp(currentSpeed, targetSpeed, ref SmoothVelocity, smoothTime);
        float translation = currentSpeed * Time.deltaTime;
        // Move translation along the object's z-axis
        var targetPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1.0f);
        // The target lies one unit ahead, so movement per frame is capped at 1 unit. With speed 13
        // and a 0.02 s frame, the object moves 0.26 units.
        transform.position = Vector3.MoveTowards(transform.position, targetPos, translation);


        //Cannon
        spawnPos = new Vector3(transform.position.x, transform.position.y + 2.0f, transform.position.z + 2.5f);
        // At 7 or more, the cannon spends the meter and fires, unless a shot's clip is still
        // playing.
        if (GameState.cannonMeter >= 7 && !cannonRunning)
        {

            GameState.UseCannon();
            _triggerCannon.Invoke(true);
            StartCoroutine(fireCannon());
        }

    }

    /// <summary>
    /// Both events carry a bool; this script invokes them with true.
    /// </summary>
    [System.Serializable]
    public class FireCannonEvent : UnityEvent<bool>
    {

    }

    [System.Serializable]
    public class SpeedBoostEvent : UnityEvent<bool>
    {

    }

    void FixedUpdate()
    {
        // Rowing input is read while a controller is connected or any key is held.
        if (PSMoveInput.IsConnected || Input.anyKey)
        {
            if (enableRowing == true)
            {
                foreach (MoveController move in PSMoveInput.MoveControllers)
                {
                    if (move.Connected == true)
                    {
                        if (move.Data.Position.y < rowingCutoff)
                        {
                            if (move.Data.Velocity.z < -1.0f)
                            {
                                // target accumulates on every physics step during a stroke faster
                                // than -1 below the cutoff. With velocity.z -2, rowStrength 5 and
                                // x positive, target drops by 10.
                                target += move.Data.Velocity.z * rowStrength * Mathf.Sign(move.Data.Position.x);
                            }
                        }
                    }
                }
                // The horizontal axis adds up to plus or minus rowStrength to target on each step.
                target += rowStrength * Input.GetAxis("Horizontal");

            }

        }

        diff = -gameObject.transform.position.x + target;
        float step = stepSize * Mathf.Sign(diff);
        // When the remaining gap is smaller than one step, the object stays put rather than
        // overshoot. With stepSize 0.5, a gap of 0.3 gives no move and a gap of 2 gives a step of
        // 0.5.
        if (Mathf.Abs(diff) < Mathf.Abs(step))
        {
            step = 0.0f;
        }
        gameObject.transform.position += new Vector3(step, 0.0f, 0.0f);
    }

    /// <summary>
    /// The boost raises targetSpeed to maxSpeed with quick smoothing and shows the blur and effect
    /// for boostTime seconds. It then restores minSpeed with slower smoothing and clears
    /// speedRunning.
    /// </summary>
    IEnumerator speedBoost()
    {
        boostAudi.Play();
        speedRunning = true;
        smoothTime = 0.125f;
        targetSpeed = maxSpeed;

        for (int i = 0; i < blurEffect.Length; i++)
        {
            blurEffect[i].enabled = true;
        }

        boostEffect.SetActive(true);
        yield return new WaitForSeconds(boostTime);
        smoothTime = 0.5f;
        for (int i = 0; i < blurEffect.Length; i++)
        {
            blurEffect[i].enabled = false;
        }
        boostEffect.SetActive(false);
        targetSpeed = minSpeed;
        speedRunning = false;

    }

    /// <summary>
    /// spawnPos is computed in Update, 2 units above and 2.5 ahead. cannonRunning stays set for the
    /// clip's length, allowing one shot per clip.
    /// </summary>
    IEnumerator fireCannon()
    {
        cannonRunning = true;
        Instantiate(cannonBall, spawnPos, Quaternion.identity);
        cannonAudi.Play();
        Debug.Log("fireCannon");
        yield return new WaitForSeconds(cannonAudi.clip.length);
        cannonRunning = false;
    }


}
