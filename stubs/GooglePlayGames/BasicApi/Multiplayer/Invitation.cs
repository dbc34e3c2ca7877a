// Stand-in for the Play Games multiplayer invitation: an empty type (src names it).
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}
