// Stand-in for the motion floor device: it records the last voltage written to each of its four
// channels once its output is switched on.
public static class MotionFloor
{
    public static bool OutputOn { get; private set; }
    public static readonly float[] Voltages = new float[4];

    public static void SwitchOn() => OutputOn = true;

    public static void Write(int channel, float volts)
    {
        if (OutputOn)
            Voltages[channel] = volts;
    }
}
