/*
 * Exercises the imaging helpers on small in-memory images. A two-colour PNG is converted to a JPEG
 * in a 100x100 box, either fitted or cropped around a point of interest. The other tests cover a
 * failing watermark reload, TIFF resolution kept through a round trip, SVG rendering and hex
 * colour parsing. The static constructor initializes ImageMagick once, before any test in the
 * class uses System.Drawing.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Renraro.Drawing;
using Renraro.Utils;
using Xunit;

namespace Renraro.Tests
{
    public class DrawingTests
    {
        // Under Mono, ImageMagick's native library must load before libgdiplus (both bring GLib).
        static DrawingTests() => ImageMagick.MagickNET.Initialize();

        // 400x200 PNG: left half red, right half blue.
        private static byte[] makePng()
        {
            using (var bmp = new Bitmap(400, 200))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.FillRectangle(Brushes.Red, 0, 0, 200, 200);
                g.FillRectangle(Brushes.Blue, 200, 0, 200, 200);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Every conversion puts the 400x200 source into a 100x100 box with the point of interest's
        /// y fixed at 50. Only the fit mode and x vary.
        /// </summary>
        private static Task<byte[]> convert(ImageFit fit, bool usePoi = false, int? poiX = null) =>
            PImaging.GetConvertedImageBytes(makePng(), new Size(100, 100), fit, PImageFormat.PNG, PImageFormat.JPG,
                Color.Transparent, Color.Transparent, usePoi: usePoi, poiX: poiX, poiY: 50);

        [Fact]
        public async Task FitPngIntoBoxSavesSmallerJpeg()
        {
            byte[] jpg = await convert(ImageFit.Fit);

            using (var img = PImageIO.FromBytes(PImageFormat.JPG, jpg))
            {
                // Fit keeps the 2:1 ratio: 400x200 scaled to the 100-wide box gives 100x50, so the
                // height is not filled.
                Assert.Equal(new Size(100, 50), img.Size);
                // JPEG files begin with these three bytes, which shows the output really is JPEG,
                // not the PNG input.
                Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, new[] { jpg[0], jpg[1], jpg[2] });
            }
        }

        [Theory]
        [InlineData(10, 255, 0)]   // point of interest on the red half
        [InlineData(90, 0, 255)]   // point of interest on the blue half
        public async Task CropFollowsPointOfInterest(int poiX, int red, int blue)
        {
            // Crop fills the whole box. The point of interest decides whether the centre pixel is
            // red, at x 10, or blue, at x 90. The tolerance of 30 allows for JPEG loss.
            byte[] jpg = await convert(ImageFit.Crop, true, poiX);

            using (var img = (Bitmap)PImageIO.FromBytes(PImageFormat.JPG, jpg))
            {
                Assert.Equal(new Size(100, 100), img.Size);
                Color c = img.GetPixel(50, 50);
                Assert.InRange(c.R, red - 30, red + 30);
                Assert.InRange(c.B, blue - 30, blue + 30);
            }
        }

        [Fact]
        public void FailedWatermarkReloadLeavesNoWatermark()
        {
            using (var photo = new Bitmap(200, 100))
            using (var mark = new Bitmap(20, 10))
            {
                photo.SetResolution(96, 96);   // under Mono a new Bitmap has resolution 0, which the handler's copy rejects
                mark.SetResolution(96, 96);
                using (var handler = new PImageHandlerNet(photo))
                {
                    // The first load succeeds. The failed reload from a missing file must drop
                    // that watermark, so AddWatermark has nothing to add.
                    Assert.True(handler.LoadWatermark(mark, out _));
                    Assert.False(handler.LoadWatermark(Path.Combine(Path.GetTempPath(), "no-such-watermark.png"), out _));
                    Assert.False(handler.AddWatermark());
                }
            }
        }

        [Fact]
        public async Task SavedTiffKeepsTheBitmapsResolution()
        {
            using (var bmp = new Bitmap(40, 20))
            {
                bmp.SetResolution(300, 300);
                // The 300 dpi set on the bitmap must survive encoding to TIFF and decoding again.
                byte[] tif = await PImageIO.ToBytesAsync(bmp, PImageFormat.TIFF);
                using (var img = PImageIO.FromBytes(PImageFormat.TIFF, tif))
                    Assert.Equal(300, img.HorizontalResolution);
            }
        }

        [Fact]
        public void SvgRendersToBitmap()
        {
            byte[] svg = Encoding.UTF8.GetBytes("<svg xmlns='http://www.w3.org/2000/svg' width='64' height='32'><rect width='64' height='32' fill='#00ff00'/></svg>");

            using (var img = (Bitmap)PImageIO.FromBytes(PImageFormat.SVG, svg))
            {
                // Only the ratio of the SVG's 64x32 is checked, not the rendered size. The centre
                // pixel must be the opaque green fill.
                Assert.Equal(2, img.Width / img.Height);
                Assert.Equal(Color.FromArgb(255, 0, 255, 0), img.GetPixel(img.Width / 2, img.Height / 2));
            }
        }

        [Theory]
        [InlineData("FF8800", 255, 255, 136, 0)]
        [InlineData("#80FF8800", 128, 255, 136, 0)]
        public void HexCodeGivesColor(string hex, int a, int r, int g, int b)
        {
            // Six digits give an opaque colour. Eight digits put alpha first: #80FF8800 is alpha
            // 0x80 = 128, red 255, green 0x88 = 136, blue 0.
            Assert.Equal(Color.FromArgb(a, r, g, b), GraphicsUtils.GetColorFromHexCode(hex));
        }
    }
}
