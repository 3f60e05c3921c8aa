using UnityEngine;

public class MoveUIObject : MonoBehaviour
{
	public Vector3 offset;
	public float duration = 1f;
	private Vector3 startPosition;
	private float t;

	void OnEnable ()
	{
		startPosition = transform.localPosition;
		t = 0f;
	}

	void Update ()
	{
		t = Mathf.Clamp01 (t + Time.deltaTime / duration);
		transform.localPosition = Vector3.Lerp (startPosition, startPosition + offset, t);
		if (t >= 1f)
			enabled = false;
	}
}
