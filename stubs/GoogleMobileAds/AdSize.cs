// Stands in for Google Mobile Ads' AdSize.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public int Width, Height;

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}
}
