/*
 * Flies a cannonball in an arc to a randomly chosen "target" object and, on contact, explodes,
 * pauses the enemy boat and lowers enemy HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cannonball : MonoBehaviour
{
    GameObject[] enemyTargets;
    private GameObject enemyHitSpot;
    private Vector3 endPos;
    private Vector3 startPos;
    [SerializeField]
    private float trajectoryHeight;
    float startTime;
    ParticleSystem smoke;
    GameObject explosion;
    AudioSource audi;
    enemyBoat enemy;


    // Use this for initialization
    void Start () {
        startPos = transform.position;
        startTime = Time.time;
        enemyTargets = GameObject.FindGameObjectsWithTag("target");
        enemyHitSpot = enemyTargets[Random.Range(0, enemyTargets.Length)];

        smoke = GameObject.FindGameObjectWithTag("smoke").GetComponent<ParticleSystem>();
        smoke.Play();
        explosion = gameObject.transform.FindChild("Explosion").gameObject;

        audi = GetComponent<AudioSource>();
        enemy = GameObject.FindGameObjectWithTag("enemy").GetComponent<enemyBoat>();
    }
	
	// Update is called once per frame
	void Update () {
        endPos = enemyHitSpot.transform.position;
        float zCompletion = Time.time - startTime;
        // zCompletion is seconds since launch and Vector3.Lerp clamps it, so the ball reaches the
        // target after one second; the sine adds trajectoryHeight at 0.5 s and nothing at 0 or 1
        // s. endPos is re-read each frame so the ball follows a moving target.
        Vector3 newPos = Vector3.Lerp(startPos, endPos, zCompletion);
        newPos.y += trajectoryHeight * Mathf.Sin(Mathf.Clamp01(zCompletion) * Mathf.PI);
        transform.position = newPos;
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "target") {
            StartCoroutine(explode());
            StartCoroutine(enemy.slowBoat());
            GameState.DecreaseEnemyHP();
            // Disabling the collider keeps one ball from scoring more than one hit.
            GetComponent<SphereCollider>().enabled = false;
            
        }
    }

    IEnumerator explode() {

        Debug.Log("BOOOOOOM!!!!!");
        explosion.SetActive(true);
        audi.Play();
        GetComponent<MeshRenderer>().enabled = false;

        // Destruction waits for the explosion clip so the sound plays out.
        yield return new WaitForSeconds(audi.clip.length);

        Destroy(gameObject);
        

    }
}
