/*
 * Steps through a scripted sequence of events read from text resources, running one event on each
 * frame in which start is set. Each event's first four letters choose the action: show a lyric
 * line with its timings, spawn a rock to dodge, play the mutiny or storm song and wait, or end the
 * storm and load the Success scene. After a line or rock event, start is cleared and the sequence
 * waits until NextSection or AvoidRock sets it again.
 */
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Windows.Speech;

public class gameManager : MonoBehaviour {

    public static gameManager single;
    public string sequenceFile;
    public TextAsset order;
    public string[] events;

    public string lyricFile;
    public TextAsset lyrics;
    public string[] lines;

    public string timingFile;
    public TextAsset timings;
    public string[] times;

    public int lineNum;
    public int index;

    public bool start;
    public bool end;

    public DictationScript dict;
    public KeywordRecognizer recognizer;
    public LyricMaker lyricMake;
    public nodeScript frontNode;
    public GameObject lyricPoint;
    public GameObject rockAvoid;
    public GameObject lastNode = null;

    public AudioClip stormSong;
    public AudioClip mutinySong;
    AudioSource aud;
    public GameObject avoidText;
    public GameObject lyricText;

    public float mutiTimer; 
    public bool checkMuti = false;
    public float stormTimer;
    public bool checkStorm = false;

    public spawnStorm stormScript;
    Coroutine lightningCoroutine;
    Coroutine scaleWaterUpCo;
    Coroutine scaleWaterDownCo;

    // Use this for initialization
    void Start () {
        // single exposes the latest instance to other scripts.
        single = this;
        order = Resources.Load(sequenceFile, typeof(TextAsset)) as TextAsset;
        events = order.text.Split('\n');

        lyrics = Resources.Load(lyricFile, typeof(TextAsset)) as TextAsset;
        lines = lyrics.text.Split('\n');

        timings = Resources.Load(timingFile, typeof(TextAsset)) as TextAsset;
        times = timings.text.Split('\n');

        // Both counters start at -1 because Update increments them before reading, so the first
        // event and the first lyric line are index 0.
        lineNum = -1;
        index = -1;

        start = true;
        end = false;

        dict = gameObject.GetComponent<DictationScript>();
        lyricMake = gameObject.GetComponent<LyricMaker>();
        aud = gameObject.GetComponent<AudioSource>();

    }
	
	// Update is called once per frame
	void Update () {
		// While a mutiny or storm timer is running, Update does nothing until LyricMaker's
		// runningTime reaches the timer; then both flags are cleared.
		if(checkMuti && lyricMake.runningTime < mutiTimer ||
            checkStorm && lyricMake.runningTime < stormTimer)
        {
            return;
        }
        if(checkMuti || checkStorm)
        {
            checkMuti = false;
            checkStorm = false;
        }

		if(start) {

            index++;
            GameObject rockObject;

            // Substring(0, 4) needs every sequence line to have at least four characters; a
            // shorter line throws.
            switch (events[index].Substring(0, 4)) {

                case "Line":
                    lineNum++;
                    lyricMake.lyrics = new List<string>(lines[lineNum].Split(' '));

                    // The line's timings are appended to LyricMaker's timing list, matched by
                    // lineNum to the lyric line.
                    foreach (string str in times[lineNum].Split(' ')) {
                        lyricMake.timing.Add(float.Parse(str, CultureInfo.InvariantCulture));
		            }
                    lyricMake.SetLine();
			        break;
                case "Rock":
                    dict.waitForAvoid = true;

                    rockObject = Instantiate(rockAvoid);
                    // The rock is placed ahead of the boat in z by half its own z scale plus three
                    // times moveBoat.topSpeed; for example, with topSpeed 10 and a scale of 4 it
                    // sits 32 units ahead.
                    rockObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + (rockObject.transform.lossyScale.z/2) + gameObject.GetComponent<moveBoat>().topSpeed * 3);
                    frontNode = rockObject.transform.FindChild("Front").GetComponent<nodeScript>();
                    break;

                case "Muti":
                    lyricMake.runningTime = 0;
                    checkMuti = true;

                    aud.clip = mutinySong;
                    aud.Play();

                    // Returning here skips clearing start, so once the timer check above lets
                    // Update through, the next event runs without waiting for NextSection.
                    return;
                case "Stor":
                    lyricMake.runningTime = 0;
                    checkStorm = true;

                    lightningCoroutine = this.StartCoroutine(stormScript.lightningStrike());
                    scaleWaterUpCo = this.StartCoroutine(stormScript.scaleUp());

                    aud.clip = stormSong;
                    aud.Play();

                    return;
                case "Stop":
                    // Stop expects a Storm event to have run earlier, since it stops the
                    // coroutines that event stored.
                    this.StopCoroutine(lightningCoroutine); // Stop the Lightning Coroutine
                    this.StopCoroutine(scaleWaterUpCo); // Stop the Water Coroutine

                    // Start the water scale down coroutine
                    this.StartCoroutine(stormScript.scaleDown());

                    // Change to the next scene
                    SceneManager.LoadScene("Success");
                    break;
            }

            Debug.Log(events[index]);

            // Stop the Events
            start = false;
        }
        
    }

    /// <summary>
    /// Resumes the sequence so the next Update runs the following event.
    /// </summary>
    public void NextSection() {
        
        start = true;
    }

    /// <summary>
    /// Moves the boat to the x of the rock's left or right node, then continues the sequence. Any
    /// other side value leaves x unchanged. A null frontNode returns without continuing.
    /// </summary>
    public void AvoidRock(string side) 
    {

        if (frontNode == null)
        {
            Debug.Log("Missing node");
            return;
        }

        switch (side)
        {
            case "left":
                Debug.Log("Left");
                gameObject.transform.position = new Vector3(frontNode.leftNode.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
                break;
            case "right":
                Debug.Log("Right");
                gameObject.transform.position = new Vector3(frontNode.rightNode.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
                break;
        }

        NextSection();
    }
}
