/*
 * These xUnit tests build the "voyage" scene with Program.Build, drive it through Scene.Run
 * command strings such as wait, press, say, hold and release, and then check objects found by name
 * and their component fields. Several tests call Program.Build again partway through, and later
 * lookups then read the rebuilt scene. Within a test, state carries from one Run to the next, so
 * the order of commands is part of what is checked. The wait between commands lets the scene act
 * before an assertion reads it. Run returns the console text logged during its commands, and some
 * tests search that text.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class VoyageTests
{
    /// <summary>
    /// The name is looked up again on every use, so after a rebuild this reads the Boat in the new
    /// scene.
    /// </summary>
    static GameObject Boat => Find("Boat");
    /// <summary>
    /// Reads the field through reflection by its exact name, so renaming the field in moveBoat
    /// breaks this lookup.
    /// </summary>
    static int SpeedLevel => Get<int>(Boat.GetComponent<moveBoat>(), "speedLevel");

    [Fact]
    public void TheSequenceShowsLinesPlacesTheRockPlaysSongsAndStops()
    {
        Program.Build("voyage");
        Run("wait 0.1");
        // The expected lyric keeps its trailing space.
        Assert.Equal("row the boat across the bay ", Find("LyricText").GetComponent<Text>().text);
        Run("wait 2");
        Assert.Equal(4, Boat.GetComponent<LyricMaker>().lyrics.Count);

        Run("press Listen", "say row the boat across the bay", "wait 0.1", "say sing the wind into the sails", "wait 0.1");
        // After the first two lines, a rock clone stands ahead of the boat on z and the boat waits
        // for a dodge word.
        Assert.True(Find("Rock(Clone)").transform.position.z > Boat.transform.position.z);
        Assert.True(Boat.GetComponent<DictationScript>().waitForAvoid);

        Run("say left", "wait 0.1", "say hold the wheel and face the storm", "wait 0.1");
        AudioSource song = Boat.GetComponent<AudioSource>();
        Assert.Equal(("Mutiny", true), (song.clip.name, song.isPlaying));
        // After 3.1 more seconds, gameManager.single.lineNum has reached 3.
        Run("wait 3.1");
        Assert.Equal(3, gameManager.single.lineNum);

        Run("say bring the treasure home by day", "wait 1.5");
        Assert.Equal("StormSong", song.clip.name);
        // During StormSong the water is scaled above 6.9 on y, and 1.5 s after the load message it
        // is back near 1.
        Assert.True(Find("StormWater").transform.localScale.y > 6.9f);
        string log = Run("wait 2.7");
        Assert.Contains("Loading scene Success", log);
        Run("wait 1.5");
        Assert.InRange(Find("StormWater").transform.localScale.y, 0.9f, 1.1f);

        // Word times are read the same where a comma is the decimal separator.
        CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        (comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
        // The dot is set as the group separator, so a culture-dependent parse of 2.5 would read 25
        // instead of failing, and the check on timing[1] would catch it.
        CultureInfo.CurrentCulture = comma;
        try
        {
            Program.Build("voyage");
            Run("wait 0.1");
            Assert.Equal(2.5f, Boat.GetComponent<LyricMaker>().timing[1]);
        }
        finally
        {
            // Restored in finally so a failed assertion does not leave the comma culture on this
            // thread for later tests.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void SpokenLinesMoveTheSpeedLevelAndDodgeWordsMoveTheBoat()
    {
        Program.Build("voyage");
        // Extra words around a lyric line still count, since SpeedLevel reaches 1.
        Run("press Listen", "wait 0.1", "say well row the boat across the bay today", "wait 0.1");
        Assert.Equal(1, SpeedLevel);
        Run("say sing the wind", "wait 0.1");
        Assert.Equal(0, SpeedLevel);

        // While the rock waits for a dodge, a song line is dropped.
        Run("say hold the wheel and face the storm", "wait 0.1");
        Assert.Equal(0, SpeedLevel);
        Run("say right", "wait 0.1");
        // After the right dodge word, the boat's x equals RockRight's x.
        Assert.Equal(Find("RockRight").transform.position.x, Boat.transform.position.x);

        Run("say hold the wheel and face the storm", "wait 3.2", "say bring the treasure home by day", "wait 0.1");
        Assert.Equal(2, SpeedLevel);
        // Saying the same line again logs nothing containing "matched".
        Assert.DoesNotContain("matched", Run("say bring the treasure home by day", "wait 0.1"));

        // Listen pressed twice still handles each phrase once.
        Program.Build("voyage");
        Run("press Listen", "press Listen", "wait 0.1", "say row the boat across the bay", "wait 0.1");
        Assert.Equal(1, SpeedLevel);
    }

    [Fact]
    public void TheBoatTakesItsNextPositionFromNodesAndSpeedsUpOnSpace()
    {
        Program.Build("voyage");
        Run("wait 0.1");
        moveBoat mover = Boat.GetComponent<moveBoat>();
        Assert.Equal(Find("Node1B").transform.position, mover.newPos);

        // A 0.04 s press of left is enough to move the target from Node1B to Node1A.
        Run("hold left", "wait 0.04", "release left");
        Assert.Equal(Find("Node1A").transform.position, mover.newPos);

        Run("hold space", "wait 2");
        Assert.Equal(12f, mover.topSpeed);
        Assert.True(Boat.transform.position.z > 10f);

        // Passing nodes at speed hands on their next positions, and the end node hands on none.
        string log = Run("wait 3");
        Assert.True(Boat.transform.position.z > 42f);
        Assert.Equal(Find("Node2B").transform.position, mover.newPos);
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void EdgeLaneNodesKeepTheirNextNodeWhenTurnedOffTheRiver()
    {
        Program.Build("voyage");
        Run("wait 0.02");
        nodeScript edge = Find("Node1A").GetComponent<nodeScript>();
        // On the edge node Node1A, goLeft leaves nextNode at Node2A, while goRight sets it to
        // Node2B.
        edge.goLeft();
        Assert.Same(Find("Node2A"), edge.nextNode);
        edge.goRight();
        Assert.Same(Find("Node2B"), edge.nextNode);
    }

    [Fact]
    public void MoveServerLinesDriveTheFollowerAndRowTheBoat()
    {
        // Port 0 makes the listener take a free port, which is kept and released, so the first
        // connect finds nothing listening and logs "cannot connect".
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Program.Build("voyage", move: "127.0.0.1:" + port);
        Assert.Contains("cannot connect", Run("wait 0.1"));
        Assert.False(PSMoveInput.IsConnected);

        TcpListener server = new TcpListener(IPAddress.Loopback, port);
        server.Start();
        Run("press Connect");
        using (TcpClient client = server.AcceptTcpClient())
        {
            // This sends one newline-ended line of nine numbers; the test checks only that 1.5 2 3
            // become the follower's local position, that the log contains "Triggered" and that the
            // boat's x goes below -1.
            new StreamWriter(client.GetStream()) { AutoFlush = true }.Write("0 1 1.5 2 3 0 0 -4 4\n");
            // Polls for up to 5000 ms instead of assuming the line is handled as soon as it is
            // written.
            Assert.True(SpinWait.SpinUntil(() => PSMoveInput.MoveControllers[0].Connected, 5000));
            string log = Run("wait 1");

            Assert.Equal(new Vector3(1.5f, 2f, 3f), Find("Follower").transform.localPosition);
            Assert.Contains("Triggered", log);
            Assert.True(Boat.transform.position.x < -1f);
        }
        server.Stop();
        // After the client is disposed and the server stops, IsConnected must turn false within 5
        // s.
        Assert.True(SpinWait.SpinUntil(() => !PSMoveInput.IsConnected, 5000));
    }

    [Fact]
    public void TheBoatBobsWaterLeapsAheadAndResetBoatTurnsIt()
    {
        Program.Build("voyage");
        Run("wait 0.1");
        float y = Boat.transform.position.y;
        Run("hold space", "wait 1");
        Assert.NotEqual(y, Boat.transform.position.y);
        Assert.Equal(Vector3.forward, Boat.transform.forward);

        // The bobbing turns the boat about its forward, so only ResetBoat can tilt that.
        bool turned = false;
        // 250 waits of 0.02 s cover 5 s. The != null check only lets each wait run inside the
        // expression, because Run never returns null.
        for (int i = 0; i < 250; i++)
            turned |= Run("wait 0.02") != null && (Boat.transform.forward - Vector3.forward).magnitude > 0.001f;
        Assert.True(turned);
        Assert.Equal(630f, Find("Water").transform.position.z);
    }

    [Fact]
    public void TheScheduleReadsEveryLineOfTimingsInOrder()
    {
        Program.Build("voyage");
        Run("wait 0.02");
        EventScheduleElement[] schedule = Find("Schedule").GetComponent<processSchedule>().eventSchedule;
        // The array can hold null slots, so only filled entries are counted.
        Assert.Equal(14, schedule.Count(e => e != null));
        Assert.Equal((6f, 7f), (schedule[4].startTime, schedule[4].stopTime));
        Assert.Equal(18f, schedule[13].stopTime);
    }
}
