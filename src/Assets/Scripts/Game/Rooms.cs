public enum Rooms
{
	none,
	tunnels,
	tunnel1,
	tunnel2,
	tunnel3,
	tunnel4,
	vent,
	dig,
	gameover,
	victory,
	pause,
	help
}
