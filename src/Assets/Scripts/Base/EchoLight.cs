using UnityEngine;

public class EchoLight : MonoBehaviour {
	private void Awake() {
		myLight = GetComponent<Light>();
	}

	private void Update() {
		myLight.intensity = sourceLight.intensity * intensityRatio;
	}

	private void OnEnable() {
		myLight.enabled = true;
	}

	private void OnDisable() {
		myLight.enabled = false;
	}

	public Light sourceLight;
	public float intensityRatio = 1f;

	private Light myLight;
}
