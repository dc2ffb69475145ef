using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Drives a scene built by the start, as its standard input would.</summary>
static class Scene
{
    public static GameObject Find(string name) => PlayerLoop.Objects.FirstOrDefault(g => g.name == name);

    public static T Get<T>(object target, string field) => (T)Program.Field(target.GetType(), field).GetValue(target);

    // Runs the commands and returns what they logged.
    public static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            foreach (string command in commands)
                Program.Execute(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    // A 16-bit mono WAV: in second k, a 220 Hz tone of amplitude levels[k] from k + 0.1 to k + 0.8 s.
    public static string Wav(params float[] levels)
    {
        const int rate = 8000;
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
        using BinaryWriter writer = new BinaryWriter(File.Create(path));
        int samples = rate * levels.Length;
        writer.Write("RIFF".ToCharArray());
        writer.Write(36 + samples * 2);
        writer.Write("WAVEfmt ".ToCharArray());
        writer.Write(new byte[] { 16, 0, 0, 0, 1, 0, 1, 0 });
        writer.Write(rate);
        writer.Write(rate * 2);
        writer.Write(new byte[] { 2, 0, 16, 0 });
        writer.Write("data".ToCharArray());
        writer.Write(samples * 2);
        for (int i = 0; i < samples; i++)
        {
            float t = (float)i / rate, part = t % 1f;
            float level = part >= 0.1f && part < 0.8f ? levels[i / rate] : 0.005f;
            writer.Write((short)(32767 * level * MathF.Sin(2 * MathF.PI * 220 * t)));
        }
        return path;
    }
}
