/*
 * Arm-like weapon driven by PausenRaumManager. Activate plays a sound, sets the lock flag and
 * Animator bool, and stores the target, which LateUpdate then keeps aiming EndBone at. Deactivate
 * undoes this. SpawnChild clones the weapon under TargetParent and registers the clone with the
 * manager so it is switched with the rest.
 */
using UnityEngine;

public class PausenraumWeaponController : MonoBehaviour
{

    public bool
        lockOn;

    private Transform
        LockOnTarget;

    public Transform
        EndBone,
        TargetParent;

    public bool
        First = true;

    public Vector3
        SpawnOffset;

    [Header("Audioclips")]
    public AudioClip
        Pneumatic_On;

    public AudioClip
        Pneumatic_Off,
        LockedOn;

    private GameObject
    spawnSource;


    /// <summary>
    /// Read-only view of lockOn.
    /// </summary>
    public bool LockOn
    {
        get { return lockOn; }
    }

    // Use this for initialization
    public virtual void Start()
    {
        // Cloning in SpawnChild uses this object, so Start must run before SpawnChild.
        spawnSource = this.gameObject;
    }

    /// <summary>
    /// Aiming here, after the Animator has posed the bones, keeps the animation from overwriting
    /// it. A fixed 90 degree turn about local x follows the aim.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (LockOnTarget != null)
        {
            EndBone.LerpLookAtFake(LockOnTarget.position, transform.forward * (-1), 2f);
            EndBone.Rotate(new Vector3(90, 0, 0));
        }
    }

    public virtual void SpawnChild(Vector3 offset, int rot)
    {
        GameObject weapon = Instantiate(spawnSource, TargetParent.position + offset, Quaternion.identity) as GameObject;
        weapon.GetComponent<PausenraumWeaponController>().First = false;
        weapon.transform.parent = TargetParent;
        weapon.transform.localScale = new Vector3(.6f, .6f, .6f);
        // Each step of rot adds 15 degrees about z; for example, rot 2 gives 30 degrees.
        weapon.transform.Rotate(new Vector3(0, 0, 15 * rot));
        if (GetComponent<Animator>() != null)
        {
            weapon.GetComponent<Animator>().SetBool("IsChild", true);
            weapon.GetComponent<Animator>().SetBool("LockOn", true);
        }
        // Requires a PausenRaumManager on this object's parent. Registering puts the clone into
        // later Activate and Deactivate passes.
        transform.parent.gameObject.GetComponent<PausenRaumManager>().Weapons.Add(weapon.GetComponent<PausenraumWeaponController>());
    }

    public virtual void SetLockOnTarget(Transform Target)
    {
        LockOnTarget = Target;
    }

    public virtual void SetLockOn(bool v = true)//Steuert Output
    {
        lockOn = v;
        // The Animator is optional, so the flag still works without one.
        if (GetComponent<Animator>() != null)
            GetComponent<Animator>().SetBool("LockOn", v);
    }

    public void Deactivate()
    {
        // The off sound plays on every call, but lock and target are cleared only while locked.
        AudioManager.PlayAudioClip(Pneumatic_Off);
        if (lockOn)
        {
            SetLockOn(false);
            SetLockOnTarget(null);
        }
    }

    public void Activate(Transform Target)
    {
        AudioManager.PlayAudioClip(Pneumatic_On);
        SetLockOn(true);
        SetLockOnTarget(Target);
        if (First)
        {
            First = false;
        }

    }
}
