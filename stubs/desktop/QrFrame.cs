// Stands in for the desktop program, which is not in this repo: the pairing QR code it shows,
// written as the greyscale frame that the phone's stand-in camera is shown.
using ZXing;
using ZXing.QrCode;

namespace Sydalin.Share.Desktop
{
    public static class QrFrame
    {
        /// <summary>Writes the text as a QR code into a binary PGM file (P5, 8 bits).</summary>
        public static void Write(string text, string path)
        {
            var qr = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 300, 300);
            using var pgm = File.Create(path);
            pgm.Write(System.Text.Encoding.ASCII.GetBytes($"P5\n{qr.Width} {qr.Height}\n255\n"));
            for (int y = 0; y < qr.Height; y++)
            {
                for (int x = 0; x < qr.Width; x++)
                {
                    pgm.WriteByte(qr[x, y] ? (byte)0 : (byte)255);
                }
            }
        }
    }
}
