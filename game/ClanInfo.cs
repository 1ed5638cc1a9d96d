/// <summary>
/// A clan the player belongs to, as the web service lists it; id -1 means no clan.
/// </summary>
public class ClanInfo
{
	public int id = -1;
	public string title = string.Empty;
	public string photoUrl = string.Empty;
}
