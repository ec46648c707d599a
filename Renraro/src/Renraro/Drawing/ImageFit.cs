/*
 * Ways to fit an image into a target size, with Fit as 0.
 */
namespace Renraro.Drawing
{
	public enum ImageFit
	{
        Fit = 0, 
		Exact = 1, 
		Crop = 2,
        Smart = 3, 
        AspectRatio = 4
		
	}
}
