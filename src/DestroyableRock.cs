/*
 * Rock that breaks after HealthPoints hits. It hides itself, plays a random destroy sound,
 * scatters ResourceAmount copies of AlienResourcePrefab, enables its first child and removes
 * itself three seconds later.
 */
using UnityEngine;

public class DestroyableRock : MonoBehaviour {

    [Header("Alien Resource Settings")]
    public GameObject AlienResourcePrefab;
    public int ResourceAmount;
    public int HealthPoints = 3;

    public AudioClip[] DestroySounds;

    public void Hit() {
        HealthPoints--;

        if (HealthPoints <= 0) {
            DestroyRock();
        }
    }

	// Use this for initialization
	void Start () {
        // Global physics setting: objects on layer 13 stop colliding with each other.
        Physics.IgnoreLayerCollision(13, 13);
	}

    private void DestroyRock()
    {
        this.GetComponent<Renderer>().enabled = false;
        this.GetComponent<Collider>().enabled = false;
        
        // The integer Range excludes its upper bound, so idx is 0 to Length-1. DestroySounds must
        // not be empty.
        int idx = UnityEngine.Random.Range(0, DestroySounds.Length);
        AudioManager.PlayAudioClip(DestroySounds[idx]);

        if (ResourceAmount > 0)
        {
            SpawnResource(ResourceAmount);
        }

        transform.GetChild(0).gameObject.SetActive(true);
        
        // The delay keeps the object, and with it the just-enabled child, alive for three seconds
        // after the rock disappears.
        Destroy(this.gameObject, 3);
    }

    private void SpawnResource(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            // Each axis gets 0 to 1.5. A rock at the origin spawns items with x and z in 0..1.5
            // and y in 1.5..3.
            Vector3 randPosOffset = new Vector3(UnityEngine.Random.Range(0.0f, 1.5f), UnityEngine.Random.Range(0.0f, 1.5f), UnityEngine.Random.Range(0.0f, 1.5f));
            Vector3 posSpawnBasis = this.transform.position + 1.5f * Vector3.up;
            Instantiate(AlienResourcePrefab, posSpawnBasis + randPosOffset, Quaternion.identity);
        }
    }
}
