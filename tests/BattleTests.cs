/*
 * Drives the battle and voyage scenes through Scene's Run commands (timed waits, key holds and
 * releases) and checks meters, UI, the boat, the enemy and the motion floor's four voltages at set
 * play times. Each test calls Program.Build first and then reaches objects by name through Find.
 * GameState, MotionFloor and Input keep static state that every test shares, so the assembly
 * attribute runs the tests one at a time.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Scene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BattleTests
{
    /// <summary>
    /// A property, so every read looks the object up again and picks up the scene from the latest
    /// Build.
    /// </summary>
    static powerUp Boat => Find("Boat").GetComponent<powerUp>();
    static enemyBoat Enemy => Find("Enemy").GetComponent<enemyBoat>();
    /// <summary>
    /// The very array MotionFloor writes into, so each read shows the current voltages; tests Clone
    /// it to freeze a moment and compare later.
    /// </summary>
    static float[] Floor => MotionFloor.Voltages;

    [Fact]
    public void SingingScoresEachWindowAndShowsTheLyrics()
    {
        // Windows 1-2 low, 2-3 high, 3-4 low, 4-5 high: sung, shouted, quiet, sung.
        Program.Build("battle", Wav(0.005f, 0.12f, 0.5f, 0.005f, 0.12f, 0.005f, 0.005f));
        string log = Run("wait 5.3");

        // The sung low and sung high windows add one to each meter, while the shouted and the
        // quiet window each log a penalty.
        Assert.Equal(1, GameState.currentBoost);
        Assert.Equal(1, GameState.cannonMeter);
        Assert.Equal(2, Regex.Matches(log, "penalty").Count);
        // The icon is expected to show even though the log reports the microphone as inactive.
        Assert.True(Find("MicIcon").activeSelf);
        Assert.Contains("Microphone is active:False", log);
        Assert.Equal("row the boat across the bay", Find("LyricText").GetComponent<Text>().text);
        Run("wait 0.5");
        // After another 0.5 s the next line is shown, with its bold prefix.
        Assert.Equal("<b>Next - </b>hold the wheel and face the storm", Find("NextText").GetComponent<Text>().text);

        // The window after a gap window takes its own index's requirement.
        Program.Build("battle");
        audioTime song = Find("SongManager").GetComponent<audioTime>();
        // Set by reflection before any frame runs, so the schedule the next wait builds marks only
        // index 5 as loud, and index 4 keeps low.
        Program.Field(typeof(audioTime), "_loudWords").SetValue(song, new[] { 5 });
        Run("wait 0.02");
        Assert.Equal(("low", "high"), (song.eventSchedule[4].targetVolume, song.eventSchedule[5].targetVolume));
    }

    [Fact]
    public void MetersFillTheBarsAndTheAKeyAddsCannonCharges()
    {
        Program.Build("battle");
        Run("wait 0.1", "hold a", "wait 0.02", "release a");
        GameState.IncreaseBoost();
        GameState.IncreaseBoost();
        GameState.IncreaseBoost();
        Run("wait 0.5");

        Assert.Equal(2, GameState.cannonMeter); // each of the two bars reads the key
        // The bar's x scale is the meter over its maximum: 2 charges of 7 give 0.2857, which is
        // 0.286 at three digits.
        Assert.Equal(2f / 7f, Find("CannonBar").transform.localScale.x, 3);
        // Three boosts of a maximum of 9 give 0.333.
        Assert.Equal(3f / 9f, Find("SpeedBar").transform.localScale.x, 3);
    }

    [Fact]
    public void MetersStayWithinTheirBounds()
    {
        Program.Build("battle");
        Run("wait 0.02");
        // Twelve rounds exceed both maxima, so the asserts below show the caps of 9 and 7 and the
        // floor of 0 for enemy HP.
        for (int i = 0; i < 12; i++)
        {
            GameState.IncreaseBoost();
            GameState.IncreaseCannon();
            GameState.DecreaseEnemyHP();
        }
        Assert.Equal((9, 7, 0), (GameState.currentBoost, GameState.cannonMeter, GameState.enemyShipHP));
        for (int i = 0; i < 12; i++)
        {
            GameState.DecreaseBoost();
            GameState.DecreaseCannon();
        }
        Assert.Equal((0, 0), (GameState.currentBoost, GameState.cannonMeter));
    }

    [Fact]
    public void AFullBoostMeterSpeedsTheBoatForBoostTime()
    {
        Program.Build("battle");
        Run("wait 0.1");
        // Nine boosts fill the meter, which empties it and starts the boost; the speed sits
        // between 15 and 20 a second later and drops back to a target of 5 within three more
        // seconds.
        for (int i = 0; i < 9; i++)
            GameState.IncreaseBoost();
        Run("wait 1");

        Assert.Equal(0, GameState.currentBoost);
        Assert.InRange(Boat.currentSpeed, 15f, 20f);
        Assert.True(Find("Camera").GetComponent<CameraMotionBlur>().enabled);
        Assert.True(Find("BoostEffect").activeSelf);
        // During the boost, channel 2 is above 5 V and above channel 0.
        Assert.True(Floor[2] > 5f && Floor[0] < Floor[2]);
        Run("wait 3");
        Assert.Equal(5f, Boat.targetSpeed);
        Assert.False(Find("Camera").GetComponent<CameraMotionBlur>().enabled);
        Assert.False(Find("BoostEffect").activeSelf);
    }

    [Fact]
    public void AFullCannonMeterFiresABallThatHitsTheEnemy()
    {
        Program.Build("battle");
        Run("wait 0.1");
        // Seven charges fill the cannon meter, and the next frame fires, driving channel 0 to -4
        // V.
        for (int i = 0; i < 7; i++)
            GameState.IncreaseCannon();
        Assert.Contains("fireCannon", Run("wait 0.02"));
        Assert.Equal(-4f, Floor[0]);

        // About 1.1 s later the ball lands: enemy HP reads 9 and the enemy halts, then returns to
        // speed 3 after 3 s.
        Assert.Contains("BOOOOOOM", Run("wait 1.1"));
        Assert.Equal(9, GameState.enemyShipHP);
        Assert.True(Find("Explosion").activeSelf);
        Assert.Equal(0f, Get<float>(Enemy, "speed"));
        Run("wait 3");
        Assert.Equal(3f, Get<float>(Enemy, "speed"));
    }

    [Fact]
    public void EachCannonballAimsAtAnyOfTheTargets()
    {
        Program.Build("battle");
        Run("wait 0.02");
        // Seeding after the first frame makes the targets of the ten balls below repeatable; the
        // assert wants both hit spots to appear among them.
        Random.InitState(1);
        GameObject ball = Get<GameObject>(Boat, "cannonBall");
        cannonball[] balls = Enumerable.Range(0, 10).Select(_ => Object.Instantiate(ball).GetComponent<cannonball>()).ToArray();
        Run("wait 0.02");
        Assert.Equal(2, balls.Select(b => Get<GameObject>(b, "enemyHitSpot")).Distinct().Count());
    }

    [Fact]
    public void TheFirstSongEndsInTheStormAndTheThirdInTheWinScreen()
    {
        Program.Build("battle");
        // By 20.1 s the first song is over, with rain on, the lyric cleared and its manager
        // switched off.
        Run("wait 20.1");
        Assert.True(Find("Rain").activeSelf);
        Assert.Equal("", Find("LyricText").GetComponent<Text>().text);
        Assert.False(Find("SongManager").activeSelf);

        for (int i = 0; i < 10; i++)
            GameState.DecreaseEnemyHP();
        // Ten hits before the third song ends, at 20.1 + 28.2 = 48.3 s, give the win screen and a
        // sinking enemy.
        Run("wait 28.2");
        Assert.Equal("WinScreen", Find("Screen").GetComponent<Image>().sprite.name);
        Assert.True(Enemy.isSinking);
        float y = Enemy.transform.position.y;
        Run("wait 0.5");
        Assert.True(Enemy.transform.position.y < y);
    }

    [Fact]
    public void TheThirdSongEndsInTheLoseScreenWhileTheEnemyFloats()
    {
        Program.Build("battle");
        // The same 48.3 s with no hits ends in the lose screen instead.
        Run("wait 48.3");
        Assert.Equal("LoseScreen", Find("Screen").GetComponent<Image>().sprite.name);
        Assert.False(Enemy.isSinking);
    }

    [Fact]
    public void TheStormRunsItsSongOnceThenHandsOverToTheThirdSong()
    {
        Program.Build("battle");
        // At 21.5 s the storm is running, with the water raised, the light off, rowing on at speed
        // 13 and obstacles spawned.
        Run("wait 21.5");
        Assert.True(Find("StormWater").transform.localScale.y > 6.9f);
        Assert.Equal(0f, Find("Light").GetComponent<Light>().intensity);
        Assert.True(Find("Rain").activeSelf);
        Assert.False(Find("LyricBar").activeSelf);
        Assert.True(Find("Storm").GetComponent<AudioSource>().isPlaying);
        Assert.True(Boat.enableRowing);
        Assert.Equal(13f, Boat.targetSpeed);
        Assert.NotNull(Find("Obstacles(Clone)"));
        // The floor tilts evenly: channels 0 and 1 match channels 2 and 3, and channels 0 and 1
        // together make 10 V.
        Assert.Equal((Floor[0], Floor[1]), (Floor[2], Floor[3]));
        Assert.Equal(10f, Floor[0] + Floor[1], 3);

        // At 31.5 s the storm has cleared and the third song has started, with enemy fire on.
        Run("wait 10");
        Assert.InRange(Find("StormWater").transform.localScale.y, 0.9f, 1.1f);
        Assert.Equal(0.5f, Find("Light").GetComponent<Light>().intensity);
        Assert.False(Find("Rain").activeSelf);
        Assert.True(Find("LyricBar").activeSelf);
        Assert.True(Find("ThirdSongManager").activeSelf);
        Assert.True(Find("Enemy").GetComponent<EnemyFire>().enabled);
        Assert.True(Enemy.isThirdSong);
        // The storm-off event came once, so the floor's reset ran to rest.
        Assert.Equal(8f, Floor[0], 1);
        Assert.Equal(5f, Floor[2], 1);
    }

    [Fact]
    public void RowingKeysMoveTheTargetOnlyOnceRowingIsOn()
    {
        Program.Build("battle");
        // Before the storm, a right press leaves the target at 0.
        Run("wait 0.1", "hold right", "wait 0.1", "release right");
        Assert.Equal(0f, Boat.target);

        // Once rowing is on, one press moves the target by 5, and within 0.5 s the boat reaches x
        // = 5.
        Run("wait 20.1", "hold right", "wait 0.02", "release right", "wait 0.5");
        Assert.Equal(5f, Boat.target);
        Assert.Equal(5f, Boat.transform.position.x, 3);
    }

    [Fact]
    public void TheEnemyFollowsItsNodesThenChasesInTheThirdSong()
    {
        Program.Build("battle");
        // At 10 s the enemy is heading from node 1 toward +x; at 28.5 s it runs at speed 15 after
        // a "turn" trigger.
        Run("wait 10");
        Assert.Equal(1, Get<int>(Enemy, "currentNode"));
        Assert.True(Enemy.transform.forward.x > 0.1f);

        Run("wait 18.5");
        Assert.Equal(15f, Get<float>(Enemy, "speed"));
        Assert.Equal("turn", Enemy.GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void EnemyVolleysMarkTheirLanesAndSinkAway()
    {
        Program.Build("battle");
        // At 33.2 s a volley and its lane marker at x = -2 exist; 3 s later neither is in
        // PlayerLoop.Objects.
        Run("wait 33.2");
        GameObject ball = Find("EnemyBall(Clone)"), marker = Find("Marker(Clone)");
        Assert.Equal(-2f, marker.transform.position.x);
        Assert.NotNull(ball);

        Run("wait 3");
        Assert.DoesNotContain(ball, PlayerLoop.Objects);
        Assert.DoesNotContain(marker, PlayerLoop.Objects);
    }

    [Fact]
    public void TouchingAnObstaclePushesTheBoatAndRaisesTheEvent()
    {
        Program.Build("battle");
        // One right press puts the boat in the x = 5 lane.
        Run("wait 20.1", "hold right", "wait 0.02", "release right");
        int hits = 0;
        Find("Obstacle").GetComponent<HitObstacle>()._obstacleCollisionEvent.AddListener(_ => hits++);
        // Up to 200 waits of 0.02 s (4 s), stopping at the first hit, so the assert checks that
        // the touch raised exactly one event.
        for (int i = 0; i < 200 && hits == 0; i++)
            Run("wait 0.02");

        Assert.Equal(1, hits);
        // The push moves the boat more than 0.5 past its lane at x = 5.
        Assert.True(Boat.transform.position.x > 5.5f);
    }

    [Fact]
    public void FloorKeysAndHandlersDriveTheFourChannels()
    {
        Program.Build("voyage");
        Run("wait 1");
        // In the voyage scene, after 1 s all four channels sit between 3 and 5 V.
        Assert.All(Floor, v => Assert.InRange(v, 3f, 5f));

        Program.Build("battle");
        Run("wait 0.1", "hold s", "wait 0.06");
        // Three frames of s give -4 V on channels 0 and 1 and 1 V on channels 2 and 3; 2.5 s after
        // release the floor rests at 8 V on channel 0 and 5 V on channel 2.
        Assert.Equal(new[] { -4f, -4f, 1f, 1f }, Floor);
        Run("release s", "wait 2.5");
        Assert.Equal(8f, Floor[0], 1);
        Assert.Equal(5f, Floor[2], 1);

        // Pressing f during w freezes the floor where it is, with channel 2 already above 5.5 V.
        Run("hold w", "wait 0.5", "hold f", "wait 0.02", "release w", "release f");
        float[] stopped = (float[])Floor.Clone();
        Run("wait 0.5");
        Assert.Equal(stopped, Floor);
        Assert.True(stopped[2] > 5.5f);

        // A key pressed while another effect runs replaces it, so f stops the floor.
        Run("hold a", "wait 0.1", "release a", "hold s", "wait 0.1", "release s", "wait 0.5", "hold f", "wait 0.02", "release f");
        stopped = (float[])Floor.Clone();
        Run("wait 0.5");
        Assert.Equal(stopped, Floor);
    }

    [Fact]
    public void ScrollingUIScrollsAwayAndIsRemoved()
    {
        Program.Build("battle");
        Run("wait 1");
        // Precision 0 rounds both values to whole units, so the banner must sit at about x = -400
        // after 1 s.
        Assert.Equal(-400f, Find("Banner").GetComponent<RectTransform>().anchoredPosition.x, 0);
        Run("wait 4.2");
        // By 5.2 s it has scrolled off and is removed, so Find gives null.
        Assert.Null(Find("Banner"));
    }
}
