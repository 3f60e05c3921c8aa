/*
 * Plays the opening sequence. The main camera is parked on a start pivot and the intro audio fades
 * in. About three seconds later the camera is released and the game starts while the intro hands
 * slide out of view. The timing lives in the Intro coroutine, with LerpAudio running alongside it.
 */
using UnityEngine;
using System.Collections;

public class IntroAnimation : MonoBehaviour {

    public Transform cameraStartPivot;

    public Transform introHandsPivot;

    public AudioSource introAudio;

    private Game game;

    private Transform camera;

    private float timer;

	// Use this for initialization
	void Start () {
        game = GameObject.FindWithTag("GameController").GetComponent<Game>();

        camera = Camera.main.transform;
        camera.SetParent(cameraStartPivot);
        camera.localPosition = Vector3.zero;
        camera.localRotation = Quaternion.identity;

        timer = Time.time + 5f;

        StartCoroutine(Intro());
	}
	
    private IEnumerator Intro() {
        StartCoroutine(LerpAudio(0, 1, 0.7f));

        yield return new WaitForSeconds(2.5f);

        StartCoroutine(LerpAudio(1, 0, 3f));

        yield return new WaitForSeconds(0.5f);

        camera.parent = null;

        game.StartGame();

        float t = 0;
        Vector3 orig = introHandsPivot.localPosition;
        Vector3 target = introHandsPivot.localPosition + Vector3.down * 2.4f;
        while (t < 1f) {
            t += Time.deltaTime / 1.2f;
            introHandsPivot.localPosition = Vector3.Lerp(orig, target, t);
            yield return 0;
        }

        yield return new WaitForSeconds(2f);

        introHandsPivot.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// speed acts as a duration in seconds. The fade-out started at 2.5 s lasts 3 s and ends at
    /// about 5.5 s, before the object is disabled at about 6.2 s.
    /// </summary>
    private IEnumerator LerpAudio(float from, float to, float speed) {

        float t = 0f;

        introAudio.volume = from;

        while (t < 1f) {
            t += Time.deltaTime / speed;
            introAudio.volume = Mathf.Lerp(from, to, t);
            yield return 0;
        }
    }
}
