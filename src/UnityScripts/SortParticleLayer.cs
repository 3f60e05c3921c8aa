/*
 * On start, moves this object's particle renderer to the "UI" or "UIParticles" sorting layer,
 * depending on sortLayer; any other value leaves the layer unchanged.
 */
using UnityEngine;

public class SortParticleLayer : MonoBehaviour {

	public SortLayers sortLayer;

	void Start () {
		if (sortLayer == SortLayers.ui) {
			particleSystem.renderer.sortingLayerName = "UI";
		} else if (sortLayer == SortLayers.uiparticle) {
			particleSystem.renderer.sortingLayerName = "UIParticles";
		}
	}
}
