// Stand-in for the parts of the Google Play Games plugin (GooglePlayGames.BasicApi and its Events,
// Multiplayer and Nearby namespaces) that the plugin files in src/ name but that did not come with
// them. They are only named there; the client configuration is built and handed to PlayGamesPlatform.
namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success }

    public enum ResponseStatus { Success }

    public class PlayerStats
    {
    }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails
    {
    }
}

namespace GooglePlayGames
{
    public class PlatformConfiguration
    {
    }

    public interface TokenClient
    {
    }
}
