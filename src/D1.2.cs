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
        static D1()
        {
            string directory = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            JsonPath = String.Format("{0}{1}data", directory, Path.DirectorySeparatorChar);
        }

        public class Code39
        {
            public static Dictionary<string, Dictionary<string, string>> Decode = new Dictionary<string, Dictionary<string, string>>();

            public Code39()
            {
                if (Decode.Count > 0) return;

                Decode.Add("0100", new Dictionary<string, string>() { { "10001", "1" }, { "01001", "2" }, { "11000", "3" }, { "00101", "4" }, { "10100", "5" }, { "01100", "6" }, { "00011", "7" }, { "10010", "8" }, { "01010", "9" }, { "00110", "0" } });
                Decode.Add("0010", new Dictionary<string, string>() { { "10001", "A" }, { "01001", "B" }, { "11000", "C" }, { "00101", "D" }, { "10100", "E" }, { "01100", "F" }, { "00011", "G" }, { "10010", "H" }, { "01010", "I" }, { "00110", "J" } });
                Decode.Add("0001", new Dictionary<string, string>() { { "10001", "K" }, { "01001", "L" }, { "11000", "M" }, { "00101", "N" }, { "10100", "O" }, { "01100", "P" }, { "00011", "Q" }, { "10010", "R" }, { "01010", "S" }, { "00110", "T" } });
                Decode.Add("1000", new Dictionary<string, string>() { { "10001", "U" }, { "01001", "V" }, { "11000", "W" }, { "00101", "X" }, { "10100", "Y" }, { "01100", "Z" }, { "00011", "-" }, { "10010", "." }, { "01010", " " }, { "00110", "$" } });
                Decode.Add("1110", new Dictionary<string, string>() { { "00000", "$" } });
                Decode.Add("1101", new Dictionary<string, string>() { { "00000", "/" } });
                Decode.Add("1011", new Dictionary<string, string>() { { "00000", "+" } });
                Decode.Add("0111", new Dictionary<string, string>() { { "00000", "%" } });
            }

            public string ProcessMethod2(ROI roi, Bitmap bmp)
            {
                // method 2 start
                Rectangle crop = new Rectangle(roi.X, roi.Y, roi.Width, roi.Height);
                var image = new Image<Bgr, byte>(bmp.Clone(crop, bmp.PixelFormat));
                var imgg = image.Convert<Gray, byte>();
                CvInvoke.Threshold(imgg, imgg, 0, 255, ThresholdType.Otsu);
                var reader2 = new BarCodeReader(imgg.Bitmap);

                if (reader2.Read())
                {
                    return reader2.GetCodeText();
                }
                else
                {
                    return "";
                }
                // method 2 end
            }

            public string ProcessMethod1(ROI roi, Bitmap bmp)
            {
                Rectangle crop = new Rectangle(roi.X, roi.Y, roi.Width, roi.Height);
                var image = new Image<Bgr, byte>(bmp.Clone(crop, bmp.PixelFormat));
                var imgg = image.Convert<Gray, byte>();
                CvInvoke.Threshold(imgg, imgg, 0, 255, ThresholdType.Otsu);

                int top = imgg.Rows;
                int right = imgg.Cols;
                int left = 0;
                int bottom = right;

                int c = 0;
                int[] pixels = new int[right];
                string result = string.Empty;

                for (int n = 0; n < right / 2; n++)
                {
                    for (int z = 0; z < top; z++)
                    {
                        if (imgg.Data[z, n, 0] == 0 && left == 0)
                        {
                            left = n;
                        }

                        if (imgg.Data[z, right - n - 1, 0] == 0 && bottom == right)
                        {
                            bottom = right - n - 1;
                        }
                    }
                }

                for (int v = 0; v < right; v++)
                {
                    pixels[v] = imgg.Data[top / 2, v, 0];
                    pixels[v] = pixels[v] > 0 ? 1 : 0;
                }

                // 此處開始使用字符分割 使用的是
                // NarrowBarWiden
                while (c < right)
                {
                    string a = string.Empty;
                    string b = string.Empty;
                    int x = 0;
                    int y = 0;

                    if (pixels[c] == 0)
                    {
                        while ((a.Length < 5 || b.Length < 4) && c < right)
                        {
                            if (pixels[c] == 0)
                            {
                                if (x > ((bottom - left) / 99))
                                {
                                    b += "1";
                                    x = 0;
                                }

                                if (x > 0)
                                {
                                    b += "0";
                                    x = 0;
                                }
                                y++;
                            }
                            else
                            {
                                if (y > ((bottom - left) / 99))
                                {
                                    a += "1";
                                    y = 0;
                                }
                                if (y > 0)
                                {
                                    a += "0";
                                    y = 0;
                                }
                                x++;
                            }

                            c++;
                        }

                        result += Decode.ContainsKey(b) ? (Decode[b].ContainsKey(a) ? Decode[b][a] : "?") : "?";
                    }
                    else
                    {
                        c++;
                    }
                }
                return result;
            }
        }

        public ROI ROI { get; set; } = new ROI();

        public static D1 Load()
        {
            if (File.Exists(String.Format("{0}{1}D1.json", JsonPath, Path.DirectorySeparatorChar)))
            {
                StreamReader reader = new StreamReader(String.Format("{0}{1}D1.json", JsonPath, Path.DirectorySeparatorChar));
                D1 d1 = JsonConvert.DeserializeObject<D1>(reader.ReadToEnd());
                reader.Close();
                return d1;
            }
            else
            {
                return new D1();
            }
        }

        public static string JsonPath;
    }
}
