// Stand-in for the parts of the Google Play services Java bindings (Com.Google.Android.Gms.*) of the
// Google Play Games plugin that the binding files in src/ name but that did not come with them. They
// are only named there.
namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient
    {
    }

    public interface PendingResult<R>
    {
    }

    public class Status
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
