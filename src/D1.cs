/*
 * Holds the image region to read a barcode from, loaded from data/D1.json beside the assembly, and
 * decodes the barcode inside that region. Load deserializes the settings or returns defaults. The
 * nested Code39 class crops the region, converts it to grayscale and binarizes it with Otsu's
 * threshold. ProcessMethod2 then hands the result to Aspose's BarCodeReader, while ProcessMethod1
 * reads one pixel row itself and looks up its run widths in a shared table.
 */
using Aspose.BarCode.BarCodeRecognition;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace SelmeLia
{
    public class D1
    {
        /// <summary>
        /// Resolved from the assembly's own location, so the data folder is found regardless of the
        /// working directory.
        /// </summary>
        public static string JsonPath = Path.GetDirectoryName(new Uri(typeof(D1).Assembly.CodeBase).LocalPath) + Path.DirectorySeparatorChar + "data";
        public static D1 Load() //靜態方法=>設定解析圖片時ROI位置
        {
            if (File.Exists(JsonPath + Path.DirectorySeparatorChar + "D1.json"))
            {
                using (StreamReader file = new StreamReader(JsonPath + Path.DirectorySeparatorChar + "D1.json"))
                {
                    D1 d1 = JsonConvert.DeserializeObject<D1>(file.ReadToEnd()); //解析Json檔
                    file.Close();

                    return d1;
                }
            }
            else
            {
                // With no JSON file the defaults apply, including a newly constructed ROI.
                return new D1();
            }
        }
        public class Code39
        {
            /// <summary>
            /// Shared by all instances. ProcessMethod1 matches the outer key against the four
            /// digits built from light runs and the inner key against the five digits built from
            /// dark runs.
            /// </summary>
            public static Dictionary<string, Dictionary<string, string>> Decode = new Dictionary<string, Dictionary<string, string>>();

            public Code39()
            {
                // The table is filled only once; later instances find it populated and return
                // early.
                if (Decode.Count > 0) return;

                Decode.Add("0100", new Dictionary<string, string>{{ "10001", "1"}, { "01001", "2" }, { "11000", "3" }, { "00101", "4" }, { "10100", "5" }, { "01100", "6" }, { "00011", "7" }, { "10010", "8" }, { "01010", "9" }, { "00110", "0" } });
                Decode.Add("0010", new Dictionary<string, string>{{ "10001", "A"}, { "01001", "B" }, { "11000", "C" }, { "00101", "D" }, { "10100", "E" }, { "01100", "F" }, { "00011", "G" }, { "10010", "H" }, { "01010", "I" }, { "00110", "J" } });
                Decode.Add("0001", new Dictionary<string, string>{{ "10001", "K"}, { "01001", "L" }, { "11000", "M" }, { "00101", "N" }, { "10100", "O" }, { "01100", "P" }, { "00011", "Q" }, { "10010", "R" }, { "01010", "S" }, { "00110", "T" } });
                Decode.Add("1000", new Dictionary<string, string>{{ "10001", "U"}, { "01001", "V" }, { "11000", "W" }, { "00101", "X" }, { "10100", "Y" }, { "01100", "Z" }, { "00011", "-" }, { "10010", "." }, { "01010", " " }, { "00110", "$" } });
                Decode.Add("1110", new Dictionary<string, string> { { "00000", "$" } });
                Decode.Add("1101", new Dictionary<string, string> { { "00000", "/" } });
                Decode.Add("1011", new Dictionary<string, string> { { "00000", "+" } });
                Decode.Add("0111", new Dictionary<string, string> { { "00000", "%" } });
            }

            public string ProcessMethod2(ROI roi, Bitmap bmp)
            {
                Rectangle rect = new Rectangle(roi.X, roi.Y, roi.Width, roi.Height);
                // The ROI rectangle must lie within the bitmap for the crop to succeed.
                Image<Bgr, byte> image = new Image<Bgr, byte>(bmp.Clone(rect, bmp.PixelFormat));
                Image<Gray, byte> img = image.Convert<Gray, byte>();
                // With Otsu the threshold argument 0 is ignored and the level is chosen from the
                // image, leaving every pixel at 0 or 255.
                CvInvoke.Threshold(img, img, 0, 255, ThresholdType.Otsu);
                BarCodeReader codeReader = new BarCodeReader(img.Bitmap);

                // Returns the first recognised code's text, or an empty string when nothing is
                // read.
                if (codeReader.Read())
                    return codeReader.GetCodeText();
                else
                    return "";
            }

            public string ProcessMethod1(ROI roi, Bitmap bmp)
            {
                Rectangle rect = new Rectangle(roi.X, roi.Y, roi.Width, roi.Height);
                Image<Bgr, byte> image = new Image<Bgr, byte>(bmp.Clone(rect, bmp.PixelFormat));
                Image<Gray, byte> img = image.Convert<Gray, byte>();
                CvInvoke.Threshold(img, img, 0, 255, ThresholdType.Otsu);

                int rows = img.Rows;
                int cols = img.Cols;

                int Startline = 0;
                int Endline = cols;

                // Scans columns inward from both sides to find the first and last columns holding
                // any dark pixel. A dark pixel in column 0 leaves Startline at 0, which the check
                // also treats as not yet found.
                for (int i = 0; i < cols / 2; i++)
                {
                    for (int j = 0; j < rows; j++)
                    {
                        if (img.Data[j, i, 0] == 0 && Startline == 0)
                        {
                            Startline = i;
                        }
                        if (img.Data[j, cols - i - 1, 0] == 0 && Endline == cols)
                        {
                            Endline = cols - i - 1;
                        }
                    }
                }

                // Only the middle pixel row is sampled, as 1 for light and 0 for dark.
                int[] bitStr = new int[cols];

                for (int i = 0; i < cols; i++)
                {
                    bitStr[i] = img.Data[rows / 2, i, 0];
                    bitStr[i] = bitStr[i] > 0 ? 1 : 0;
                }

                string code = string.Empty;
                int x = 0;

                while (x < cols)
                {
                    string spaceStr = string.Empty;
                    string barStr = string.Empty;
                    int ws = 0;
                    int bs = 0;
                    // Light pixels before a character are skipped, and a dark pixel starts reading
                    // one character.
                    if (bitStr[x] == 0)
                    {
                        // Reads until five dark runs and four light runs are recorded. A run is
                        // scored only when the opposite colour starts: longer than (Endline -
                        // Startline) / 99 pixels gives 1, otherwise 0. With a span of 396 pixels
                        // the limit is 4, so a 5-pixel run gives 1 and a 3-pixel run gives 0.
                        while ((spaceStr.Length < 5 || barStr.Length < 4) && x < cols)
                        {
                            if (bitStr[x] == 0)
                            {
                                if (ws > (Endline - Startline) / 99)
                                {
                                    barStr += "1";
                                    ws = 0;
                                }
                                if (ws > 0)
                                {
                                    barStr += "0";
                                    ws = 0;
                                }
                                bs++;
                            }
                            else
                            {
                                if (bs > (Endline - Startline) / 99)
                                {
                                    spaceStr += "1";
                                    bs = 0;
                                }
                                if (bs > 0)
                                {
                                    spaceStr += "0";
                                    bs = 0;
                                }
                                ws++;
                            }
                            x++;
                        }
                        // Any pattern missing from the table, including a character cut short at
                        // the image edge, yields "?".
                        code += Decode.ContainsKey(barStr) ? Decode[barStr].ContainsKey(spaceStr) ? Decode[barStr][spaceStr] : "?" : "?";
                    }
                    else
                        x++;
                }

                return code;
            }
        }

        /// <summary>
        /// Its X, Y, Width and Height give the crop rectangle used by both decoding methods.
        /// </summary>
        public ROI ROI { get; set; } = new ROI();
    }
}
