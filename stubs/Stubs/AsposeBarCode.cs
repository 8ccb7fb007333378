// Stand-in for Aspose.BarCode (not served by any registry here): the reader that D1.Code39.ProcessMethod2
// calls, handing the decoding on to ZXing.Net.
using System.Drawing;

namespace Aspose.BarCode.BarCodeRecognition
{
    public class BarCodeReader
    {
        private readonly Bitmap bitmap;
        private ZXing.Result result;

        public BarCodeReader(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        /// <summary>Decodes the next barcode of the image; false when none is found.</summary>
        public bool Read()
        {
            if (result != null)
            {
                return false;
            }
            result = new ZXing.BarcodeReader { Options = { TryHarder = true } }.Decode(bitmap);
            return result != null;
        }

        public string GetCodeText()
        {
            return result?.Text ?? "";
        }
    }
}
