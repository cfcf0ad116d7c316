/*
 * Shows an icon on this object's RawImage chosen from Ugh's PentachoronUnits, either until Hide is
 * called or for a timed window. Show(float) extends the window, and Update keeps refreshing the
 * icon until the elapsed time passes the target, then hides it and resets both timers.
 */
using UnityEngine;
using UnityEngine.UI;

public class PentachoronHint : MonoBehaviour {
    public UghActionController Ugh;
    public Texture NormalManyDisplay;
    public Texture NormalFewDisplay;
    public Texture NormalOneDisplay;
    public Texture FaultManyDisplay;
    public Texture FaultFewDisplay;
    public Texture FaultOneDisplay;

    public int Many = 6;
    public int Few = 3;
    public int One = 1;

    RawImage imgReference;

    float currentTime = 0;
    float targetTime = 0;

    // Use this for initialization
    void Start() {
        imgReference = GetComponent<RawImage>();
    }
	
	// Update is called once per frame
	void Update () {
        // A targetTime of 0 means no timed window, so an icon shown by Show() stays until Hide is
        // called.
        if(targetTime <= 0) return;
        
        Show();

        currentTime += Time.deltaTime;
        if(currentTime >= targetTime) {
            Hide();
            currentTime = 0;
            targetTime = 0;
        }
	}

    public void Show() {
        
        //get right icon

        if(Ugh.PentachoronUnits >= Many) {
            imgReference.texture = NormalManyDisplay;
        }
        else if(Ugh.PentachoronUnits >= Few) {
            imgReference.texture = NormalFewDisplay;
        }
        else if(Ugh.PentachoronUnits >= One) {
            imgReference.texture = NormalOneDisplay;
        }
        else {
            imgReference.texture = null;
        }
        
        // Without a texture the image is made fully transparent so nothing shows.
        if(imgReference.texture != null) {
            imgReference.color = new Color(255, 255, 255, 255);
        }
        else {
            imgReference.color = new Color(0, 0, 0, 0);
        }
        
    }

    public void Show(float time) {
        // The window only grows: at currentTime 1 with targetTime 4, Show(2) keeps 4 while Show(5)
        // raises it to 6.
        if(targetTime < currentTime + time) {
            targetTime = currentTime + time;
        }
        if(targetTime > 0)
            Show();
    }

    public void Hide() {
        imgReference.texture = null;
        imgReference.color = new Color(0, 0, 0, 0);
    }
}
