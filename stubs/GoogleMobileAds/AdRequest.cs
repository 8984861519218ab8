// Stands in for Google Mobile Ads' AdRequest and its Builder (the game sends empty requests).
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
