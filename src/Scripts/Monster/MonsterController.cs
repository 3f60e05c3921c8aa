/*
 * Runs the monster threat. A meter rises over time, faster when torches are low or blown out, and
 * falls in the tunnels and when the player scares the monster off. Once the meter stays above a
 * threshold long enough, it may trigger a fatal kill scare. Separately, while no ambient scare
 * runs, a timer rolls for a sighting drawn from a shuffle pool of prefabs, and a coroutine plays
 * random ambient clips. Nothing runs until SetActive(true), because isActive starts false, and
 * EndAmbientScare must be called before the next ambient scare can be rolled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MonsterController : MonoBehaviour {

    public float monsterMeter                       = 0f;

    public float monsterMeterIncrement              = 0.5f;
    public float monsterMeterTunnelsDecrement       = 0.1f;
    public float monsterMeterTorchMinIncrement      = 0.1f;
    public float monsterMeterTorchMaxIncrement      = 1.0f;
    public float monsterMeterTorchTreshold          = 80;
    public float monsterMeterScareOff               = 2f;
    public float monsterMeterScareOffDelay          = 10f;
    public float monsterMeterScareOffBonus          = 0f;
    public float monsterMeterScareTreshold          = 90f;
    public float monsterMeterScareChance            = 40f;
    public float monsterMeterScareTimer             = 10f;

    private float scareTimer;

    public float ambientDelayMin                    = 15f;
    public float ambientDelayMax                    = 35f;
    public float ambientScareChance                 = 25f;
    public float ambientScareDelayMin               = 15f;
    public float ambientScareDelayMax               = 25f;
    public Transform[] killPrefabs;
    public Transform[] scarePrefabs;
    public AudioClip[] ambientClips;
    public AudioSource myAudio;

    private List<Transform> monsterPoolList         = new List<Transform>();
    private float ambientScareTimer;
    private float ambientScareDelay;
    private float ambientTimer;
    private float curentScareOffDelay;

    private bool isScareActive;
    private bool isActive;
    private int frameCounter;

    private int lastRandomMonster;
    private int lastAmbientSoundIndex;

    private Game game;
    private PlayerPreferences playerPrefs;
    private Monster activeMonster;

    // Use this for initialization
    void Start () {
        game = GameObject.FindWithTag("GameController").GetComponent<Game>();
        playerPrefs = GameObject.FindWithTag("PlayerPreferences").GetComponent<PlayerPreferences>();
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;

        ambientScareDelay = UnityEngine.Random.Range(ambientScareDelayMin, ambientScareDelayMax);
        ambientTimer = UnityEngine.Random.Range(ambientDelayMin, ambientDelayMax);

        StartCoroutine(AmbientUpdate());

        FillPool();
    }
	
    private void Update () {
        if (!game.IsPaused && isActive) {
            // run monster meter only in 1/5 frame
            if (FrameCheck()) {
                // increment meter
                if (monsterMeter < 100f) {
                    // This block runs on one frame in five, so each deltaTime below is multiplied
                    // by 5 to keep the rates per second.
                    float delta = 0f;

                    // if torches is off or under fuel level, increment
                    if (game.torch1.GetFuel() < monsterMeterTorchTreshold || game.torch1.IsWinded) {
                        // Each torch below the fuel threshold or blown out adds min + (max - min)
                        // * (threshold - fuel) / threshold, with fuel counted as 0 when blown out.
                        // Example with threshold 80: fuel 40 adds 0.1 + 0.9 * 0.5 = 0.55, a
                        // blown-out torch adds the full 1.0, and fuel at 80 or above adds nothing.
                        delta += monsterMeterTorchMinIncrement + (monsterMeterTorchMaxIncrement - monsterMeterTorchMinIncrement) * ((((game.torch1.IsWinded ? 0 : game.torch1.GetFuel()) - monsterMeterTorchTreshold) / -monsterMeterTorchTreshold));
                    }
                    if (game.torch2.GetFuel() < monsterMeterTorchTreshold || game.torch2.IsWinded) {
                        delta += monsterMeterTorchMinIncrement + (monsterMeterTorchMaxIncrement - monsterMeterTorchMinIncrement) * ((((game.torch2.IsWinded ? 0 : game.torch2.GetFuel()) - monsterMeterTorchTreshold) / -monsterMeterTorchTreshold));
                    }
                    if (game.torch3.GetFuel() < monsterMeterTorchTreshold || game.torch3.IsWinded) {
                        delta += monsterMeterTorchMinIncrement + (monsterMeterTorchMaxIncrement - monsterMeterTorchMinIncrement) * ((((game.torch3.IsWinded ? 0 : game.torch3.GetFuel()) - monsterMeterTorchTreshold) / -monsterMeterTorchTreshold));
                    }
                    if (game.torch4.GetFuel() < monsterMeterTorchTreshold || game.torch4.IsWinded) {
                        delta += monsterMeterTorchMinIncrement + (monsterMeterTorchMaxIncrement - monsterMeterTorchMinIncrement) * ((((game.torch4.IsWinded ? 0 : game.torch4.GetFuel()) - monsterMeterTorchTreshold) / -monsterMeterTorchTreshold));
                    }

                    // Per second the meter grows by monsterMeterIncrement plus the torch terms,
                    // for example 0.5 + 0.55 = 1.05 with one half-empty torch.
                    monsterMeter += Time.deltaTime * 5f * (monsterMeterIncrement + delta);
                }
                if (curentScareOffDelay < monsterMeterScareOffDelay) {
                    curentScareOffDelay += Time.deltaTime * 5f;
                }

                if (game.CurrentRoom == Rooms.tunnels && monsterMeter > 0f) {
                    monsterMeter -= Time.deltaTime * 5f * monsterMeterTunnelsDecrement;
                }

                // when meter stays over the threshold long enough, launch random "die from monster"
                if (monsterMeter > monsterMeterScareTreshold) {
                    // scareTimer is zeroed only by a failed kill roll in KillScare, not when the
                    // meter drops back under the threshold, so time spent above it accumulates
                    // across dips.
                    scareTimer += Time.deltaTime * 5f;
                    if (scareTimer > monsterMeterScareTimer) {
                        KillScare();
                    }
                }
            }

            // when there is no active scare, launch random "you saw something" or nothing 
            if (!isScareActive) {
                ambientScareTimer += Time.deltaTime;
                if (ambientScareTimer > ambientScareDelay) {
                    AmbientScare();
                }
            }

        }
	}

    private void FillPool() {
        for (int i = 0; i < scarePrefabs.Length; i++) {
            monsterPoolList.Add(scarePrefabs[i]);
        }
    }

    /// <summary>
    /// The chance is monsterMeterScareChance plus the meter, read as a percent: 40 + 30 gives 0.7.
    /// On a miss the timer resets and the roll repeats after another ambientScareDelay. On a hit
    /// Update stops rolling while isScareActive stays set.
    /// </summary>
    private void AmbientScare() {      
        if (UnityEngine.Random.value < (monsterMeterScareChance + monsterMeter) * 0.01f) {
            isScareActive = true;

            Transform temp = null;
            if (monsterPoolList.Count > 0) { // there are some available monster not seen
                int q = UnityEngine.Random.Range(0, monsterPoolList.Count); // get the monster
                temp = monsterPoolList[q];

                monsterPoolList.RemoveAt(q); // remove it from the pool

                // Stores the prefab's index in scarePrefabs so that a later refill can avoid
                // showing the same monster twice in a row.
                for (int i = 0; i < scarePrefabs.Length; i++) {
                    if (temp == scarePrefabs[i]) {
                        lastRandomMonster = i;
                        break;
                    }
                }
            } else { // no more monsters not seen - fill the pool again
                FillPool();
                // Right after FillPool the pool order equals scarePrefabs, so q compares directly
                // with lastRandomMonster.
                int q = UnityEngine.Random.Range(0, monsterPoolList.Count);
                while (q == lastRandomMonster && monsterPoolList.Count > 1) {
                    q = UnityEngine.Random.Range(0, monsterPoolList.Count);
                }

                temp = monsterPoolList[q]; // get the monster

                monsterPoolList.RemoveAt(q); // remove it from the pool
            }

            Transform at = Instantiate(temp) as Transform;
            activeMonster = at.GetComponent<Monster>();
        } else {
            ambientScareTimer = 0;
        }
    }

    /// <summary>
    /// Counts down from 4 and returns true when it passes below zero. Starting from 0, it returns
    /// true on calls 1, 6, 11 and so on.
    /// </summary>
    private bool FrameCheck() {
        frameCounter--;
        if (frameCounter < 0) {
            frameCounter = 4;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Polls every 0.25 s and counts ambientTimer down by the same step. When the timer runs out,
    /// it plays a clip other than the previous one, unless only one clip exists, and starts a new
    /// random delay. The loop ends on the first check after isActive turns false.
    /// </summary>
    private IEnumerator AmbientUpdate() {
        while (isActive) {
            if (ambientTimer <= 0) {
                int random = UnityEngine.Random.Range(0, ambientClips.Length);
                while (lastAmbientSoundIndex == random && ambientClips.Length > 1) {
                    random = UnityEngine.Random.Range(0, ambientClips.Length);
                }

                myAudio.clip = ambientClips[random];
                myAudio.Play();

                lastAmbientSoundIndex = random;
                ambientTimer = UnityEngine.Random.Range(ambientDelayMin, ambientDelayMax);
            }

            ambientTimer -= 0.25f;

            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// While an ambient monster is ready to scare, the kill is postponed without touching
    /// scareTimer, so it is retried on the next metered frame.
    /// </summary>
    private void KillScare() {
        if (isScareActive && activeMonster != null && activeMonster.IsReadyToScare) {
            return;
        }

        // Meter updates stop here. On a failed roll, isActive is restored within the same call, so
        // AmbientUpdate never sees it false.
        isActive = false;
        
        if (UnityEngine.Random.value < monsterMeterScareChance * 0.01f) {
            // generate random doesn't repeat
            int i = 0;
            // Rerolls up to 30 times to avoid the kill scare stored as last used in the player
            // preferences. The cap stops a single-prefab array from looping forever.
            int r = UnityEngine.Random.Range(0, killPrefabs.Length);
            while (i++ < 30) {
                if (playerPrefs.LastKillScareIndex == r) {
                    r = UnityEngine.Random.Range(0, killPrefabs.Length);
                } else {
                    break;
                }
            }
            playerPrefs.LastKillScareIndex = r;

            Instantiate(killPrefabs[r]);
        } else {
            isActive = true;
            scareTimer = 0;
        }
    }

    /// <summary>
    /// Stopping every coroutine first means that reactivating never leaves two AmbientUpdate loops
    /// running.
    /// </summary>
    public void SetActive(bool state) {
        isActive = state;
        StopAllCoroutines();
        if (state) {
            StartCoroutine(AmbientUpdate());
        }
    }

    public void LowerScare(bool bonusActive) {
        // The scare-off scales with the time since the last one. With monsterMeterScareOff 2 and 5
        // of 10 s regrown, the meter drops by 1 plus any bonus, and the delay then restarts from
        // 0.
        monsterMeter -= monsterMeterScareOff * Mathf.Clamp(curentScareOffDelay / monsterMeterScareOffDelay, 0f, 1f) + (bonusActive ? monsterMeterScareOffBonus : 0f);
        curentScareOffDelay = 0;
    }

    public void EndAmbientScare() {
        isScareActive = false;
        ambientScareTimer = 0;
        ambientScareDelay = UnityEngine.Random.Range(ambientScareDelayMin, ambientScareDelayMax);
    }
}
