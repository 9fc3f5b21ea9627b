/*
 * Runs audio samples one at a time through a filter made of two second-order recursive sections in
 * series, with coefficient sets for four sampling rates. The constructor copies the set matching
 * the given rate from the public static fields IIR_8K to IIR_44K. It also zeroes the two section
 * states. CalcurateIIR then reads and updates those states on every call, so samples must be
 * passed in stream order. Init clears the states before an unrelated stream is filtered.
 */
namespace AppCommon.SoundLogic
{
    /// <summary>
    /// IIRフィルタクラス
    /// </summary>
    public class CIIRFilter
    {
        #region 定数宣言

        /// <summary>
        /// フィルタ係数
        /// </summary>
        public struct IIR_FILTER_FACTOR
        {
            /// <summary>
            /// A1 and A2 weight the two stored values in the recursive part, and B1 and B2 weight
            /// them in the output. The output's own term has a fixed weight of 1.
            /// </summary>
            public double A1;
            public double A2;
            public double B1;
            public double B2;
            public IIR_FILTER_FACTOR(double a1, double a2, double b1, double b2) { A1 = a1; A2 = a2; B1 = b1; B2 = b2; }
        }

        /// <summary>
        /// 周波数別フィルタ係数
        /// </summary>
        public struct IIR_FACTOR
        {
            /// <summary>
            /// CM1 is used for the first section and CM2 for the second. G0 scales the input before
            /// CM1. Fs is not read by the filter code.
            /// </summary>
            public IIR_FILTER_FACTOR CM1;
            public IIR_FILTER_FACTOR CM2;
            public double G0;
            public int Fs;

            public IIR_FACTOR(IIR_FILTER_FACTOR cm1, IIR_FILTER_FACTOR cm2, double g0, int fs) { CM1 = cm1; CM2 = cm2; G0 = g0; Fs = fs; }
        }

        /// <summary>
        /// フィルタ内部状態
        /// </summary>
        public struct IIR_FILTER_UN
        {
            /// <summary>
            /// UN1 holds the section's intermediate value from the previous sample, and UN2 holds
            /// the one before that.
            /// </summary>
            public double UN1;
            public double UN2;
            public IIR_FILTER_UN(double un1, double un2) { UN1 = un1; UN2 = un2; }
        }
        #endregion

        #region プライベート変数定義

        /// <summary>
        /// 使用するフィルタ係数
        /// </summary>
        private IIR_FACTOR IIRFactor;

        /// <summary>
        /// １段目の内部状態
        /// </summary>
        private IIR_FILTER_UN IIR_UN1;

        /// <summary>
        /// ２段目の内部状態
        /// </summary>
        private IIR_FILTER_UN IIR_UN2;

        /// <summary>
        /// 変換後サンプル数
        /// </summary>
        public int ConvertSamplingBase = 44100 * 160;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fs">サンプリング周波数</param>
        public CIIRFilter(CWaveHeader.Frequency fs)
        {
            // Assigning the struct copies it, so later changes to a static set do not reach an
            // existing filter. Any rate other than these four leaves every factor at zero, making
            // G0 zero and every output 0.
            switch (fs)
            {
                case CWaveHeader.Frequency.F8:
                    IIRFactor = IIR_8K;
                    break;
                case CWaveHeader.Frequency.F16:
                    IIRFactor = IIR_16K;
                    break;
                case CWaveHeader.Frequency.F22:
                    IIRFactor = IIR_22K;
                    break;
                case CWaveHeader.Frequency.F44:
                    IIRFactor = IIR_44K;
                    break;
            }
            IIR_UN1 = new IIR_FILTER_UN(0.0d, 0.0d);
            IIR_UN2 = new IIR_FILTER_UN(0.0d, 0.0d);
        }

        /// <summary>
        /// 内部状態の初期化
        /// </summary>
        public void Init()
        {
            // Without this reset, the first outputs of a new stream would still carry values from
            // the end of the previous one.
            IIR_UN1.UN1 = 0.0d;
            IIR_UN1.UN2 = 0.0d;

            IIR_UN2.UN1 = 0.0d;
            IIR_UN2.UN2 = 0.0d;
        }


        /// <summary>
        /// フィルタ計算
        /// </summary>
        /// <param name="x">入力値</param>
        /// <returns>出力値</returns>
        public double CalcurateIIR(double x)
        {
            double	tmp;
            double	ret;
            double	un11, un12, un21, un22;

            // State is read into locals, updated, and written back at the end, so one call
            // advances each section by one sample.
            un11 = IIR_UN1.UN1;
            un12 = IIR_UN1.UN2;
            un21 = IIR_UN2.UN1;
            un22 = IIR_UN2.UN2;
            // Worked example with the 8 kHz set after Init: x = 100 gives ret ≈ 0.998. Both
            // sections' states are zero, so each passes that value through and the first output is
            // about 0.998.
            ret = x * IIRFactor.G0;
            tmp = IIRFactor.CM1.A1 * un11 + IIRFactor.CM1.A2 * un12 + ret;
            ret = tmp + IIRFactor.CM1.B1 * un11 + IIRFactor.CM1.B2 * un12;
            un12 = un11;
            un11 = tmp;

            // The first section's output becomes the second section's input, which makes the two
            // sections a cascade.
            tmp = IIRFactor.CM2.A1 * un21 + IIRFactor.CM2.A2 * un22 + ret;
            ret = tmp + IIRFactor.CM2.B1 * un21 + IIRFactor.CM2.B2 * un22;
            un22 = un21;
            un21 = tmp;

            IIR_UN2.UN1 = un21;
            IIR_UN2.UN2 = un22;

            IIR_UN1.UN1 = un11;
            IIR_UN1.UN2 = un12;

            return ret;
        }

        /// <summary>
        /// 8kHz 用係数
        /// </summary>
        public static IIR_FACTOR IIR_8K = new IIR_FACTOR(
                new IIR_FILTER_FACTOR(1.9967686968, -0.99677436839, -1.9998108405, 1),
                new IIR_FILTER_FACTOR(1.9990184701, -0.9990319293 , -1.9999618241, 1),
                0.0099795255833, 8000);

        /// <summary>
        /// 16kHz 用係数
        /// </summary>
        public static IIR_FACTOR IIR_16K = new IIR_FACTOR(
                new IIR_FILTER_FACTOR(1.9935364816,-0.99355913172, -1.9992434646, 1),
                new IIR_FILTER_FACTOR(1.998010998, -0.9980648087 , -1.9998472996, 1),
                0.0099602240973, 16000);

        /// <summary>
        /// 22.05kHz 用係数
        /// </summary>
        public static IIR_FACTOR IIR_22K = new IIR_FACTOR(
                new IIR_FILTER_FACTOR(1.9911117286, -0.9911544999,  -1.9985699055, 1),
                new IIR_FILTER_FACTOR(1.9972384005, -0.99734009896, -1.9997113085, 1),
                0.0099464447885, 22050);

        /// <summary>
        /// 44.1kHz 用係数
        /// </summary>
        public static IIR_FACTOR IIR_44K = new IIR_FACTOR(
                new IIR_FILTER_FACTOR(1.9822167074, -0.98238704192, -1.9942854771, 1),
                new IIR_FILTER_FACTOR(1.9942812992, -0.99468754119, -1.9988454286, 1),
                0.0099011745348, 44100);
    }
}
