using System.Globalization;
using UnityEngine;

public class processSchedule : MonoBehaviour {

    [SerializeField]
    private string _fileName = "Timings";

    private string[] _textArray;
    private TextAsset _textFile;

    public EventScheduleElement[] eventSchedule;
    private string[] _wordTimes;

    // Use this for initialization
    void Start () {

        _textFile = Resources.Load(_fileName, typeof(TextAsset)) as TextAsset;
        // One schedule line per text line; entries are space-separated numbers read with
        // float.Parse, which throws on any token that is not a number.
        _textArray = _textFile.text.Split('\n');


        // Fixed to 183 entries, filled in the order they are read; more windows overrun the array.
        eventSchedule = new EventScheduleElement[183];
        int count = 0;

        for(int i = 0; i < _textArray.Length; i++)
        {
            _wordTimes = _textArray[i].Split(' ');
            for(int j = 0; j < _wordTimes.Length; j++)
            {
                if(j < _wordTimes.Length-1)
                {
                    // Each entry takes a time and the next token as its end, so the last token of
                    // a line only serves as an end.
                    eventSchedule[count++] = new EventScheduleElement(float.Parse(_wordTimes[j], CultureInfo.InvariantCulture), float.Parse(_wordTimes[j + 1], CultureInfo.InvariantCulture),
                        _wordTimes[j]);
                }
            }

        }

        Debug.Log(eventSchedule);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
