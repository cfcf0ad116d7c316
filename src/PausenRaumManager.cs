/*
 * Trigger that counts player characters inside it. The first player to enter activates every
 * listed weapon against that player, and the last to leave deactivates them all. An object
 * carrying WalkAwayToPosition deactivates them on entry, whatever the count.
 */
using UnityEngine;
using System.Collections.Generic;

public class PausenRaumManager : MonoBehaviour
{
    public int NumberOfCharactersInside;
    public List<PausenraumWeaponController> Weapons;


    void OnTriggerEnter(Collider Col)
    {
        if (Col.GetComponent<PlayerInputController>() != null)
        {
            NumberOfCharactersInside++;
            // The loop runs over a copy, so additions to Weapons, such as those from SpawnChild,
            // cannot disturb it.
            List<PausenraumWeaponController> tempList = new List<PausenraumWeaponController>(Weapons);
            // The counter is 1 only for the first player inside, so later entries keep the
            // original target.
            if (NumberOfCharactersInside <= 1)
            {
                foreach (PausenraumWeaponController weapon in tempList)
                {
                    weapon.Activate(Col.gameObject.transform);
                }
            }
        }
        // Checked separately, so one collider can match both branches.
        if (Col.GetComponent<WalkAwayToPosition>() != null)
        {
            List<PausenraumWeaponController> tempList = new List<PausenraumWeaponController>(Weapons);
            foreach (PausenraumWeaponController weapon in tempList)
            {
                weapon.Deactivate();
            }
        }
    }
    void OnTriggerExit(Collider Col)
    {
        if (Col.GetComponent<PlayerInputController>() != null)
        {
            NumberOfCharactersInside--;
            List<PausenraumWeaponController> tempList = new List<PausenraumWeaponController>(Weapons);
            // Weapons switch off only when no counted player remains.
            if (NumberOfCharactersInside <= 0)
            {
                foreach (PausenraumWeaponController weapon in tempList)
                {
                    weapon.Deactivate();
                }
            }
        }
    }
}
