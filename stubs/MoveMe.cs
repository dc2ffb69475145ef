// Replacement for the Move.me client plug-in (PSMoveInput, MoveController, MoveData): it reads
// the server's controller lines "INDEX CONNECTED X Y Z VX VY VZ BUTTONS" over TCP. The server is
// a device: any program that writes such lines stands in for it.
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class MoveData
{
    public Vector3 Position;
    public Vector3 Velocity;
    internal MoveButton buttons, previousButtons;

    // Pressed in this line and not in the one before.
    public bool GetButtonsDown(MoveButton button) => (buttons & button) != 0 && (previousButtons & button) == 0;
}

public class MoveController
{
    public bool Connected;
    public MoveData Data = new MoveData();
}

public static class PSMoveInput
{
    public static bool IsConnected { get; private set; }
    public static readonly MoveController[] MoveControllers = { new MoveController(), new MoveController(), new MoveController(), new MoveController() };

    public static void Connect(string ip, int port)
    {
        TcpClient client = new TcpClient();
        try
        {
            client.Connect(ip, port);
        }
        catch (Exception e) when (e is SocketException || e is ArgumentException)
        {
            Debug.Log("Move.me: cannot connect to " + ip + ":" + port + ": " + e.Message);
            client.Dispose();
            return;
        }
        IsConnected = true;
        new Thread(() => Read(client)) { IsBackground = true }.Start();
    }

    static void Read(TcpClient client)
    {
        try
        {
            using StreamReader reader = new StreamReader(client.GetStream());
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 9 || !int.TryParse(parts[0], out int index) || index < 0 || index >= MoveControllers.Length)
                    continue;
                MoveController controller = MoveControllers[index];
                controller.Data = new MoveData
                {
                    Position = new Vector3(Number(parts[2]), Number(parts[3]), Number(parts[4])),
                    Velocity = new Vector3(Number(parts[5]), Number(parts[6]), Number(parts[7])),
                    buttons = (MoveButton)uint.Parse(parts[8], CultureInfo.InvariantCulture),
                    previousButtons = controller.Data.buttons,
                };
                controller.Connected = parts[1] == "1" || parts[1] == "true";
            }
        }
        catch (Exception e) when (e is IOException || e is FormatException || e is OverflowException)
        {
            Debug.Log("Move.me: " + e.Message);
        }
        client.Dispose();
        IsConnected = false;
        foreach (MoveController controller in MoveControllers)
            controller.Connected = false;
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
