/*
 * Enums and a delegate shared by the Play Games basic API; Gravity values match Android's Gravity
 * constants, and other enums set explicit numbers such as 1, or -1 for Unknown.
 */
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}

	public enum Gravity
	{
		TOP = 48,
		BOTTOM = 80,
		LEFT = 3,
		RIGHT = 5,
		CENTER_HORIZONTAL = 1
	}

	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

	public enum LeaderboardCollection
	{
		Public = 1,
		Social
	}

	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered
	}

	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly,
		AllTime
	}

	public enum VideoCaptureMode
	{
		Unknown = -1,
		File,
		Stream
	}

	public enum VideoCaptureOverlayState
	{
		Unknown = -1,
		Shown = 1,
		Started,
		Stopped,
		Dismissed
	}

	public enum VideoQualityLevel
	{
		Unknown = -1,
		SD,
		HD,
		XHD,
		FullHD
	}
}
