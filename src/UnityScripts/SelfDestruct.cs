/*
 * Destroys its GameObject once the frame times it has accumulated exceed timeToLive seconds.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {
	
	private float timer;
	public float timeToLive = 3.0f;
	
	void Update() {
		timer += Time.deltaTime;
		if (timer > timeToLive) {
			Destroy (gameObject);
		}				
	}
}
