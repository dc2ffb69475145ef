using UnityEngine;

/// <summary>
/// Holds the voltages of the floor's four channels and writes each change to the motion floor.
/// </summary>
public class FloorController : MonoBehaviour
{
    private float[] _voltages = new float[4];

    public void enable()
    {
        MotionFloor.SwitchOn();
    }

    public void zeroVoltage()
    {
        for (int i = 0; i < _voltages.Length; i++)
        {
            move(i, 0f);
        }
    }

    public void move(int channel, float voltage)
    {
        _voltages[channel] = voltage;
        MotionFloor.Write(channel, voltage);
    }

    public float getVoltage(int channel)
    {
        return _voltages[channel];
    }
}
