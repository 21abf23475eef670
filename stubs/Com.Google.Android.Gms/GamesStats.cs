// Stand-in for the Google Play Games stats bindings (not the real library): empty types that the Gms
// fragments in src/ name.
namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }

	public class Stats_LoadPlayerStatsResultObject { }
}
