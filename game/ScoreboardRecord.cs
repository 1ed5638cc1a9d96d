using UnityEngine;

/// <summary>
/// Scoreboard order: more kills first, then fewer deaths, then by player id.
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
		int ret = other.GetPhotonPlayer().kills
			.CompareTo(GetPhotonPlayer().kills);
		if(ret == 0)
		{
			// The result is negated, so ties on kills put fewer deaths first.
			ret = -other.GetPhotonPlayer().deaths
				.CompareTo(GetPhotonPlayer().deaths);
			if(ret == 0)
			{
				ret = other.photonPlayerID.CompareTo(photonPlayerID);
			}
		}
		return ret;
	}
}
