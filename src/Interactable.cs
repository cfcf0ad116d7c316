/*
 * Marks an object the player can act on and shows a contextual hint. ShowHint appends
 * HighlightMaterial to the renderer's materials and puts the button image for controllerHint into
 * the scene's ContextualInputHint image, optionally also showing PentachoronHint. HideHint
 * restores the materials cached in Awake and clears the image. With OnlyControllerHint set,
 * materials are left alone and only the UI hint changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Interactable : MonoBehaviour {
    public bool OnlyControllerHint = false;
    public bool ShowPentachoronUnits;

    public Material HighlightMaterial;
    Material[] OriginalMaterials;
    Material[] tempMats;
    Material tempMat;


    public enum ControllerHint { INTERACTION, ATTACK, JUMP, SWITCH };

    private Renderer R;
    public PlayerSuperController character;
    public ControllerHint controllerHint;
   
    private bool isLookingAtMe;

    /// <summary>
    /// Maps the hint kind to a texture from InputManager's current controls; any other value falls
    /// back to the jump image.
    /// </summary>
    private Texture2D getImage(ControllerHint hint)
    {
        switch (hint)
        {
            case ControllerHint.INTERACTION:
                return InputManager.instance.Controls.InteractionImage;
            case ControllerHint.ATTACK:
                return InputManager.instance.Controls.AttackImage;
            case ControllerHint.JUMP:
                return InputManager.instance.Controls.JumpImage;
            case ControllerHint.SWITCH:
                return InputManager.instance.Controls.NextPlayerImage;
            default:
                return InputManager.instance.Controls.JumpImage;
        }
    }
    // Use this for initialization
    private void Awake() {
        if(gameObject.GetComponent<MeshRenderer>() != null)
        {
            R = gameObject.GetComponent<MeshRenderer>();
            
        }
        // When materials are used the object needs a MeshRenderer, since R is only assigned from
        // one; this cached array is what HideHint puts back.
        if (OnlyControllerHint == false)
        {
            OriginalMaterials = R.materials;
        }

    }



    void CheckIfIsLookingAtMe(Vector3 LookDir)
    {
        
        // diffVec points from this object to the character, so its negation points from the
        // character toward this object.
        Vector3 diffVec = character.transform.position - transform.position;
        bool closeEnough = false;
        // Close enough means within twice the character's interaction radius; a radius of 1.5
        // allows 3 units.
        if (Vector3.Distance(transform.position, character.transform.position) <= character.InputController.InteractionRadius*2)
        {
            closeEnough = true;
        }
        

        // Accepts look directions within 60 degrees of the direction toward this object, and only
        // when close enough.
        if (Mathf.Abs(Vector3.Angle(-1f * diffVec, LookDir)) < 60 && closeEnough)
        {

            if (!isLookingAtMe)
            {
                isLookingAtMe = true;
            }


        }
        else if (isLookingAtMe)
            isLookingAtMe = false;


    }

    public void ShowHint()
    {
        if (OnlyControllerHint == false)
        {
            SetHighlightMaterial();
        }
        // GameObject.Find looks these UI objects up by name on each call, so objects with exactly
        // these names must exist in the scene.
        GameObject.Find("ContextualInputHint").GetComponent<RawImage>().color = new Color(255, 255, 255, 255);
        GameObject.Find("ContextualInputHint").GetComponent<RawImage>().texture = getImage(controllerHint); 
        if (ShowPentachoronUnits)
        {
            GameObject.Find("PentachoronHint").GetComponent<PentachoronHint>().Show();
        }
    }

    public void HideHint()
    {
        if (OnlyControllerHint == false)
        {
            ResetMaterial();
        }
        GameObject.Find("ContextualInputHint").GetComponent<RawImage>().color = new Color(0, 0, 0, 0);
        GameObject.Find("ContextualInputHint").GetComponent<RawImage>().texture = null; 
        if (ShowPentachoronUnits)
        {
            GameObject.Find("PentachoronHint").GetComponent<PentachoronHint>().Hide();
        }
    }



    private void SetHighlightMaterial()
    {

        // Builds an array one longer than the current one with HighlightMaterial last; three
        // materials become four, and a single material gives two entries.
        if (R.materials.Length > 1)
        {
            tempMats = new Material[R.materials.Length + 1];
            for (int i = 0; i < R.materials.Length; i++)
            {
                tempMats[i] = R.materials[i];

            }
            tempMats[tempMats.Length - 1] = HighlightMaterial;
            R.materials = tempMats;
        }
        else
        {
            tempMats = new Material[2];
            tempMats[0] = R.material;
            tempMats[1] = HighlightMaterial;
            R.materials = tempMats;
        }

    }

    void ResetMaterial()
    {
        // Puts back the array cached in Awake, dropping the appended highlight.
        R.materials = OriginalMaterials;
    }
}
