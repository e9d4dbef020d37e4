// Stand-in for the Android native plugin's Play Games score: only the player's rank.
public class GPScore
{
	public int rank;
}
