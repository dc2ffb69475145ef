using UnityEngine;

/// <summary>
/// Lane node; the boat follows a chain of nodes through nextNode, and left/right input while the
/// boat is inside the trigger reroutes that chain.
/// </summary>
public class nodeScript : MonoBehaviour {

    [SerializeField]
    private GameObject boat;
    private moveBoat boatScript;
    private Rigidbody boatBody;
    [SerializeField]
    public GameObject rightNode;
    [SerializeField]
    public GameObject leftNode;
    [SerializeField]
    public GameObject nextNode;
    private Vector3 nodePos;
    [SerializeField]
    private bool isObstacle;
    private bool boatInside;

    // Use this for initialization
    void Start() {

        boat = GameObject.FindGameObjectWithTag("Player");
        boatScript = boat.GetComponent<moveBoat>();
        boatBody = boat.GetComponent<Rigidbody>();
        
    }

    // Update is called once per frame
    void Update() {
        if(nextNode != null)
        {
            Debug.DrawLine(transform.position, nextNode.transform.position, Color.blue);
        }
        

        
        
        // Uses the boat's own height so only x and z are compared; the hand-off happens when the
        // boat is on the node's x and z within the distance it covers in a frame. An end node has
        // no next position to hand on.
        nodePos = new Vector3(transform.position.x, boat.transform.position.y, transform.position.z);

        if ((boat.transform.position - nodePos).magnitude <= boatBody.velocity.magnitude * Time.deltaTime && nextNode != null)
        {
            boatScript.newPos = nextNode.transform.position;
        }

        // Arrow keys only count while the player is inside this node's trigger, so each node
        // handles the turn for its own segment. They are read here, once a frame, as a frame may
        // run no physics step or several.
        if (boatInside)
        {
            
            if (Input.GetKeyDown("left"))
            {
                goLeft();
            }

            if (Input.GetKeyDown("right"))
            {
                goRight();
            }
            
            
        }

    }

    void FixedUpdate()
    {
        boatInside = false;
    }

    void OnTriggerEnter(Collider other)
    {

    }

    void OnTriggerStay(Collider other)
    {

        // The physics step reports the player inside this node's trigger.
        if (other.gameObject.tag == "Player")
        {
            boatInside = true;
        }
    }


    /// <summary>
    /// A missing neighbour leaves nextNode unchanged, so steering toward an edge lane does nothing.
    /// </summary>
    public void goLeft()
    {
        if (leftNode != null)
        {
           nextNode = leftNode;
        }
        
    }

    public void goRight()
    {
        if (rightNode != null)
        {
            nextNode = rightNode;
        }
        
    }

    public void setNextNode(GameObject newNext)
    {
        if (newNext != null)
        {
            nextNode = newNext;
        }
    }


}
