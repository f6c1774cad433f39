// Stand-in for ThoughtWorks.QRCode (QRCodeEncoder): only the members QRCodeHelper calls, handing on to QRCoder.
// QRCodeVersion 0 = automatic; QRCodeScale = pixels per module.
using System.Drawing;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            BYTE
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H
        }

        public QRCodeEncoder()
        {
            QRCodeEncodeMode = ENCODE_MODE.BYTE;
            QRCodeErrorCorrect = ERROR_CORRECTION.M;
            QRCodeScale = 4;
            QRCodeVersion = 0;
        }

        public ENCODE_MODE QRCodeEncodeMode { get; set; }

        public int QRCodeScale { get; set; }

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; }

        public int QRCodeVersion { get; set; }

        /// <summary>
        /// QRCodeEncodeMode is never read here. QRCoder chooses the data mode from the content,
        /// whereas ThoughtWorks encodes in the mode that was set.
        /// </summary>
        public Bitmap Encode(string content)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, EccLevel(), false, false,
                QRCodeGenerator.EciMode.Default, QRCodeVersion > 0 ? QRCodeVersion : -1))
            using (QRCoder.QRCode code = new QRCoder.QRCode(data))
            {
                return code.GetGraphic(QRCodeScale > 0 ? QRCodeScale : 1);
            }
        }

        private QRCodeGenerator.ECCLevel EccLevel()
        {
            switch (QRCodeErrorCorrect)
            {
                case ERROR_CORRECTION.L: return QRCodeGenerator.ECCLevel.L;
                case ERROR_CORRECTION.Q: return QRCodeGenerator.ECCLevel.Q;
                case ERROR_CORRECTION.H: return QRCodeGenerator.ECCLevel.H;
                default: return QRCodeGenerator.ECCLevel.M;
            }
        }
    }
}
