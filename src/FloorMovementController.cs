/*
 * Drives four floor channels through FloorController, setting each one with move and reading it
 * with getVoltage. The keys s, w, a and f, or the public On* methods, start one effect coroutine
 * at a time. Each of those methods stops whatever coroutine _runningProcess holds before starting
 * its own. StormRocking, Recoil and SpeedBoost end by chaining into ResetFloorSmooth and storing
 * its handle, so a later call stops the reset as well. ResetFloorSmooth clears the handle when it
 * finishes.
 */
using UnityEngine;
using System.Collections;

public class FloorMovementController : MonoBehaviour
{
    FloorController floorController;
    Coroutine _runningProcess;

    [SerializeField]
    private float _rockingDuration = 1000f;

    void Start()
    {
        floorController = gameObject.GetComponent<FloorController>();
        // The controller is enabled once here, before any effect can call move.
        floorController.enable();
    }

    void Update()
	{
        // GetKeyDown is true only on the frame a key goes down, so one press stops the running
        // effect and starts one, as the On* methods do.
        if (Input.GetKeyDown("s"))
        {
            OnFireCannon();
        }

        if (Input.GetKeyDown("w"))
        {
            OnSpeedBoost();
        }

        if (Input.GetKeyDown("a"))
        {
            OnStartStorm();
        }

        // GetKey repeats the stop on every frame the key is held.
        if (Input.GetKey("f"))
        {
            OnStopFloorMovement();
        }
    }

    IEnumerator HalfVoltageSmooth()
    {
        float endVoltage = 5f;
        float interpolator = 0f;

        while (interpolator < 1f)
        {
            // Each step blends from the current voltage, so the move toward 5 slows as it closes
            // in. It takes about 100 steps of 0.1 s each.
            floorController.move(0, Mathf.Lerp(floorController.getVoltage(0), endVoltage, interpolator));
            floorController.move(1, Mathf.Lerp(floorController.getVoltage(1), endVoltage, interpolator));
            floorController.move(2, Mathf.Lerp(floorController.getVoltage(2), endVoltage, interpolator));
            floorController.move(3, Mathf.Lerp(floorController.getVoltage(3), endVoltage, interpolator));
            interpolator += 0.01f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator StormRocking()
    {
        float startVoltage = 3f;
        float endVoltage = 7f;
        float startTime = Time.time;
        float timer = 0f;
        float interpolator = 0f;

        Debug.Log(startTime);

        // The duration is measured in seconds of game time, while each sweep takes 100 frames.
        while (timer < _rockingDuration)
        {
            floorController.move(0, Mathf.Lerp(startVoltage, endVoltage, interpolator));
            // Channels 1 and 3 run opposite to channels 0 and 2, so the floor rocks between 3 and
            // 7.
            floorController.move(1, Mathf.Lerp(endVoltage, startVoltage, interpolator));
            floorController.move(2, Mathf.Lerp(startVoltage, endVoltage, interpolator));
            floorController.move(3, Mathf.Lerp(endVoltage, startVoltage, interpolator));
            
            interpolator += 0.01f;
            timer = Time.time - startTime;

            Debug.Log(Time.time);

            // Swaps the ends at each full sweep so the rocking goes back and forth.
            if (interpolator >= 1f)
            {
                float temp = startVoltage;
                startVoltage = endVoltage;
                endVoltage = temp;
                interpolator = 0f;
            }

            yield return null;
            
        }

        _runningProcess = StartCoroutine(ResetFloorSmooth());
    }

    IEnumerator ResetFloorSmooth()
    {
        float interpolator = 0f;

        while (interpolator < 1f)
        {
            // Channels 0 and 1 settle near 8 and channels 2 and 3 near 5, in about 100 frames.
            floorController.move(0, Mathf.Lerp(floorController.getVoltage(0), 8f, interpolator));
            floorController.move(1, Mathf.Lerp(floorController.getVoltage(1), 8f, interpolator));
            floorController.move(2, Mathf.Lerp(floorController.getVoltage(2), 5f, interpolator));
            floorController.move(3, Mathf.Lerp(floorController.getVoltage(3), 5f, interpolator));
            interpolator += 0.01f;
            yield return null;
        }

        _runningProcess = null;
    }

    IEnumerator Recoil()
    {
        // A sudden tilt: channels 0 and 1 drop by 4 and channels 2 and 3 rise by 1, held for 0.1 s
        // before the reset.
        floorController.move(0, floorController.getVoltage(0) - 4f);
        floorController.move(1, floorController.getVoltage(1) - 4f);
        floorController.move(2, floorController.getVoltage(2) + 1f);
        floorController.move(3, floorController.getVoltage(3) + 1f);

        yield return new WaitForSeconds(0.1f);
        
        _runningProcess = StartCoroutine(ResetFloorSmooth());
    }

    IEnumerator SpeedBoost()
    {
        float interpolator = 0f;

        while (interpolator < 1f)
        {
            floorController.move(0, Mathf.Lerp(floorController.getVoltage(0), 4f, interpolator));
            floorController.move(1, Mathf.Lerp(floorController.getVoltage(1), 4f, interpolator));
            floorController.move(2, Mathf.Lerp(floorController.getVoltage(2), 10f, interpolator));
            floorController.move(3, Mathf.Lerp(floorController.getVoltage(3), 10f, interpolator));
            // The smaller step makes this blend take about 125 frames.
            interpolator += 0.008f;
            yield return null;
        }

        _runningProcess = StartCoroutine(ResetFloorSmooth());
    }

    public void OnStartStorm()
    {
        if (_runningProcess != null)
        {
            StopCoroutine(_runningProcess);
        }

        _runningProcess = StartCoroutine(StormRocking());
    }

    public void OnStopFloorMovement()
    {
        // Freezes the floor at its current voltages with no reset.
        if (_runningProcess != null)
        {
            StopCoroutine(_runningProcess);
        }
    }

    public void OnFireCannon()
    {
        if (_runningProcess != null)
        {
            StopCoroutine(_runningProcess);
        }

        _runningProcess = StartCoroutine(Recoil());
    }

    public void OnSpeedBoost()
    {
        if (_runningProcess != null)
        {
            StopCoroutine(_runningProcess);
        }

        _runningProcess = StartCoroutine(SpeedBoost());
    }

    public void OnResetFloor()
    {
        if (_runningProcess != null)
        {
            StopCoroutine(_runningProcess);
        }

        _runningProcess = StartCoroutine(ResetFloorSmooth());
    }
}
