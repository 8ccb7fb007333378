// Stand-in for Emgu.CV (not served by any registry here): only the members that SelmeLia calls,
// for 8-bit images: Image<Bgr, byte> from a Bitmap, its Gray conversion, its pixels, and Otsu's threshold.
using System;
using System.Drawing;

namespace Emgu.CV.Structure
{
    public struct Bgr { }

    public struct Gray { }
}

namespace Emgu.CV.CvEnum
{
    public enum ThresholdType
    {
        Binary = 0,
        Otsu = 8,
    }
}

namespace Emgu.CV
{
    using Emgu.CV.CvEnum;
    using Emgu.CV.Structure;

    /// <summary>
    /// Data is always byte[,,] here whatever TDepth is, whereas Emgu CV's Image holds a TDepth[,,].
    /// So only 8-bit images work in this stub.
    /// </summary>
    public class Image<TColor, TDepth> where TColor : struct where TDepth : struct
    {
        /// <summary>Pixels as [row, column, channel]; Bgr has the channels blue, green, red, Gray one.</summary>
        public byte[,,] Data { get; }

        public int Rows => Data.GetLength(0);

        public int Cols => Data.GetLength(1);

        private static int Channels => typeof(TColor) == typeof(Gray) ? 1 : 3;

        private Image(int rows, int cols)
        {
            Data = new byte[rows, cols, Channels];
        }

        public Image(Bitmap bitmap) : this(bitmap.Height, bitmap.Width)
        {
            for (int row = 0; row < Rows; row++)
            {
                for (int col = 0; col < Cols; col++)
                {
                    Color color = bitmap.GetPixel(col, row);
                    if (Channels == 1)
                    {
                        Data[row, col, 0] = Luminance(color.B, color.G, color.R);
                    }
                    else
                    {
                        Data[row, col, 0] = color.B;
                        Data[row, col, 1] = color.G;
                        Data[row, col, 2] = color.R;
                    }
                }
            }
        }

        private static byte Luminance(byte blue, byte green, byte red)
        {
            return (byte)Math.Round(0.114 * blue + 0.587 * green + 0.299 * red);
        }

        public Image<TOtherColor, TOtherDepth> Convert<TOtherColor, TOtherDepth>() where TOtherColor : struct where TOtherDepth : struct
        {
            Image<TOtherColor, TOtherDepth> image = new Image<TOtherColor, TOtherDepth>(Rows, Cols);
            for (int row = 0; row < Rows; row++)
            {
                for (int col = 0; col < Cols; col++)
                {
                    byte gray = Channels == 1 ? Data[row, col, 0] : Luminance(Data[row, col, 0], Data[row, col, 1], Data[row, col, 2]);
                    for (int channel = 0; channel < Image<TOtherColor, TOtherDepth>.Channels; channel++)
                    {
                        image.Data[row, col, channel] = Channels == 1 || image.Data.GetLength(2) == 1 ? gray : Data[row, col, channel];
                    }
                }
            }
            return image;
        }

        public Bitmap Bitmap
        {
            get
            {
                Bitmap bitmap = new Bitmap(Cols, Rows);
                for (int row = 0; row < Rows; row++)
                {
                    for (int col = 0; col < Cols; col++)
                    {
                        bitmap.SetPixel(col, row, Channels == 1
                            ? Color.FromArgb(Data[row, col, 0], Data[row, col, 0], Data[row, col, 0])
                            : Color.FromArgb(Data[row, col, 2], Data[row, col, 1], Data[row, col, 0]));
                    }
                }
                return bitmap;
            }
        }
    }

    public static class CvInvoke
    {
        /// <summary>
        /// Sets each pixel above the threshold to maxValue and the others to 0. With ThresholdType.Otsu the
        /// threshold is computed by Otsu's method from the source's histogram and returned.
        /// </summary>
        public static double Threshold(Image<Gray, byte> src, Image<Gray, byte> dst, double threshold, double maxValue, ThresholdType thresholdType)
        {
            // Only the Otsu bit of thresholdType is read, and every other type acts as Binary
            // here. OpenCV also carries out inverse, truncating and to-zero thresholds.
            if ((thresholdType & ThresholdType.Otsu) != 0)
            {
                threshold = Otsu(src);
            }

            for (int row = 0; row < src.Rows; row++)
            {
                for (int col = 0; col < src.Cols; col++)
                {
                    dst.Data[row, col, 0] = src.Data[row, col, 0] > threshold ? (byte)maxValue : (byte)0;
                }
            }
            return threshold;
        }

        private static int Otsu(Image<Gray, byte> image)
        {
            long[] histogram = new long[256];
            foreach (byte value in image.Data)
            {
                histogram[value]++;
            }

            long total = image.Data.Length;
            double sum = 0;
            for (int i = 0; i < 256; i++)
            {
                sum += i * (double)histogram[i];
            }

            double sumBelow = 0, bestVariance = -1;
            long below = 0;
            int best = 0;
            for (int t = 0; t < 256; t++)
            {
                below += histogram[t];
                if (below == 0) continue;
                long above = total - below;
                if (above == 0) break;

                sumBelow += t * (double)histogram[t];
                double meanBelow = sumBelow / below;
                double meanAbove = (sum - sumBelow) / above;
                double variance = (double)below * above * (meanBelow - meanAbove) * (meanBelow - meanAbove);
                if (variance > bestVariance)
                {
                    bestVariance = variance;
                    best = t;
                }
            }
            return best;
        }
    }
}
