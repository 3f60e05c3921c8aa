public enum SortLayers {
	ui,
	uiparticle
}
