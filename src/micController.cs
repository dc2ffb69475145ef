using UnityEngine;

/// <summary>
/// Records from the default microphone; loudness is the mean absolute amplitude of the latest
/// samples times sensitivity.
/// </summary>
public class micController : MonoBehaviour
{
    public float loudness;

    [SerializeField]
    private float sensitivity = 1000f;

    [SerializeField]
    private int sampleWindow = 128;

    AudioClip _clip;

    void Start()
    {
        _clip = Microphone.Start(null, true, 10, 44100);
    }

    void Update()
    {
        float[] samples = new float[sampleWindow];
        _clip.GetData(samples, Microphone.GetPosition(null) - sampleWindow);

        float sum = 0f;
        foreach (float sample in samples)
        {
            sum += Mathf.Abs(sample);
        }
        loudness = sum / sampleWindow * sensitivity;
    }
}
