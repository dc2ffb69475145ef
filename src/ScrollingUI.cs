using UnityEngine;

public class ScrollingUI : MonoBehaviour {

    public float scrollSpeed;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update ()
    {
        Vector2 pos = gameObject.GetComponent<RectTransform>().anchoredPosition;
        pos.x += scrollSpeed * Time.deltaTime;
        gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        // The object is removed once it has scrolled past x = -2000. That only happens with a
        // negative scrollSpeed.
        if (pos.x < -2000)
        {
            Destroy(gameObject);
        }
    }
}
