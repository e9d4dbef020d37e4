// Stand-in for the iOS native plugin's Game Center score: only the player's rank.
public class GCScore
{
	public int rank;
}
