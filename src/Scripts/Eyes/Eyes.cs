/*
 * Fades a set of eye meshes in, makes them blink while they are visible, and fades them out again,
 * repeating for showCount appearances before the object is destroyed. Update drives this from two
 * timers: timerShow waits a random delay and then holds the eyes visible for a random duration,
 * while timerBlink fires the shutter animations at random intervals during each appearance. Hide
 * ends an appearance early or, with forever set, ends all of them. The FadeAlpha coroutine
 * destroys the object once no appearances remain. SetController must be called first, since
 * OnDestroy reports back to the controller it stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Eyes : MonoBehaviour {

    public MeshRenderer[] eyes;

    public Animator[] eyeUp;

    public Animator[] eyeDown;

    public float showDurationMin = 5f;

    public float showDurationMax = 15f;

    public float showTimeoutMin = 5;

    public float showTimeoutMax = 10;

    public float blinkSpeed = 1f;

    public float blinkTimeoutMin = 1;

    public float blinkTimeoutMax = 2;

    public int showCount = 1;

    private EyesController controller;

    private int spawnIndex;

    private float timerBlink;

    private float targetBlink;

    private float timerShow;

    private float targetShow;

    private float targetDuration;

    private bool isActive;

    private bool isShowing;

    /// <summary>
    /// State hashes are computed once and shared by all instances, so Play looks the states up by
    /// integer.
    /// </summary>
    private static int shutterUp = Animator.StringToHash("shutterUp");

    private static int shutterDown = Animator.StringToHash("shutterDown");

	/// <summary>
	/// Reading .material gives each renderer its own material instance, so setting alpha to 0 here
	/// hides only these eyes until their first fade-in.
	/// </summary>
	private void Awake () {
        foreach (MeshRenderer eye in eyes) {
            Color c = eye.material.GetColor("_Color");
            c.a = 0;
            eye.material.SetColor("_Color", c);
        }
	}

	private void Start () {
        GenerateTimeShow();
	}
	
	private void Update () {
        if (isActive) {
            timerShow += Time.deltaTime;
            if (timerShow > targetShow) {
                if (!isShowing) {
                    isShowing = true;
                    StartCoroutine(FadeAlpha(0f, 1f));
                    GenerateTimeBlink();
                } else {
                    timerBlink += Time.deltaTime;
                    if (timerBlink > targetBlink) {
                        foreach (Animator eyeUpPart in eyeUp) {
                            eyeUpPart.speed = blinkSpeed;
                            eyeUpPart.Play(shutterUp);
                        }
                        foreach (Animator eyeDownPart in eyeDown) {
                            eyeDownPart.speed = blinkSpeed;
                            eyeDownPart.Play(shutterDown);
                        }

                        GenerateTimeBlink();
                    }

                    // Example: targetShow 7 and targetDuration 10 keep the eyes visible from about
                    // 7 s to 17 s after GenerateTimeShow reset the timer.
                    if (timerShow > targetShow + targetDuration) {
                        Hide();
                    }
                }
            }
        }
	}

    /// <summary>
    /// Each call uses up one appearance. With forever set, showCount becomes -1, so no further
    /// appearance is scheduled and the fade-out ends in destruction. If the eyes are not visible at
    /// the time, forever destroys the object at once, while a normal call only lowers the count.
    /// </summary>
    public void Hide(bool forever = false) {
        if (forever) {
            showCount = -1;
            isActive = false;
        } else {
            showCount--;
        }


        if (isShowing) {
            // fade 0
            StartCoroutine(FadeAlpha(1f, 0f));
            isShowing = false;
            if (showCount > 0) {
                GenerateTimeShow();
            } else {
                isActive = false;
            }
        } else if (forever) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Alpha moves by deltaTime/duration each frame, so the default duration of 1 takes about one
    /// second, and Lerp clamps t so the last frame lands exactly on the target alpha. After either
    /// fade, the object is destroyed if no appearances remain.
    /// </summary>
    private IEnumerator FadeAlpha(float from, float to, float duration = 1) {
        float t = 0f;
        while (t < 1f) {
            t += Time.deltaTime / duration;
            foreach (MeshRenderer eye in eyes) {
                Color c = eye.material.GetColor("_Color");
                c.a = Mathf.Lerp(from, to, t);
                eye.material.SetColor("_Color", c);
            }
            yield return 0;
        }

        if (showCount <= 0) {
            Destroy(gameObject);
        }
    }

    private void GenerateTimeShow() {
        isActive = true;
        timerShow = 0;
        targetShow = UnityEngine.Random.Range(showTimeoutMin, showTimeoutMax);
        targetDuration = UnityEngine.Random.Range(showDurationMin, showDurationMax);
    }

    private void GenerateTimeBlink() {
        timerBlink = 0;
        targetBlink = Random.Range(blinkTimeoutMin, blinkTimeoutMax);
    }

    public void SetController(EyesController ec, int si) {
        controller = ec;
        spawnIndex = si;
    }

    /// <summary>
    /// Frees this spawn slot in the controller, then destroys the material instances that the
    /// .material accessor created.
    /// </summary>
    private void OnDestroy() {
        controller.EyesDestroyed(spawnIndex);
        foreach (MeshRenderer eye in eyes) {
            Destroy(eye.material);
        }
    }

    public int SpawnIndex {
        get { return spawnIndex; }
    }

    public bool IsActive {
        get { return isActive; }
    }
}
