// Stands in for the Google Play Games Android binding's Status, named by Result.getStatus (nothing reads it).
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
