using UnityEngine;

/// <summary>
/// Scoreboard order: higher prestige first, then by level, then by player id.
/// </summary>
internal class ScoreboardRecord : System.IComparable<ScoreboardRecord>
{
	public int photonPlayerID;
	public NetworkPlayer GetPhotonPlayer()
	{
		NetworkPlayer player = PhotonHelper.GetPlayer(photonPlayerID);
		// A player who cannot be found falls back to PhotonHelper.emptyPlayer, so the comparison
		// still has values to use.
		if(player == null)
		{
			Debug.LogError("Should not get here");
			return PhotonHelper.emptyPlayer;
		}
		else
		{
			return player;
		}
	}

	public int CompareTo(ScoreboardRecord other)
	{
		int ret = other.GetPhotonPlayer().prestige
			.CompareTo(GetPhotonPlayer().prestige);
		if(ret == 0)
		{
			// The result is negated, so ties on prestige order by this record's level against the
			// other's.
			ret = -other.GetPhotonPlayer().level
				.CompareTo(GetPhotonPlayer().level);
			if(ret == 0)
			{
				ret = other.photonPlayerID.CompareTo(GetPhotonPlayer().ID);
			}
		}
		return ret;
	}
}
