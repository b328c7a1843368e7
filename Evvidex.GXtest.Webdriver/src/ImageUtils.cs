/*
 * Compares two images, given as file paths or absolute URIs, and scores their similarity from 0 to
 * 100; also checks image paths and saves WebDriver screenshots in several formats. CompareImages
 * downloads URI inputs to temporary files, loads both images into memory and deletes the
 * temporaries. Same-size images are first compared by a hash of a small grayscale grid. If the
 * hashes differ, they are compared pixel by pixel, and the differing pixels are saved as a diff
 * image in GXtestFiles. Images of different size are shrunk to a common grayscale grid chosen by
 * GetAspectRatio, after ShapesAreSimilar scores differing proportions as 0.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using OpenQA.Selenium;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using OpenQA.Selenium.Remote;

namespace Evvidex.GXtest.Webdriver
{
    /// <summary>
    /// Member order matters: TransformToImageFormat matches on each member's integer value, from
    /// Png 0 through Bmp 4.
    /// </summary>
    internal enum ScreenshotImageFormat { Png, Jpeg, Gif, Tiff, Bmp }

    public static class ImageUtils
    {
        /// <summary>
        /// Extensions accepted by CheckImagePath are compared without the dot and case-sensitively,
        /// so "photo.PNG" is rejected.
        /// </summary>
        private static readonly List<string> SupportedImageFormats = new List<string>
        {
            "png", "jpg", "jpeg", "tiff", "gif", "bmp"
        };

        /// <summary>
        /// Similarity is an integer percentage; ImgRoute names the diff image and is empty unless
        /// the pixel-by-pixel comparison ran.
        /// </summary>
        public struct ReturnVals
        {
            public int Similarity;
            public string ImgRoute;
        }

        /// <summary>
        /// Inputs may be file paths or absolute URIs; a download is detected here by the returned
        /// path differing from the input.
        /// </summary>
        public static ReturnVals CompareImages(string image1Path, string image2Path)
        {
            bool img1Downloaded = false, img2Downloaded = false;
            var trueImg1Path = DownloadIfUriAndReturnPath(image1Path, 1);
            var trueImg2Path = DownloadIfUriAndReturnPath(image2Path, 2);
            if (!image1Path.Equals(trueImg1Path))
            {
                img1Downloaded = true;
                image1Path = trueImg1Path;
            }
            if (!image2Path.Equals(trueImg2Path))
            {
                img2Downloaded = true;
                image2Path = trueImg2Path;
            }
            // Missing files raise FileNotFoundException naming the resolved path, which for a
            // download is the temporary file name.
            if (!(File.Exists(image1Path))) throw new FileNotFoundException("File '" + image1Path + "' not found");
            if (!(File.Exists(image2Path))) throw new FileNotFoundException("File '" + image2Path + "' not found");

            // Both images are copied into memory first, so the temporary downloads can be deleted
            // right away.
            var img1 = LoadBitmapUnlocked(image1Path);
            var img2 = LoadBitmapUnlocked(image2Path);
            if (img1Downloaded)
            {
                CleanUpTempFiles(image1Path);
            }

            if (img2Downloaded)
            {
                CleanUpTempFiles(image2Path);
            }

            // Same-size images go through the hash and then the pixel comparison; different sizes
            // go to the grid comparison, which never produces a diff image.
            if (img1.Size.Equals(img2.Size))
            {
                // The hash is taken from a downscaled grayscale grid, so equal hashes return 100
                // without comparing the full-size pixels.
                if (GetHash(img1) == GetHash(img2))
                {
                    Logger.GetLogger().LogDebug("Images' hashes are equal => 100% match"); 
                    return new ReturnVals { Similarity = 100, ImgRoute = String.Empty }; // 100% match reached by computing the images hashes
                }
                else
                {
                    string diffImgPath = GetValidDiffPath(image1Path); // Return path just when result is less than 100%.
                    return new ReturnVals
                    {
                        Similarity = CompareImagesByPx(img1, img2,diffImgPath),ImgRoute = diffImgPath
                    };
                }
            }
            else
            {
                return new ReturnVals { Similarity = CompareImagesCustom(img1, img2), ImgRoute = String.Empty };
            }
        }

        /// <summary>
        /// Derives a free diff file name in GXtestFiles beside the assembly. "C:\shots\home.png"
        /// gives "homediff.png", or "homediff1.png", "homediff2.png" and so on when those already
        /// exist.
        /// </summary>
        private static string GetValidDiffPath(string imgPath) 
        {
            // path-validation + ( filename(GUID-diff) + [filext] )
            var pathParts = imgPath.Split('.');
            // The extension is the text after the last dot, and the name is the text before the
            // first dot.
            var fileExt = pathParts[pathParts.Length - 1];
            var fileName = pathParts[0];
            // in case there is a relative path anywhere, ignore it
            if (fileName.Contains("/")){
                var arrName = fileName.Split('/');
                fileName = arrName[arrName.Length - 1];
            } else {
                var arrName = fileName.Split('\\');
                fileName = arrName[arrName.Length - 1];
            }
            var homePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GXtestFiles");
            var diffImagePath = Path.Combine(homePath,fileName+"diff."+fileExt);
            // Creates the folder on first use.
            if (!Directory.Exists(homePath)){
                Directory.CreateDirectory(homePath);
            }
            if (!File.Exists(diffImagePath)){
                return diffImagePath;
            } else 
            {
                var i = 1;
                while (File.Exists(diffImagePath))
                {
                    diffImagePath = Path.Combine(homePath, $"{fileName}diff{i}.{fileExt}");
                    i ++;
                }
                return diffImagePath;
            }
        }

        /// <summary>
        /// Throws unless the path's parent directory exists and its extension is in the supported
        /// list; the file itself need not exist.
        /// </summary>
        public static void CheckImagePath(string path)
        {
            DirectoryInfo dir = Directory.GetParent(Path.GetFullPath(path));
            if (!dir.Exists)
            {
                throw new Exception("Directory '" + dir.FullName + "' not found");
            }
            var imgFormat = Path.GetExtension(path).Replace(".", String.Empty);
            if (!SupportedImageFormats.Contains(imgFormat))
            {
                throw new Exception("Unsupported image format provided. Supported ones are: " +
                    String.Join(", ", SupportedImageFormats));
            }
        }

        /// <summary>
        /// An absolute, well-formed URI is downloaded to "GXtesttemp" plus the image number and the
        /// URI's extension, relative to the current directory, and that path is returned. Any other
        /// input is returned unchanged. The number keeps the two images of one comparison from
        /// overwriting each other.
        /// </summary>
        private static string DownloadIfUriAndReturnPath(string imgPath, int imgNum)
        {
            if (Uri.IsWellFormedUriString(imgPath, UriKind.Absolute))
            {
                string downloadedImgPath = "GXtesttemp" + imgNum + Path.GetExtension(imgPath);

                // We explicitly support TLS 1.2 since it is not the default protocol for this library's dependencies.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        client.DownloadFile(imgPath, downloadedImgPath);
                        imgPath = downloadedImgPath;
                    }
                    catch (Exception e)
                    {
                        Logger.GetLogger().LogError(e.Message);
                        // The original error is logged above and replaced here by a message naming
                        // the URI.
                        throw new Exception("Error downloading file '" + imgPath +
                            "', please check the URI and connectivity.");
                    }
                }
            }
            return imgPath;
        }

        /// <summary>
        /// Counts pixels that differ exactly, paints each one in a marker color and returns the
        /// share of equal pixels as an integer percentage. img2 must be at least img1's size, which
        /// CompareImages ensures by calling this only for equal sizes.
        /// </summary>
        public static int CompareImagesByPx(Bitmap img1, Bitmap img2, string diffImgPath)
        {
            int hitCount = 0;
            // diffImg is img1 itself, so the differing pixels are painted into the caller's first
            // bitmap. Each pixel is compared before it is painted, so the count is unaffected.
            Bitmap diffImg = img1;
            for (int i = 0; i < img1.Width; i++)
            {
                for (int j = 0; j < img1.Height; j++)
                {
                    if (!img1.GetPixel(i, j).Equals(img2.GetPixel(i, j)))
                    {
                        hitCount += 1;
                        diffImg.SetPixel(i, j, Color.FromArgb(251, 72, 196)); // we colored different pixels in a specific RGB color for tracking purposes
                    }
                }
            }
            // The image is only saved if the diffImgPath is not null
            if (!String.IsNullOrEmpty(diffImgPath)) 
            {
                diffImg.Save(diffImgPath);
            }
            // Integer division truncates: 250 differing pixels in a 100x100 image give 100 -
            // 25000/10000 = 100 - 2 = 98.
            return 100 - ((100 * hitCount) / (img1.Width * img1.Height));
        }

        /// <summary>
        /// Deletion errors are logged and swallowed, so a leftover temporary file does not fail the
        /// comparison.
        /// </summary>
        private static void CleanUpTempFiles(string imgPath)
        {
            try
            {
                File.Delete(imgPath);
            }
            catch (Exception e)
            {
                Logger.GetLogger().LogError("Error cleaning up temp files");
            }
        }

        /// <summary>
        /// Copies the decoded bitmap and disposes the one opened from the file, so the returned
        /// image no longer holds the file open and the file can be deleted.
        /// </summary>
        private static Bitmap LoadBitmapUnlocked(string imagePath)
        {
            using (var bmpTemp = new Bitmap(imagePath))
            {
                return new Bitmap(bmpTemp);
            }
        }
        /// <summary>
        /// Compares images whose aspect ratios are close. Both are shrunk to the grid size computed
        /// from img1 and converted to grayscale, and every cell whose gray level differs at all
        /// counts against the score.
        /// </summary>
        public static int CompareImagesCustom(Image img1, Image img2)
        {
            // Validate aspect ratio
            var img1shape = GetAspectRatio(img1.Size.Width, img1.Size.Height);
            var img2shape = GetAspectRatio(img2.Size.Width, img2.Size.Height);

            if (!ShapesAreSimilar(img1shape, img2shape))
            {
                Logger.GetLogger().LogDebug("Images' shapes are not similar"+" ("+img1.Width+"x"+img1.Height+" and "+img2.Width+"x"+img2.Height+")" + " => 0% match");
                return 0;
            }
            else
            {
                // img1's grid is used for both images, so both arrays have the same dimensions, as
                // GetDifferences requires.
                var aspectRatio = img1shape;
                var img1GrayscaleValues = GetGrayScaleValues(img1, aspectRatio[0], aspectRatio[1]);
                var img2GrayscaleValues = GetGrayScaleValues(img2, aspectRatio[0], aspectRatio[1]);
                var differences = GetDifferences(img1GrayscaleValues, img2GrayscaleValues);
                var diffCount = GetDifferenceCount(differences);
                Logger.GetLogger().LogDebug($"Found {diffCount} differences in {((aspectRatio[1] * aspectRatio[0]))}");
                // For a 1920x1080 first image the grid is 120x67, or 8040 cells; 500 differing
                // cells give 100 - 50000/8040 = 100 - 6 = 94.
                return 100 - ((100 * diffCount) / ((aspectRatio[1] * aspectRatio[0])));
            }
        }


        /// <summary>
        /// Gets a hash of the Bitmap
        /// </summary>
        public static int GetHash(Image img)
        {
            unchecked
            {
                // Uses the same downscaling as CompareImagesCustom, so the hash ignores detail
                // lost when shrinking.
                var aspectRatio = GetAspectRatio(img.Width, img.Height);
                var image = GetGrayScaleValues(img,aspectRatio[0],aspectRatio[1]);

                int hash = image.Length;
                foreach (byte b in image)
                {
                    // Arithmetic wraps on overflow inside the unchecked block; seeding with the
                    // cell count makes grids of different sizes start from different values.
                    hash = hash * 1899 + b;
                }
                return hash;
            }
        }

        /// <summary>
        /// Returns the number of positions where the array has a value greater than zero
        /// </summary>
        /// <param name="sourceArrays">byte[,]</param>
        /// <returns>int</returns>
        public static int GetDifferenceCount(byte[,] sourceArrays)
        {
            int hitCount = 0;
            for (int i = 0; i < sourceArrays.GetLength(0); i++)
            {
                for (int j = 0; j < sourceArrays.GetLength(1); j++)
                {
                    if (sourceArrays[i, j] != 0)
                    {
                        hitCount++;
                    }
                }
            }
            return hitCount;
        }

        /// <summary>
        /// Receives two arrays and returns a new array with the absolute difference
        /// between corresponding positions of both input arrays.
        /// Precondition: both arrays must have the same dimensions.
        /// Preconditions are not being explicitly checked in this method.
        /// </summary>
        /// <param name="firstGray">byte[,] - values to be compared with the second array.</param>
        /// <param name="secondGray">byte[,] - target values.</param>
        /// <returns>byte[,]</returns>
        private static byte[,] GetDifferences(byte[,] firstGray, byte[,] secondGray)
        {
            var result = new byte[firstGray.GetLength(0), firstGray.GetLength(1)];
            for (var j = 0; j < firstGray.GetLength(1); j++)
            {
                for (var i = 0; i < firstGray.GetLength(0); i++)
                {
                    // Each value is in 0..255, so the absolute difference always fits back in a
                    // byte.
                    result[i, j] = (byte)Math.Abs((firstGray[i, j] - secondGray[i, j]));
                }
            }
            return result;
        }

        /// <summary>
        /// Receives two aspect ratio values and returns a value indicating whether the given shapes are similar or not,
        /// based on a variable difference value.
        /// </summary>
        /// <param name="ratio1"></param>
        /// <param name="ratio2"></param>
        /// <returns></returns>
        public static bool ShapesAreSimilar(int[] ratio1, int[] ratio2)
        {
            // difference threshold between aspect ratio values
            var dif = Math.Abs(((double)ratio1[0] / ratio1[1]) - ((double)ratio2[0] / ratio2[1]));
            // Compares width/height quotients: 120/67 ≈ 1.791 and 160/90 ≈ 1.778 differ by about
            // 0.013, which is under 0.1, so they count as similar.
            return (dif < 0.1);
        }

        /// <summary>
        /// Returns a new bitmap in which each pixel's gray level is a weighted sum of red, green
        /// and blue, with alpha kept; pure red (255, 0, 0) becomes 54.
        /// </summary>
        private static Image GetGrayscaleVersion(Image original)
        {
            Bitmap image = new Bitmap(original);
            for (int y = 0; (y <= (image.Height - 1)); y++)
            {
                for (int x = 0; (x <= (image.Width - 1)); x++)
                {
                    Color pixel = image.GetPixel(x, y);

                    int avg = (int) (0.2126*pixel.R + 0.7152*pixel.G + 0.0722*pixel.B);

                    Color newPixel = Color.FromArgb(pixel.A, avg, avg, avg);
                    image.SetPixel(x, y, newPixel);
                }
            }
            return image;
        }

        /// <summary>
        /// Reads the red channel of the resized grayscale bitmap, which equals the gray level
        /// because all three channels were set alike; the array is indexed [column, row].
        /// </summary>
        private static byte[,] GetGrayScaleValues(Image image, int arrayColumns = 160, int arrayRows = 90)
        {
            using (var bitmap = (Bitmap)GetGrayscaleVersion(GetResizedVersion(image, arrayColumns, arrayRows)))
            {
                var grayValues = new byte[arrayColumns, arrayRows];
                for (int j = 0; j < arrayRows; j++)
                {
                    for (int i = 0; i < arrayColumns; i++)
                    {
                        grayValues[i, j] = (byte)Math.Abs(bitmap.GetPixel(i, j).R);
                    }
                }
                return grayValues;
            }
        }

        private static Image GetResizedVersion(Image original, int newWidth, int newHeight)
        {
            var newImage = new Bitmap(newWidth, newHeight);
            // draw new image on the graphics object
            using (var graphics = Graphics.FromImage(newImage))
            {
                graphics.SmoothingMode = SmoothingMode.Default;
                // Nearest-neighbor scaling copies source pixels instead of blending neighbors.
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(original, 0, 0, newWidth, newHeight);
            }
            return newImage;
        }

        /// <summary>
        /// Reduces the given dimensions by halving them until both are between 50 and 200,
        ///     or until one of them is below 50.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static int[] GetAspectRatio(int width, int height)
        {
            // 1920x1080 halves to 960x540, 480x270, 240x135 and then 120x67, which is in range.
            // 400x60 stops at 200x30 because 30 is below 50. Integer division drops remainders at
            // each step.
            if (IsInRange(width, height) || IsBelowRange(width, height))
            {
                List<int> ratio = new List<int> { width, height };
                return ratio.ToArray();
            }
            return GetAspectRatio(width / 2, height / 2);
        }


        private static bool IsInRange(int width, int height)
        {
            return (width >= 50 &&
                    width <= 200 &&
                    height >= 50 && 
                    height <= 200);
        }

        private static bool IsBelowRange(int width, int height)
        {
            return width < 50 ||
                   height < 50;
        }

        internal static Image ScreenshotToImage(Screenshot screenshot)
        {
            // The stream must remain open for the lifetime of the returned image.
            var memoryStream = new MemoryStream(screenshot.AsByteArray);
            return Image.FromStream(memoryStream);
        }

        /// <summary>
        /// Returns null for any value outside the enum.
        /// </summary>
        internal static ImageFormat TransformToImageFormat(int originalFormat)
        {
            switch (originalFormat)
            {
                case (int)ScreenshotImageFormat.Png:
                    return ImageFormat.Png;
                case (int)ScreenshotImageFormat.Jpeg:
                    return ImageFormat.Jpeg;
                case (int)ScreenshotImageFormat.Gif:
                    return ImageFormat.Gif;
                case (int)ScreenshotImageFormat.Tiff:
                    return ImageFormat.Tiff;
                case (int)ScreenshotImageFormat.Bmp:
                    return ImageFormat.Bmp;
                default:
                    return null;
            }
        }

        /// <summary>
        /// PNG goes to Selenium's own SaveAsFile; the two-argument call resolves to the Screenshot
        /// instance method, not back to this extension. Other formats decode the PNG screenshot
        /// bytes with System.Drawing and re-encode them in the requested format.
        /// </summary>
        internal static void SaveAsFile(this Screenshot screenshot, string path, ScreenshotImageFormat format)
        {
            if (format == ScreenshotImageFormat.Png) screenshot.SaveAsFile(path);
            else using (var stream = new MemoryStream(screenshot.AsByteArray)) using (Image image = Image.FromStream(stream)) image.Save(path, TransformToImageFormat((int)format));
        }

        /// <summary>
        /// Takes an extension with its leading dot, as Path.GetExtension returns it, and matches it
        /// case-insensitively. ".jpg" and ".jpeg" both map to Jpeg, and anything else throws
        /// ArgumentException.
        /// </summary>
        internal static ScreenshotImageFormat GetFormat (string format)
        {
            switch (format.ToLower()){
                case ".png":
                    return ScreenshotImageFormat.Png;
                case ".jpg":
                case ".jpeg":
                    return ScreenshotImageFormat.Jpeg;
                case ".tiff":
                    return ScreenshotImageFormat.Tiff;
                case ".gif":
                    return ScreenshotImageFormat.Gif;
                case ".bmp":
                    return ScreenshotImageFormat.Bmp;
                default:
                    throw new ArgumentException("Unsupported format: " + format);
            }
        }

    }
}
