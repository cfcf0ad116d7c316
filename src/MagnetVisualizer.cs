/*
 * Draws a jittering lightning line between NodeA and NodeB with a LineRenderer while IsActive is
 * set. The first active frame builds a random polyline at once; later frames pick a new polyline
 * and blend from the previous points toward it, then repeat. The far end is where a ray from the
 * start, cast in a random direction pushed toward NodeB, first hits, or the end node if nothing is
 * hit. A player switch swaps the two nodes, so the bolt starts from the other one.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(LineRenderer))]
public class MagnetVisualizer : MonoBehaviour {

    public bool IsActive;
    private LineRenderer LineRend;

    public GameObject NodeA;
    public GameObject NodeB;

    public float LightningWidth = 0.05f;
    public float MaxLightningHitDistance = 500;
    public int NumVertices = 10;
    public float RangeMin = -5, RangeMax = 5;
    public float MaxDeviate = 2;
    public Vector3 WorldOffset = new Vector3(0, 0, 0);

    public float AnimationSpeed = 2.0f;
    private float l = 0;
    private bool isAnimating = false;


    private Vector3[] oldPoints;
    private Vector3[] pos;

    private bool boltOnline = false;

	// Use this for initialization
	void Start () {
        // oldPoints is sized from NumVertices here and indexed per vertex later, so NumVertices
        // must not grow after Start.
        oldPoints = new Vector3[NumVertices];
        LineRend = this.GetComponent<LineRenderer>();

        
        if(IsActive)
            IniBolt(NodeA, NodeB);
        // Needs PlayerManager.instance to exist by the time Start runs.
        PlayerManager.instance.OnPlayerSwitched += OnPlayerHasSwitched; ;
    }
    void OnPlayerHasSwitched(object sender){
        var tempNode = NodeA;
        NodeA = NodeB;
        NodeB = tempNode;
    }

	// Update is called once per frame
	void Update () {
        if(IsActive) {
            if(boltOnline)
                UpdateBolt(NodeA, NodeB);
            else
                IniBolt(NodeA, NodeB);
        }
        else {
            ClearBolt();
        }
       
	}

    Vector3[] GetNewPositions(Vector3 start, Vector3 end) {
        Vector3[] pos = new Vector3[NumVertices];
        Vector3 b = start;
        //rand direction 
        Vector3 magnetDirection = NodeB.transform.position - NodeA.transform.position;
        magnetDirection = magnetDirection.normalized;
        // A random unit direction, turned toward the end node by the magnet direction.
        Vector3 dir = Vector3.Normalize(new Vector3(UnityEngine.Random.Range(RangeMin, RangeMax), UnityEngine.Random.Range(RangeMin, RangeMax), UnityEngine.Random.Range(RangeMin, RangeMax)))+magnetDirection;

        RaycastHit hit;
        float raycastDistance = 0;
        Vector3 c;
        // The ray runs from start along dir up to MaxLightningHitDistance; its hit point, not end,
        // becomes the last vertex.
        if(Physics.Raycast(b, dir, out hit, MaxLightningHitDistance)) {
            c = hit.point;
        }
        else {
            c = end;
        }
        Vector3 lineOnlyRandomPosition = b;
        Vector3 pos_ = new Vector3(0, 0, 0);
        // Steps split the start-to-target offset into NumVertices equal parts; 10 vertices over a
        // 5 unit rise give 0.5 per step.
        float x_step = (c.x - b.x) / NumVertices;
        float z_step = (c.z - b.z) / NumVertices;
        float y_step = (c.y - b.y) / NumVertices;

        pos[0] = start;
        for(int n = 1; n < NumVertices; n++) {
            // y follows the straight line while x and z are drawn within MaxDeviate of it, each
            // point built on the previous one, so sideways drift accumulates along the bolt.
            pos_.y = lineOnlyRandomPosition.y + y_step;
            pos_.x = UnityEngine.Random.Range(lineOnlyRandomPosition.x - MaxDeviate + x_step, lineOnlyRandomPosition.x + MaxDeviate + x_step);
            pos_.z = UnityEngine.Random.Range(lineOnlyRandomPosition.z - MaxDeviate + z_step, lineOnlyRandomPosition.z + MaxDeviate + z_step);

            var animatedNewPos = Vector3.Lerp(oldPoints[n], pos_, l);
            pos[n] = pos_;

            lineOnlyRandomPosition = pos_;

        }
        // Replaces the last random point so the line ends exactly on the target.
        pos[NumVertices - 1] = c;

        return pos;
    }

    void ClearBolt() {
        // Acts only while the renderer is enabled; clearing boltOnline makes the next active frame
        // rebuild the line through IniBolt.
        if(LineRend.enabled) {
            LineRend.enabled = false;
            boltOnline = false;
        }
    }

    void IniBolt(GameObject start, GameObject end) {
        if(!LineRend.enabled) {
            LineRend.enabled = true;
        }
        LineRend.SetVertexCount(NumVertices);
        LineRend.SetWidth(LightningWidth, LightningWidth);
        // Generate points
        pos = GetNewPositions(start.transform.position + WorldOffset, end.transform.position+WorldOffset);
        for(int n = 0; n < NumVertices; n++) {
            var animatedNewPos = Vector3.Lerp(oldPoints[n] + WorldOffset, pos[n] + WorldOffset, l);
            // Points are set without blending, so the bolt appears fully formed.
            LineRend.SetPosition(n, pos[n]);
        }
        // These points become the blend start for the first UpdateBolt; the array is shared by
        // reference, not copied.
        oldPoints = pos;

        boltOnline = true;
    }
    void UpdateBolt(GameObject start, GameObject end) {

        // A new target is generated only when no blend is running, and l isn't advanced on that
        // frame.
        if(!isAnimating) {
            pos = GetNewPositions(start.transform.position + WorldOffset, end.transform.position + WorldOffset);
            isAnimating = true;
        }
        else {
            // With AnimationSpeed 2, l reaches 1 after about half a second.
            l += Time.deltaTime * AnimationSpeed;
        }

        for(int n = 0; n < NumVertices; n++) {
            var animatedNewPos = Vector3.Lerp(oldPoints[n], pos[n], l);
            LineRend.SetPosition(n, animatedNewPos);
        }

        // At the end the target becomes the new start and l resets, so the next frame picks a
        // fresh target.
        if(l >= 1) {
            isAnimating = false;
            l = 0;
            oldPoints = pos;
        }


    }
}
