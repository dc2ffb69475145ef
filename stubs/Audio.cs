// Stand-in for Unity's audio (AudioClip, AudioSource) and the microphone device (Microphone):
// clips are silent placeholders with a length; the microphone plays back a 16-bit PCM WAV file
// that the host names, in game time and looping, or silence without one.
using System;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float[] _samples;
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };

        internal static AudioClip FromSamples(string name, float[] data, int frequency) =>
            new AudioClip { name = name, _samples = data, samples = data.Length, frequency = frequency };

        // Reads from offsetSamples on, wrapping round the clip's end.
        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++)
                data[i] = _samples == null ? 0f : _samples[((offsetSamples + i) % samples + samples) % samples];
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            time = 0f;
            isPlaying = false;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying)
                return;
            time += deltaTime;
            if (time >= clip.length)
                Stop();
        }
    }

    public static class Microphone
    {
        /// <summary>The WAV file the microphone hears; set by the host.</summary>
        public static string File;
        static AudioClip _clip;
        static float _startTime;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            _startTime = Time.time;
            _clip = AudioClip.FromSamples("Microphone", new float[lengthSec * frequency], frequency);
            if (File == null)
                return _clip;
            try
            {
                _clip = ReadWav(File);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidDataException)
            {
                Debug.LogErrorFormat("Microphone: cannot read {0}: {1}", File, e.Message);
            }
            return _clip;
        }

        public static int GetPosition(string deviceName) =>
            _clip == null ? 0 : (int)((Time.time - _startTime) * _clip.frequency) % _clip.samples;

        // The first channel of a 16-bit PCM WAV file.
        static AudioClip ReadWav(string path)
        {
            using BinaryReader reader = new BinaryReader(System.IO.File.OpenRead(path));
            if (new string(reader.ReadChars(4)) != "RIFF")
                throw new InvalidDataException("not a RIFF file");
            reader.ReadInt32();
            reader.ReadChars(4);
            int channels = 1, rate = 0, bits = 0;
            while (true)
            {
                string id = new string(reader.ReadChars(4));
                int size = reader.ReadInt32();
                if (id == "fmt ")
                {
                    reader.ReadInt16();
                    channels = reader.ReadInt16();
                    rate = reader.ReadInt32();
                    reader.ReadBytes(6);
                    bits = reader.ReadInt16();
                    reader.ReadBytes(size - 16);
                }
                else if (id == "data")
                {
                    if (bits != 16 || rate == 0)
                        throw new InvalidDataException("not 16-bit PCM");
                    float[] data = new float[size / 2 / channels];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = reader.ReadInt16() / 32768f;
                        reader.ReadBytes((channels - 1) * 2);
                    }
                    return AudioClip.FromSamples(Path.GetFileName(path), data, rate);
                }
                else
                    reader.ReadBytes(size + size % 2);
            }
        }
    }
}
