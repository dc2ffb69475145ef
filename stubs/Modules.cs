// Stand-ins for Unity's modules that the game uses beside the core: UnityEngine.UI (Text, Image),
// UnityEngine.Events (UnityEvent<T>), UnityEngine.SceneManagement (LoadScene logs the scene),
// UnityEngine.Windows.Speech (the speech service: phrases the host hears) and Standard Assets'
// CameraMotionBlur (a Behaviour, no image effect).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in _listeners.ToArray())
                listener(arg0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Nothing is unloaded or loaded, so the current objects keep running, unlike Unity, where
        /// this call replaces the open scenes.
        /// </summary>
        public static void LoadScene(string sceneName) => Debug.Log("Loading scene " + sceneName);
    }
}

namespace UnityEngine.Windows.Speech
{
    public enum ConfidenceLevel
    {
        High,
        Medium,
        Low,
        Rejected,
    }

    public enum DictationCompletionCause
    {
        Complete,
        AudioQualityFailure,
        Canceled,
        TimeoutExceeded,
        PauseLimitExceeded,
        NetworkFailure,
        MicrophoneUnavailable,
        UnknownError,
    }

    /// <summary>
    /// Empty here, unlike Unity's, which is built from keywords and raises OnPhraseRecognized.
    /// </summary>
    public class KeywordRecognizer { }

    // A phrase the host hears is raised on each started recognizer on the next frame.
    public sealed class DictationRecognizer
    {
        public delegate void DictationHypothesisDelegate(string text);
        public delegate void DictationResultDelegate(string text, ConfidenceLevel confidence);
        public delegate void DictationCompletedDelegate(DictationCompletionCause cause);
        public delegate void DictationErrorHandler(string error, int hresult);

        public event DictationHypothesisDelegate DictationHypothesis;
        public event DictationResultDelegate DictationResult;
        public event DictationCompletedDelegate DictationComplete;
        public event DictationErrorHandler DictationError;

        static readonly List<DictationRecognizer> _started = new List<DictationRecognizer>();
        static readonly Queue<string> _heard = new Queue<string>();

        /// <summary>
        /// Stored but never read, so no TimeoutExceeded completion is ever raised, unlike Unity.
        /// </summary>
        public float InitialSilenceTimeoutSeconds { get; set; }

        public void Start()
        {
            if (!_started.Contains(this))
                _started.Add(this);
        }

        public void Stop()
        {
            if (_started.Remove(this))
                DictationComplete?.Invoke(DictationCompletionCause.Complete);
        }

        public void Dispose() => _started.Remove(this);

        /// <summary>The host's microphone hears a phrase.</summary>
        public static void Hear(string phrase) => _heard.Enqueue(phrase);

        internal static void Raise()
        {
            while (_heard.Count > 0)
            {
                string phrase = _heard.Dequeue();
                foreach (DictationRecognizer recognizer in _started.ToArray())
                {
                    recognizer.DictationHypothesis?.Invoke(phrase);
                    // Confidence is always High here, whatever the phrase.
                    recognizer.DictationResult?.Invoke(phrase, ConfidenceLevel.High);
                }
            }
        }

        internal static void Reset()
        {
            _started.Clear();
            _heard.Clear();
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class CameraMotionBlur : UnityEngine.Behaviour { }
}
