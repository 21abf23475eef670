/// <summary>
/// Lists the analytics hit kinds, from page views through screen views.
/// </summary>
public enum GoogleAnalyticsHitType
{
	PAGEVIEW,
	APPVIEW,
	EVENT,
	TRANSACTION,
	ITEM,
	SOCIAL,
	EXCEPTION,
	TIMING,
	SCREENVIEW
}
