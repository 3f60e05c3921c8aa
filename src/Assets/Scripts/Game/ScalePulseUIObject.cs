using UnityEngine;

public class ScalePulseUIObject : MonoBehaviour
{
	public float minScaleFactor = 1f;
	public float maxScaleFactor = 1.1f;
	public float speed = 1f;
	private Vector3 originalScale;
	private float time;

	void Awake ()
	{
		originalScale = transform.localScale;
	}

	void OnEnable ()
	{
		time = 0f;
	}

	void Update ()
	{
		time += Time.deltaTime;
		transform.localScale = originalScale * Mathf.Lerp (minScaleFactor, maxScaleFactor, Mathf.PingPong (time * speed * 2f, 1f));
	}

	void OnDisable ()
	{
		transform.localScale = originalScale;
	}
}
