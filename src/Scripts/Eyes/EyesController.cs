/*
 * Spawns eye objects on a random timer at random spots inside spawn-zone colliders, within a
 * global cap and a per-zone cap. Each spawn picks a zone and tries up to 20 offsets inside its
 * bounds that keep safeDistance from every live eye. It then instantiates a random prefab and
 * hands it this controller and the zone index. The counters rise here and fall only through
 * EyesDestroyed, which each Eyes calls from OnDestroy. VanishEyes hides every eye in one zone
 * forever, and Deactivate stops new spawns.
 */
using System.Collections.Generic;
using UnityEngine;


public class EyesController : MonoBehaviour {

    public Transform[] eyesPrefabs;

    public Transform[] eyesSpawn;

    private List<Transform> activeEyes = new List<Transform>();

    /// <summary>
    /// Holds one counter per eyesSpawn entry, indexed by the spawn index given to each Eyes. It is
    /// sized in Start.
    /// </summary>
    private int[] activeCountPerSpawn;

    private int activeCount;

    private float timer;

    private float timerTarget;

    public int maxActiveEyes = 5;

    public int maxActiveEyesPerSpawn = 2;

    public float spawnTimeoutMin = 5;

    public float spawnTimeoutMax = 10;

    public float chanceToSpawn = 80;

    public float safeDistance = 0.5f;

    private bool isActive = true;

	private void Start () {
        activeCountPerSpawn = new int[eyesSpawn.Length];

        GenerateTime();	
	}
	
	private void Update () {
        if (isActive) {
            timer += Time.deltaTime;
            if (timer > timerTarget) {
                GenerateTime();
                GenerateEyes();
            }
        }
	}

    private void GenerateTime() {
        timer = 0;
        timerTarget = UnityEngine.Random.Range(spawnTimeoutMin, spawnTimeoutMax);
    }

    private void GenerateEyes() {
        if (activeCount < maxActiveEyes) {
            // chanceToSpawn is a percentage: with 80, Random.value*100 falls below it about 80% of
            // the time.
            if (UnityEngine.Random.value * 100f < chanceToSpawn) {
                int id = UnityEngine.Random.Range(0, eyesSpawn.Length);
                if (activeCountPerSpawn[id] < maxActiveEyesPerSpawn) {
                    Bounds b = eyesSpawn[id].GetComponent<Collider>().bounds;
                    Vector3 pos = Vector3.zero;
                    // The counters rise only when a free position was found, matching the single
                    // EyesDestroyed call that each spawned Eyes makes.
                    if (GetRandomInBounds(eyesSpawn[id].position, b, ref pos)) {
                        activeCount++;
                        activeCountPerSpawn[id]++;

                        Transform newEyes = Instantiate(eyesPrefabs[UnityEngine.Random.Range(0, eyesPrefabs.Length)], eyesSpawn[id].position + pos, Quaternion.identity) as Transform;
                        newEyes.GetComponent<Eyes>().SetController(this, id);
                        activeEyes.Add(newEyes);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops entries whose objects were destroyed, since Unity compares destroyed objects equal to
    /// null. The i-- keeps the loop from skipping the element that slides into the removed slot.
    /// </summary>
    private void CheckActiveEyes() {
        for (int i = 0; i < activeEyes.Count; i++) {
            if (activeEyes[i] == null) {
                activeEyes.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Offsets are taken symmetrically around the spawn transform's position, using the bounds size
    /// rather than the bounds center. Returns false when all 20 tries land too close, and the
    /// caller then skips this spawn.
    /// </summary>
    private bool GetRandomInBounds(Vector3 spawnPosition, Bounds bounds, ref Vector3 pos) {
        int safeGuard = 0;
        bool result = false;

        CheckActiveEyes();

        while (safeGuard++ < 20) // try 20 times, each time check if position is far enough from all other active eyes
        {
            result = true;
            pos.x = UnityEngine.Random.Range(-bounds.size.x * 0.5f, bounds.size.x * 0.5f);
            pos.y = UnityEngine.Random.Range(-bounds.size.y * 0.5f, bounds.size.y * 0.5f);
            pos.z = UnityEngine.Random.Range(-bounds.size.z * 0.5f, bounds.size.z * 0.5f);
            for (int i = 0; i < activeEyes.Count; i++) {
                if (activeEyes[i] != null) {
                    float distance = Vector3.Distance(spawnPosition + pos, activeEyes[i].position);
                    if (distance < safeDistance) {
                        result = false;
                        break; // if there is eyes too near, try to generate new position
                    }
                }
            }

            if (result) {
                break;
            }
        }

        return result;
    }

    public void Deactivate() {
        isActive = false;
    }

    /// <summary>
    /// Returns true if any eye in the zone was still active, meaning it was waiting for or in an
    /// appearance. Every matching eye is hidden forever either way.
    /// </summary>
    public bool VanishEyes(int tunnelID) {
        bool wasActive = false;

        for (int i = 0; i < activeEyes.Count; i++) {
            if (activeEyes[i] != null) {
                Eyes e = activeEyes[i].GetComponent<Eyes>();
                if (e.SpawnIndex == tunnelID) {
                    if (e.IsActive) {
                        wasActive = true;
                    }
                    e.Hide(true);
                }
            }
        }

        return wasActive;
    }

    public void EyesDestroyed(int spawnIndex) {
        activeCount--;
        activeCountPerSpawn[spawnIndex]--;
    }
}
