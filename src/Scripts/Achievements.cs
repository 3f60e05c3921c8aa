public enum Achievements
{
	escape1,
	escape2,
	escape3,
	escape4,
	escape5,
	greenpeace1,
	boom1
}
