/*
 * Starts and stops a pair of fans from a power value passed to UpdateFans. It plays a start or
 * stop click on each transition and loops a hum while the fans run. Both the hum pitch and the
 * rotation speed scale with that value relative to game.powerFanMax.
 */
using UnityEngine;

public class FanMachine : MonoBehaviour {

    public Transform fan1;
    public Transform fan2;
    public AudioClip fanStartClip;
    public AudioClip fanStopClip;
    public AudioSource myLoopAudio;
    public AudioSource myClickAudio;

    private AudioSource myAudio;

    private bool isFansRunning;

    public float fan1MaxSpeed = 10f;
    public float fan2MaxSpeed = 10f;

    private Game game;

    void Awake() {
        game = GameObject.FindWithTag("GameController").GetComponent<Game>();
    }

    public void UpdateFans(float extSpeedCoeff) {
        if (!isFansRunning) {
            if (extSpeedCoeff > 0) {
                isFansRunning = true;
                myLoopAudio.PlayDelayed(0.1f);
                myClickAudio.clip = fanStartClip;
                myClickAudio.Play();
            }
        } else if (isFansRunning && extSpeedCoeff <= 0) {
            isFansRunning = false;
            myLoopAudio.Stop();
            myClickAudio.clip = fanStopClip;
            myClickAudio.Play();
        }

        if (isFansRunning) {
            // At half of powerFanMax, the pitch is 0.3 + 0.35 = 0.65 and rotation runs at 0.2 +
            // 0.4 = 0.6 of each fan's maximum speed. A value of zero or less clears isFansRunning
            // above, so nothing rotates.
            myLoopAudio.pitch = 0.3f + 0.7f * extSpeedCoeff / game.powerFanMax;
            float coeff = 0.2f + 0.8f * extSpeedCoeff / game.powerFanMax;
            fan1.RotateAroundLocal(fan1.forward, fan1MaxSpeed * coeff * Time.deltaTime);
            fan2.RotateAroundLocal(fan2.forward, fan2MaxSpeed * coeff * Time.deltaTime);
        }
    }
}
