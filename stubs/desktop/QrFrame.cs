// Stands in for the desktop program, which is not in this repo: the pairing QR code it shows,
// written as the greyscale frame that the phone's stand-in camera is shown.
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace Sydalin.Share.Desktop
{
    public static class QrFrame
    {
        /// <summary>
        /// Writes the text as a QR code into a binary PGM file (P5, 8 bits). ZXing misreads about
        /// one perfectly sharp code in a thousand (its data draws a false finder pattern), and the
        /// stand-in camera shows one frame where a real one shows many, so the frame written is
        /// that of the first error correction level whose code ZXing reads back.
        /// </summary>
        public static void Write(string text, string path)
        {
            var levels = new[] { ErrorCorrectionLevel.L, ErrorCorrectionLevel.M, ErrorCorrectionLevel.Q, ErrorCorrectionLevel.H };
            foreach (var level in levels)
            {
                var qr = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 300, 300, new Dictionary<EncodeHintType, object> { [EncodeHintType.ERROR_CORRECTION] = level });
                var frame = new byte[qr.Width * qr.Height];
                for (int y = 0; y < qr.Height; y++)
                {
                    for (int x = 0; x < qr.Width; x++)
                    {
                        frame[y * qr.Width + x] = qr[x, y] ? (byte)0 : (byte)255;
                    }
                }
                var source = new PlanarYUVLuminanceSource(frame, qr.Width, qr.Height, 0, 0, qr.Width, qr.Height, false);
                var read = new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source)), new Dictionary<DecodeHintType, object> { [DecodeHintType.TRY_HARDER] = true });
                if (read?.Text == text || level == levels.Last())
                {
                    using var pgm = File.Create(path);
                    pgm.Write(System.Text.Encoding.ASCII.GetBytes($"P5\n{qr.Width} {qr.Height}\n255\n"));
                    pgm.Write(frame);
                    return;
                }
            }
        }
    }
}
