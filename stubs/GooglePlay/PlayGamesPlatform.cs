// Stand-in for Google Play Games' PlayGamesPlatform: sign-in goes through the engine stand-in's Social.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		/// <summary>
		/// Social already answers for one local user here, so there is nothing to switch.
		/// </summary>
		public static void Activate()
		{
		}
	}
}
