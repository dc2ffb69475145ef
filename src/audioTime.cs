/*
 * Runs a song's microphone challenge and its lyric display from the AudioSource's playback time.
 * Start builds eventSchedule from a timings text resource and marks chosen windows as needing a
 * loud voice. Each frame Update finds the window holding the current time and starts exec, which
 * opens the microphone for that window and then turns the peak loudness into a cannon or speed
 * award. When the audio stops, the scene either hands over to the storm or shows a win or lose
 * screen based on the enemy's HP.
 */
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class audioTime : MonoBehaviour

{
    AudioSource audi;
    [SerializeField]
    private int numberOfEvents;
    [SerializeField]
    micController microphone;
    [SerializeField]
    private float maxLoudness;
    [SerializeField]
    private float currentLoudness;
    public float lowThresh;
    public float mediumThresh = 30f;
    public float highThresh = 200f;

    [SerializeField]
    LineRenderer line;
    [SerializeField]
    LineRenderer line2;

    Coroutine micCoroutine;

    private string[] _textArray;
    private int _currentWordIdx;

    private TextAsset _textFile;
    [SerializeField]
    private string _fileName = "Timings";

    private string[] _wordDurations;

    public EventScheduleElement[] eventSchedule;

    [SerializeField]
    ToggleMicrophoneEvent _toggleMicrophoneEvent;

    [SerializeField]
    int[] _loudWords;

    [SerializeField]
    float[] lyricTiming;
    string[] lyricArray;
    TextAsset lyricFile;
    [SerializeField]
    private string lyricFileName = "Lyrics";

    [SerializeField]
    Text lyricText;

    [SerializeField]
    Text nextText;

    [SerializeField]
    GameObject stormController;

    [SerializeField]
    Image image;

    [SerializeField]
    Sprite winScreen;

    [SerializeField]
    Sprite loseScreen;

    void Start()
    {
        audi = GetComponent<AudioSource>();
        _textFile = Resources.Load(_fileName, typeof(TextAsset)) as TextAsset;
        _textArray = _textFile.text.Split('\n');
        // The array has a fixed size of numberOfEvents, so it must hold at least the total count
        // of windows built below, including the gaps between lines, or AddEventSchedule indexes
        // past its end.
        eventSchedule = new EventScheduleElement[numberOfEvents];

        lyricFile = Resources.Load(lyricFileName, typeof(TextAsset)) as TextAsset;
        lyricArray = lyricFile.text.Split('\n');

        for (int i = 0; i<_textArray.Length; i++){
            _wordDurations = _textArray[i].Split(' ');      

            // Each pair of neighbouring timestamps is one window: a line "1.0 2.0 3.0" yields
            // [1,2] and [2,3].
            for (int j = 0; j < _wordDurations.Length-1; j++)
            {
                float start = float.Parse(_wordDurations[j], CultureInfo.InvariantCulture);
                float end = float.Parse(_wordDurations[j+1], CultureInfo.InvariantCulture);

                string loudnessReq = "low";
                // _currentWordIdx is the index the next window will receive, so listing an index
                // in _loudWords marks that window as needing high loudness.
                foreach (int loudWordIdx in _loudWords)
                {
                    if (_currentWordIdx == loudWordIdx)
                    {
                        loudnessReq = "high";
                    }
                }

                if (i > 0 && j == 0) {
                    // At the start of every line after the first, a gap window runs from the
                    // previous line's last timestamp to this line's first; after "1.0 2.0 3.0" and
                    // then "4.0 5.0", it adds [3,4] before [4,5].
                    AddEventSchedule(float.Parse(_textArray[i - 1].Split(' ')[_textArray[i - 1].Split(' ').Length - 1], CultureInfo.InvariantCulture), float.Parse(_wordDurations[j], CultureInfo.InvariantCulture), loudnessReq);
                    // The gap took this index, so the window below takes the next index's requirement.
                    loudnessReq = System.Array.IndexOf(_loudWords, _currentWordIdx) >= 0 ? "high" : "low";
                }

                AddEventSchedule(start, end, loudnessReq );

                if (i < _textArray.Length - 1 && j == _wordDurations.Length - 1)
                {
                    AddEventSchedule(float.Parse(_wordDurations[j], CultureInfo.InvariantCulture), float.Parse(_textArray[i + 1].Split(' ')[0], CultureInfo.InvariantCulture), loudnessReq);
                }
            }
        }

    }

    private void AddEventSchedule(float startTime, float stopTime, string loudnessReq) {
        eventSchedule[_currentWordIdx] = new EventScheduleElement(startTime, stopTime, loudnessReq);
        Debug.LogFormat("Start Time: {0} Stop Time: {1} Loudness: {2} Idx: {3}", startTime, stopTime, loudnessReq, _currentWordIdx);
        _currentWordIdx++;
    }

	void Update () {


        if (audi.isPlaying == false && stormController != null)
        {
           
            stormController.GetComponent<spawnStorm>().startStorm();
            lyricText.text = string.Empty;
            nextText.text = string.Empty;
            // Deactivating this object stops further Update calls, so the storm is started only
            // once.
            gameObject.SetActive(false);
        }

        else if (audi.isPlaying == false && stormController == null)
        {
            
            // With no storm to hand over to, the finished song decides the outcome: enemy HP at or
            // below zero sinks the enemy and shows winScreen, otherwise loseScreen is shown.
            if (GameState.enemyShipHP <= 0)
            {

                lyricText.text = string.Empty;
                nextText.text = string.Empty;

                enemyBoat enemy = GameObject.FindGameObjectWithTag("enemy").GetComponent<enemyBoat>();
                enemy.isSinking = true;

                image.sprite = winScreen;
                
            }
            else
            {
                lyricText.text = string.Empty;
                nextText.text = string.Empty;

                image.sprite = loseScreen;     
            }

        }

        currentLoudness = microphone.loudness;
        
        
        foreach(EventScheduleElement elem in eventSchedule) {
            
            if (audi.time >= elem.startTime && audi.time < elem.stopTime) {

                // Only one window is judged at a time: a new exec starts only after the previous
                // one has cleared micCoroutine.
                if (micCoroutine == null) {
                    micCoroutine = StartCoroutine( exec(elem) ); 
                }
            }
        }

        // maxLoudness keeps the highest microphone reading since the last judgement, which exec
        // then compares to the thresholds.
        if (maxLoudness < microphone.loudness) {
            maxLoudness = microphone.loudness;
        }

        for (int i = 0; i < lyricTiming.Length; i++)
        {
            // lyricTiming and lyricArray are read in parallel: line i shows from lyricTiming[i]
            // until lyricTiming[i+1], and the last entry stays shown until the end.
            if(audi.time >= lyricTiming[i] && (i == lyricTiming.Length - 1 || audi.time < lyricTiming[i+1]))
            {
                lyricText.text = lyricArray[i];
                if(i!= lyricTiming.Length-1)
                {
                    nextText.text = "<b>Next - </b>" + lyricArray[i+1];
                }
                else if(i == lyricTiming.Length-1)
                {
                    nextText.text = string.Empty;
                }
            }
        }

    }

    public IEnumerator exec(EventScheduleElement elem) {

        _toggleMicrophoneEvent.Invoke(true);
        
        yield return new WaitForSeconds(elem.stopTime - elem.startTime);

        _toggleMicrophoneEvent.Invoke(false);

        if (elem.targetVolume == "high" ) {

            if (maxLoudness >= highThresh) {
                Debug.Log("cannon ball: " + maxLoudness);
                GameState.IncreaseCannon();
            }          
            else if (maxLoudness < highThresh) {
                Debug.Log("penalty: " + maxLoudness);
            }
        }


        else if (elem.targetVolume == "low") {


            // For a low window, any peak at or above mediumThresh earns a boost, so with the
            // defaults 30 and 200 a peak of 45 boosts, while on a high window the same 45 misses
            // highThresh.
            if (maxLoudness >= mediumThresh) {
                Debug.Log("speed boost: " + maxLoudness);
                GameState.IncreaseBoost();
            }            
            else if (maxLoudness >= highThresh || maxLoudness < mediumThresh ) {
                Debug.Log("penalty: " + maxLoudness);
            }
        }

        // Resetting the peak and clearing micCoroutine lets Update start the next window with a
        // fresh measurement.
        maxLoudness = 0f;
        StopCoroutine(micCoroutine);
        micCoroutine = null;

    }

    [System.Serializable]
    public class ToggleMicrophoneEvent : UnityEvent<bool> { }

}
