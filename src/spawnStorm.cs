/*
 * Switches the scene into a storm when startStorm is called. The water rises, the clouds grey, the
 * light goes out, and rain, music and sounds start. The lyric bar is hidden and obstacles spawn at
 * the boat, which gets rowing and a target speed of 13. The storm lasts while stormSong plays, and
 * Update then calls stopStorm. stopStorm reverses the visuals and shows the lyric bar again. It
 * activates the third song manager and turns on the enemy's EnemyFire and isThirdSong. stormActive
 * keeps stopStorm from running more than once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
public class spawnStorm : MonoBehaviour {

    [SerializeField]
    GameObject[] lightningSpawner;
    Coroutine lightningCoroutine;
    [SerializeField]
    float lightningWait;
    [SerializeField]
    GameObject water;
    Material sBox;

    [SerializeField]
    GameObject rainEffect;

    public TriggerStormEvent _triggerStorm;

    public TriggerStormEvent _turnStormOff;

    [SerializeField]
    AudioSource stormSong;
    [SerializeField]
    AudioSource stormSounds;

    [SerializeField]
    GameObject lyricBar;

    [SerializeField]
    powerUp boatScript;

    [SerializeField]
    GameObject obstacles;
    [SerializeField]
    GameObject cloudSystem;

    [SerializeField]
    Light directLight;

    [SerializeField]
    GameObject enemyFireScript;


    bool stormActive;

    [SerializeField]
    GameObject thirdSongManager;


    [System.Serializable]
    public class TriggerStormEvent : UnityEvent<bool>
    {

    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The storm lasts as long as stormSong; once it stops, stopStorm runs once because it
		// clears stormActive.
		if(stormActive == true && stormSong.isPlaying == false)
        {
            stopStorm();
        }
	}

    public void startStorm()
    {
        StartCoroutine(scaleUp());
        // The cloud material's _EmisColor goes grey here and back to white in stopStorm.
        cloudSystem.GetComponent<Renderer>().material.SetColor("_EmisColor", Color.grey);
        directLight.intensity = 0.0f;
        _triggerStorm.Invoke(true);
        //Show rain
        rainEffect.SetActive(true);

        //music
        stormSong.Play();

        //sound effects
        stormSounds.Play();

        //lyrics/playThrough
        lyricBar.SetActive(false);

        //Row boat
        boatScript.enableRowing = true;
        // powerUp eases its speed toward this value. A later boost replaces it with maxSpeed and
        // then minSpeed.
        boatScript.targetSpeed = 13.0f;
        // The obstacles prefab is spawned at the boat's position with no rotation.
        Instantiate(obstacles, boatScript.transform.position, Quaternion.identity);

        // Update watches for the song ending only once this is true.
        stormActive = true;

    }

    public void stopStorm()
    {
        stormActive = false;
        StartCoroutine(scaleDown());

        cloudSystem.GetComponent<Renderer>().material.SetColor("_EmisColor", Color.white);
        directLight.intensity = 0.5f;
        rainEffect.SetActive(false);
        stormSounds.Stop();
        lyricBar.SetActive(true);

        thirdSongManager.SetActive(true);


        _turnStormOff.Invoke(false);

        // Both components are looked up on the same object named by enemyFireScript.
        enemyFireScript.GetComponent<EnemyFire>().enabled = true;
        enemyFireScript.GetComponent<enemyBoat>().isThirdSong = true;

    }


    /// <summary>
    /// Loops without end, waiting lightningWait seconds each round.
    /// </summary>
    public IEnumerator lightningStrike()
    {
        while (true)
        {
            int randomStrike = Mathf.RoundToInt(Random.Range(0, lightningSpawner.Length - 1));
            yield return new WaitForSeconds(lightningWait);
        }
    }

    public IEnumerator scaleUp()
    {
        // Raises the water's y scale by 0.1 per frame, up to 7. Starting from 1, this takes about
        // 60 frames.
        for (float i = water.transform.localScale.y; i <= 7; i += 0.1f)
        {
            water.transform.localScale = new Vector3(water.transform.localScale.x, i, water.transform.localScale.z);
            yield return null;
        }
    }

    public IEnumerator scaleDown()
    {
        // Lowers the y scale by 0.1 per frame until it would pass below 1.
        for (float i = water.transform.localScale.y; i >= 1; i -= 0.1f)
        {
            water.transform.localScale = new Vector3(water.transform.localScale.x, i, water.transform.localScale.z);
            yield return null;
        }
    }
}
