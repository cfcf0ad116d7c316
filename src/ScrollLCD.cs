/*
 * Scrolls one material's main texture horizontally at ScrollSpeed texture units per second.
 */
using UnityEngine;

public class ScrollLCD : MonoBehaviour {

    Material
        LCD,
        LCDshared;

    Vector2
        newOffset,
        currentOffset,
        applyOffset;

    public float
        ScrollSpeed;
    public int 
        MaterialID;

    void Start()
    {
        // This is the shared material, so every renderer using it scrolls together.
        LCD = GetComponent<MeshRenderer>().sharedMaterials[MaterialID];
    }

    void Update()
    {
        currentOffset = LCD.mainTextureOffset;
        newOffset = currentOffset + new Vector2(ScrollSpeed, 0);
        // The lerp yields currentOffset plus ScrollSpeed times deltaTime. With ScrollSpeed 0.1,
        // the texture moves 0.1 per second.
        applyOffset = Vector2.Lerp(currentOffset, newOffset, Time.deltaTime);
        LCD.SetTextureOffset("_MainTex", applyOffset);
    }
}
