/*
 * Builds the intro corridor from SourceWall. It creates NumberOfWalls-1 copies named Wall_1
 * onward, each placed at its index times MoveOffset. Each copy gets the matching image and normal
 * map and is parented under this object.
 */
using UnityEngine;

public class IntroWallGenerator : MonoBehaviour
{
    public int
        NumberOfWalls;

    public Texture2D[]
        Images,
        Bumpmaps;

    public Texture2D
        DefaultBump;

    public Vector3
        MoveOffset;

    public GameObject
        SourceWall;

    void Start()
    {
        //Instantiate Walls and assign advanced Textures
        for (int i = 1; i < NumberOfWalls; i++)
        {
            GameObject Spawn = Instantiate(SourceWall, i * MoveOffset, Quaternion.identity) as GameObject;
            Spawn.name = "Wall_" + i;
            PositionImage(Spawn, i);
            PositionBumpmap(Spawn, i);
            Spawn.transform.parent = transform;
        }
    }

    //Assign Images to wall parts from array list
    void PositionImage(GameObject wallPart, int index)
    {
        if (index < Images.Length && Images[index] != null)
        {
            // Material slot 1 holds the picture. Reading materials gives this renderer its own
            // material copies, so each wall's change stays local.
            wallPart.GetComponent<MeshRenderer>().materials[1].mainTexture = Images[index];
        }
        else
        {
            // A wall without an image gets a transparent slot and no texture, and its collider is
            // removed.
            wallPart.GetComponent<MeshRenderer>().materials[1].color = new Color (0,0,0,0);
            wallPart.GetComponent<MeshRenderer>().materials[1].mainTexture = null;
            Destroy(wallPart.GetComponent<Collider>());
        }
    }

    //Assign Bumpmaps to wall parts from array list
    void PositionBumpmap(GameObject wallPart, int index)
    {
        if (index < Bumpmaps.Length && Bumpmaps[index] != null)
        {
            // Material slot 0 receives the normal map; walls without one get DefaultBump.
            wallPart.GetComponent<MeshRenderer>().materials[0].SetTexture("_BumpMap", Bumpmaps[index]);
        }
        else
        {
            wallPart.GetComponent<MeshRenderer>().materials[0].SetTexture("_BumpMap", DefaultBump);
        }
    }
}
