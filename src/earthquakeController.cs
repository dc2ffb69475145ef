/*
 * Drives four floor channels of a FloorController through coroutines that ease their voltages
 * toward set values. Start enables the floor, zeroes it and runs HalfVoltageSmooth to bring every
 * channel to 5. StormRocking swings channels 0 and 1 against channels 2 and 3 between 3 and 7 for
 * _rockingDuration, then chains into ResetFloorSmooth, which settles them at 4 and 5; Recoil drops
 * each channel by 1 at once. _runningProcess holds the latest coroutine started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class earthquakeController : MonoBehaviour
{

    FloorController floorController;
    Coroutine _runningProcess;

    [SerializeField]
    float _rockingDuration;

    void Start()
    {
        floorController = this.gameObject.GetComponent<FloorController>();
        floorController.enable();
        floorController.zeroVoltage();

        _runningProcess = StartCoroutine(HalfVoltageSmooth());

    }

    void Update()
    {
    }

    IEnumerator HalfVoltageSmooth()
    {

        float endVoltage = 5f;

        float interpolator = 0;
        float startTime = Time.time;

        while (interpolator < 1.0f)
        {
            // Each step lerps from the channel's current voltage, not from a fixed start, so the
            // channel closes a further fraction of the remaining gap each time.
            floorController.move(0, Mathf.Lerp(floorController.getVoltage(0), endVoltage, interpolator));
            floorController.move(1, Mathf.Lerp(floorController.getVoltage(1), endVoltage, interpolator));

            floorController.move(2, Mathf.Lerp(floorController.getVoltage(2), endVoltage, interpolator));
            floorController.move(3, Mathf.Lerp(floorController.getVoltage(3), endVoltage, interpolator));

            // The increment is the total time since startTime rather than the time per step, so
            // with 0.1 s waits the additions run about 0, 0.1, 0.2, 0.3 and 0.4, and the loop ends
            // after roughly five steps.
            interpolator += Time.time - startTime;

            yield return new WaitForSeconds(0.1f);
        }

        yield return null;
    }

    IEnumerator StormRocking()
    {


        float startVoltage = 3f;
        float endVoltage = 7f;

        float startTime = Time.time;
        float timer = 0;
        float interpolator = 0f;

        while (timer < _rockingDuration)
        {
            floorController.move(0, Mathf.Lerp(startVoltage, endVoltage, interpolator));
            floorController.move(1, Mathf.Lerp(startVoltage, endVoltage, interpolator));

            floorController.move(2, Mathf.Lerp(endVoltage, startVoltage, interpolator));
            floorController.move(3, Mathf.Lerp(endVoltage, startVoltage, interpolator));

            interpolator += Time.time - startTime;
            timer += Time.time - startTime;

            // When a sweep completes the two ends swap, so the channel pairs rock back and forth
            // until timer passes _rockingDuration.
            if (interpolator >= 1f)
            {
                float temp = startVoltage;
                startVoltage = endVoltage;
                endVoltage = temp;

                interpolator = 0;
            }

            yield return new WaitForSeconds(0.1f);
        }

        _runningProcess = StartCoroutine(ResetFloorSmooth());
    }


    IEnumerator ResetFloorSmooth()
    {
        float interpolator = 0;
        float startTime = Time.time;
        while (interpolator < 1f) {
            floorController.move(0, Mathf.Lerp(floorController.getVoltage(0), 4f, interpolator));
            floorController.move(1, Mathf.Lerp(floorController.getVoltage(1), 4f, interpolator));

            floorController.move(2, Mathf.Lerp(floorController.getVoltage(2), 5f, interpolator));
            floorController.move(3, Mathf.Lerp(floorController.getVoltage(3), 5f, interpolator));

            interpolator += Time.time - startTime;

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator Recoil()
    {
        floorController.move(0, floorController.getVoltage(0) - 1.0f);
        floorController.move(1, floorController.getVoltage(1) - 1.0f);

        floorController.move(2, floorController.getVoltage(2) - 1.0f);
        floorController.move(3, floorController.getVoltage(3) - 1.0f);

        yield return null;

    }

    IEnumerator SpeedBoost()
    {
        yield return 0.1f;
    }
}
