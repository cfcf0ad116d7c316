/*
 * Sits on a child of a MovingPlatform and flips the platform's Target between 0 and 1 when a
 * Player enters while the platform's Dir has a positive y component.
 */
using UnityEngine;

public class ChangeMovingPlatformDirection : MonoBehaviour {

    private MovingPlatform movingPlatform;

	// Use this for initialization
	void Start () {
        this.movingPlatform = this.transform.parent.gameObject.GetComponent<MovingPlatform>();
	}

    void OnTriggerEnter(Collider col)
    {
        if (!(col.gameObject.tag == "Player" && movingPlatform.Dir.y > 0))
            return;

        movingPlatform.Target = movingPlatform.Target == 0 ? 1 : 0;
    }
}
