/*
 * Four sizing modes; each Fit name aliases one, so Fit equals KeepAspectRatio.
 */
namespace Renraro.Drawing;

public enum PImageSizing
{
	KeepAspectRatio = 0,
	Stretch = 1,
	Crop = 2,
	Smart = 3,
	Fit = KeepAspectRatio,
	FitExact = Stretch,
	FitCrop = Crop,
	FitSmart = Smart,
}
