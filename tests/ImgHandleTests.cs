/*
 * Exercises ImgHandle's slicing and JPEG saving on generated PNGs. Each instance works in its own
 * GUID-named temp folder, which Dispose deletes with everything in it. Draw colours a sparse grid
 * with a fixed seed, so the images are identical on every run yet detailed enough for compressed
 * sizes to differ. Save names each file by its size, and Sizes reopens every output to read back
 * its dimensions.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ImgDownMethod;
using Xunit;

namespace ImgDownMethod.Tests
{
    public class ImgHandleTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "imgdown-" + Guid.NewGuid().ToString("N"));

        public ImgHandleTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private Bitmap Draw(int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            // Seed 1 makes the pixel colours repeat exactly on every run.
            Random random = new Random(1);
            // Only every fourth pixel of every fourth row is set, which is enough detail to tell
            // quality levels apart.
            for (int y = 0; y < height; y += 4)
                for (int x = 0; x < width; x += 4)
                    bmp.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
            return bmp;
        }

        private string Save(int width, int height)
        {
            string path = Path.Combine(dir, width + "x" + height + ".png");
            using (Bitmap bmp = Draw(width, height))
                bmp.Save(path, ImageFormat.Png);
            return path;
        }

        private static Size[] Sizes(CutretunClass result)
        {
            // Image.FromFile keeps the file open until it is disposed, so each image is released
            // here; otherwise Dispose could not delete the folder.
            return result.SavaImgPath.Select(p => { using (Image img = Image.FromFile(p)) return img.Size; }).ToArray();
        }

        [Fact]
        public void AutoCutSlicesATallImageIntoEqualParts()
        {
            // A 300×1000 image is expected to come back as four equal 300×250 slices, covering the
            // full 1000 height.
            CutretunClass result = ImgHandle.CutAndCompress(Save(300, 1000), 5, Path.Combine(dir, "out"), true, true, 0, 0);
            Assert.True(result.IsCutstate);
            Assert.Equal(Enumerable.Repeat(new Size(300, 250), 4), Sizes(result));
            Assert.Equal(8, result.I);
        }

        [Fact]
        public void FixedCutHeightLeavesTheRestInTheLastSlice()
        {
            // With a cut height of 400, the 1000 rows split as 400 + 400 + 200, and the last slice
            // keeps the remainder.
            CutretunClass result = ImgHandle.CutAndCompress(Save(300, 1000), 0, Path.Combine(dir, "out"), true, false, 300, 400);
            Assert.True(result.IsCutstate);
            Assert.Equal(new[] { new Size(300, 400), new Size(300, 400), new Size(300, 200) }, Sizes(result));
            Assert.Equal(2, result.I);
        }

        [Fact]
        public void ImagesThatAreNotCutOrCannotBeRead()
        {
            // A square image is not cut, and its single output keeps the original 300×300 size.
            CutretunClass square = ImgHandle.CutAndCompress(Save(300, 300), 0, Path.Combine(dir, "out"), true, true, 0, 0);
            Assert.False(square.IsCutstate);
            Assert.Equal(new[] { new Size(300, 300) }, Sizes(square));

            // With the fourth argument false, no file is written and the output folder is not even
            // created.
            CutretunClass notCut = ImgHandle.CutAndCompress(Save(300, 1000), 0, Path.Combine(dir, "none"), false, true, 0, 0);
            Assert.False(notCut.IsCutstate);
            Assert.Empty(notCut.SavaImgPath);
            Assert.False(Directory.Exists(Path.Combine(dir, "none")));

            // A missing source file must yield IsCutstate false rather than an exception.
            CutretunClass missing = ImgHandle.CutAndCompress(Path.Combine(dir, "missing.png"), 0, Path.Combine(dir, "out"), true, true, 0, 0);
            Assert.False(missing.IsCutstate);
        }

        [Fact]
        public void SaveImageForSpecifiedQualityWritesAJpeg()
        {
            string high = Path.Combine(dir, "high.jpg"), low = Path.Combine(dir, "low.jpg");
            using (Bitmap bmp = Draw(200, 200))
            {
                Assert.True(ImgHandle.SaveImageForSpecifiedQuality(bmp, high, 90));
                Assert.True(ImgHandle.SaveImageForSpecifiedQuality(bmp, low, 10));
            }
            using (Image img = Image.FromFile(high))
                Assert.Equal(ImageFormat.Jpeg, img.RawFormat);
            // The same bitmap at quality 10 must give a smaller file than at quality 90.
            Assert.True(new FileInfo(low).Length < new FileInfo(high).Length);
        }
    }
}
