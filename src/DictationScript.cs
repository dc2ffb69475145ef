/*
 * Listens for speech and checks each spoken phrase against the current line of a text resource,
 * one line at a time. Start loads the resource, splits it into lines, and splits the first line
 * into words. Each recognized phrase goes to OnDictationResult. "left" or "right" is sent to
 * gameManager as a rock dodge. Any other phrase, unless waitForAvoid is set, is matched by
 * MatchSongLine, reported through the event, and followed by moving to the next line and the next
 * game section. The recognizer restarts itself whenever a session ends for any cause other than
 * Complete.
 */
using System;
using UnityEngine;
using UnityEngine.Windows.Speech;
using UnityEngine.UI;
using UnityEngine.Events;

public class DictationScript : MonoBehaviour
{
    [SerializeField]
    private Text m_Hypotheses;

    [SerializeField]
    private Text m_Recognitions;

    private DictationRecognizer m_DictationRecognizer;

    /// <summary>
    /// Words of the line now expected; they are rebuilt from _textArray whenever _currentLineIdx
    /// changes.
    /// </summary>
    [SerializeField]
    private string[] _words;

    private string[] _textArray;
    private int _currentLineIdx;
    private TextAsset _textFile;

    [SerializeField]
    private string _fileName = "SongBook";

    [SerializeField]
    private DictationCompleteEvent _dictationCompleteEvent;

    /// <summary>
    /// While true, only the direction words are acted on and every other phrase is dropped.
    /// </summary>
    public bool waitForAvoid;

    /// <summary>
    /// Carries the match result of each sung line to listeners set in the inspector.
    /// </summary>
    [Serializable]
    public class DictationCompleteEvent : UnityEvent<bool>
    {
        // unityEvent inner class with bool as event return type
    }

	// Use this for initialization
	void Start ()
    {
        _textFile = Resources.Load(_fileName, typeof(TextAsset)) as TextAsset;
        _textArray = _textFile.text.Split('\n');
        _words = _textArray[_currentLineIdx].Split(' ');
    }


    void OnDictationResult(string text, ConfidenceLevel confidence)
    {

        if (text == "left" || text == "right")
        {
            gameManager.single.AvoidRock(text);
            waitForAvoid = false;

            return;
        }
        // A dodge command clears this flag, so lyric matching resumes after the player says "left"
        // or "right".
        if (waitForAvoid)
            return;

        // The line and the section both advance whether this match succeeds or fails.
        MatchSongLine(text);

        IncrementLine();

        gameManager.single.NextSection();
    }

    private bool MatchSongLine(string text)
    {
        bool successfulMatch = true;
        string combinedWords = string.Empty;

        for (int i = 0; i < _words.Length; i++)
        {
            combinedWords += _words[i] + " ";

            // Each prefix of the expected line must appear in the heard text. For the line "row
            // row your boat", hearing "row your boat" fails at i = 1, because "row row" is not
            // contained in it.
            if (!text.Trim().Contains(combinedWords.Trim()))
            {
                successfulMatch = false;
                Debug.LogFormat("Wrong word matched: {0} ({1})", text, i);
                break;
            }
        }

        if (successfulMatch)
        {
            _dictationCompleteEvent.Invoke(true);
            Debug.LogFormat("String matched: {0}", text);
        }
        else
        {
            _dictationCompleteEvent.Invoke(false);
        }
        
        return successfulMatch;
    }

    public void IncrementLine()
    {
        // With three lines the index goes 0→1→2, and at index 2 the recognizer is stopped instead.
        if (_currentLineIdx < _textArray.Length - 1)
        {
            _currentLineIdx++;
            _words = _textArray[_currentLineIdx].Split(' ');
        }
        else
        {
            m_DictationRecognizer.Stop();
        }
    }

    /// <summary>
    /// Start microphone capture. Debugging message is delivered to the Console.
    /// </summary>
    public void StartDictationRecognition()
    {
        // A recognizer made before, by an earlier call or a timeout, is disposed first, so
        // phrases are handled once.
        if (m_DictationRecognizer != null)
            m_DictationRecognizer.Dispose();

        // Create a new DictationRecognizer.
        m_DictationRecognizer = new DictationRecognizer();
        // The session ends if no speech is heard for 300 seconds after it starts; the completion
        // handler below then restarts it.
        m_DictationRecognizer.InitialSilenceTimeoutSeconds = 300f;

        // Register for dictation events.
        m_DictationRecognizer.DictationResult += OnDictationResult;

        m_DictationRecognizer.DictationHypothesis += (text) => { };

        m_DictationRecognizer.DictationComplete += (completionCause) =>
        {
            // Restarting disposes this recognizer and builds a fresh one with all handlers
            // attached again.
            if (completionCause != DictationCompletionCause.Complete)
            {
                StartDictationRecognition();
                Debug.LogErrorFormat("Dictation completed unsuccessfully: {0}.", completionCause);
            }
        };

        m_DictationRecognizer.DictationError += (error, hresult) =>
        {
            Debug.LogErrorFormat("Dictation error: {0}; HResult = {1}.", error, hresult);
        };

        m_DictationRecognizer.Start();
    }

    /// <summary>
    /// Terminates the microphone capture.
    /// </summary>
    public void StopDictationRecognition()
    {
        m_DictationRecognizer.Stop();
    }
}
