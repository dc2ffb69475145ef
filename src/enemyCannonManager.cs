using UnityEngine;

public class enemyCannonManager : MonoBehaviour {
    public GameObject target;
    private float cutoff = -9f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Once below y = -9, both this object and its target are destroyed.
        if(gameObject.transform.position.y < cutoff) {
            Destroy(target);
            Destroy(gameObject);
        }
	}


}
