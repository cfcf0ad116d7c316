using UnityEngine;

public class FloatingPlatform : MovingPlatform
{

    public bool isEndMechanism;
    public GameObject FadeOutPanel; 
    // Use this for initialization
    void Start()
    {
        // Starts at StartPosition and heads toward the end.
        transform.position = StartPosition;
        Target = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (Cycle)
        {
            UpdateCycling();
        }
        else
        {
            UpdateNonCycling();
        }
    }

    private void UpdateCycling()
    {
        if (!Activated) return;                 // If we are cycling we need to care about activation status

        // An exact float comparison; Move clamps t to exactly 0 or 1, which makes this hold at the
        // ends.
        if (t == Target)                        // Check if we have reached our target
        {
            Target = Target == 0 ? 1 : 0;            // Invert target to go and back between 0 and 1
        }

        Move();
    }

    private void UpdateNonCycling()
    {
        Target = Activated ? 1 : 0;             // If we are not cycling, the lever directly rule the target

        Move();                                 // We have to move no matter what, even if we are deactivated
    }

    private void Move()                                   // Move the platform from start to end according to t
    {

        float sinMovement;
        if (Target == 0)
        {
            // The speed factor is sin(progress + 0.1), so motion starts slowly but never at zero.
            sinMovement = Mathf.Sin(Mathf.InverseLerp(StartPosition.y, EndPosition.y, transform.position.y) + 0.1f);
            t -= Speed * Time.deltaTime * sinMovement;//smoothed
            if (t < 0) { t = 0; }
        } 
        else
        {
            sinMovement = Mathf.Sin(Mathf.InverseLerp(EndPosition.y, StartPosition.y, transform.position.y) + 0.1f);
            t += Speed * Time.deltaTime * sinMovement;//smoothed
            if (t > 1) { t = 1; }
        }
        var movement = Vector3.Lerp(StartPosition, EndPosition, t);
        // Dir is the old position minus the new one, so it points against the motion.
        Dir = transform.position - movement;
        transform.position = movement;
        
        
    }
    public void UpdateRepresentation()
    {
        if (Activated)
        {
            NotActiveRepresentation.SetActive(false);
            ActiveRepresentation.SetActive(true);
            if (isEndMechanism)
            {
                // An end platform starts the cutscene and the fade whenever it becomes active.
                GameLogic.game.changeState(new CutsceneState());
                FadeOutPanel.GetComponent<FadeInAfter>().enabled = true;
                
            }
        }
        else
        {
            ActiveRepresentation.SetActive(false);
            NotActiveRepresentation.SetActive(true);
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();
        UpdateRepresentation();
    }
    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Boulder")
        {
            // Players and boulders are parented so they ride along with the platform.
            coll.transform.parent = transform;
        }
    }

    void OnCollisionExit(Collision coll)
    {
        // Unparents anything that leaves contact, whatever its tag.
        coll.transform.parent = null;

    }
    private bool isMovingDown()
    {
        return (transform.position.y - lastPosition.y) > 0;
    }
}
