/*
 * Each frame, places this UI element over a world object by projecting that object to screen
 * coordinates with the main camera.
 */
using UnityEngine;

public class UIFollow : MonoBehaviour {
	public RectTransform canvasRectT;
	public Transform objectToFollow;
	private RectTransform myRectT;

	void Awake () {
		myRectT = GetComponent<RectTransform> ();
	}
	
	void Update () {
		Vector2 screenCoords = RectTransformUtility.WorldToScreenPoint (
			Camera.main, objectToFollow.position);

		// Subtracting half the canvas size measures from the centre: with an 800x600 canvas, the
		// screen point (400,300) becomes (0,0).
		myRectT.anchoredPosition = screenCoords - (canvasRectT.sizeDelta / 2);
	}
}
