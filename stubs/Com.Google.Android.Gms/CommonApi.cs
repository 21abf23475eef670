// Stand-in for the Google Play services common API bindings (not the real library): empty types that the
// Gms fragments in src/ name.
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient { }

	public class PendingResult<R> { }

	public class Status { }
}
