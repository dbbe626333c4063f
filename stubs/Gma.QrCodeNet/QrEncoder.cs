// Stand-in for Gma.QrCodeNet's encoder (not served): the members the code calls, handing the
// encoding on to QRCoder.
using System.Collections;
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    public enum ErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }

    public class QrEncoder
    {
        readonly ErrorCorrectionLevel level;

        public QrEncoder(ErrorCorrectionLevel level)
        {
            this.level = level;
        }

        public QrCode Encode(string content)
        {
            using (var generator = new QRCodeGenerator())
            {
                var data = generator.CreateQrCode(content, (QRCodeGenerator.ECCLevel)level);
                return new QrCode(new BitMatrix(data));
            }
        }
    }

    public class QrCode
    {
        public QrCode(BitMatrix matrix)
        {
            Matrix = matrix;
        }

        public BitMatrix Matrix { get; }
    }

    /// <summary>
    /// The dark/light modules of the code, without a quiet zone.
    /// </summary>
    public class BitMatrix
    {
        const int QuietZone = 4;
        readonly QRCodeData data;

        public BitMatrix(QRCodeData data)
        {
            this.data = data;
        }

        public int Width => data.ModuleMatrix.Count - 2 * QuietZone;

        public bool this[int i, int j] => ((BitArray)data.ModuleMatrix[j + QuietZone])[i + QuietZone];
    }
}
