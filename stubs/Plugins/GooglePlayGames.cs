// Stand-in for the Google Play Games plugin and the com.google.android.gms bindings (not on this
// machine): only the types that the first commit's GooglePlayGames/ and Com/ files declare against.
// Nothing calls them; they are empty.
namespace GooglePlayGames
{
	public class TokenClient { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration { }

	public class PlayerStats { }

	public enum CommonStatusCodes { }

	public enum ResponseStatus { }
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }

	public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public class EndpointDetails { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class GoogleApiClient { }

	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }

	public class Stats_LoadPlayerStatsResultObject { }
}
