/*
 * Keeps a queue of lyrics and times. Update drops the first entry once its time is within
 * timeToSpawn seconds, and SetLine writes the remaining lyrics into a UI text.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LyricMaker : MonoBehaviour
{
    public List<string> lyrics;
    public List<float> timing;
    public float runningTime;

    public float timeToSpawn;
    public GameObject textObject3D;
    public GameObject textObject2D;
    public bool ui;

    public Rigidbody rig;
    public GameObject canvas;
    public GameObject textObject;

    // Use this for initialization

    void Start()
    {
        runningTime = 0;
        rig = gameObject.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        runningTime += Time.deltaTime;

        if (timing.Count < 1 || lyrics.Count < 1)
            return;

        // With timing[0] = 10 and timeToSpawn = 2, the head entry is removed once runningTime
        // reaches 8.
        if (timing[0] - runningTime <= timeToSpawn)
        {

            lyrics.Remove(lyrics[0]);
            timing.Remove(timing[0]);
        }
    }

    public void SetLine()
    {
        textObject.GetComponent<Text>().text = string.Empty;
        foreach (var lyric in lyrics)
        {
            // Each lyric is followed by a space, the last one too.
            textObject.GetComponent<Text>().text += lyric + " ";
        }
    }
}
