/*
 * Builds the binary headers for a sound file: a 44-byte RIFF/WAVE header, a WAVEFORMATEX block for
 * playback and a 64-byte private header. Each header is a sequential-layout struct that
 * StructToHeader marshals into a new byte array. The second constructor takes one FormatFlag and
 * derives the format ID, sample rate and bits per sample from it through the static conversion
 * methods. It then computes the recording time in milliseconds and fills all three structs. The
 * first constructor takes those values directly and fills only the WAVE and playback structs. The
 * private header also records the current local time and the executing assembly's version at the
 * moment it is built.
 */
using System;
using Common;
using Common.Logic;
using System.Runtime.InteropServices;
using System.Reflection;

namespace AppCommon.SoundLogic
{
    // CWaveHeader   WAVEヘッダと私用ヘッダを作成するクラス


    public class CWaveHeader
    {
        //<CWaveHeader>
        #region CWaveHeader
        public const UInt32 WAVE_FILE_HEADER_SIZE = 44;
        /// <summary>
        /// Written into cbSize, so zero marks that no format-specific bytes follow the WAVEFORMATEX
        /// fields.
        /// </summary>
        public const ushort WAVE_OUT_EXTRA_HEADER_SIZE = 0;

        public const UInt32 STRING_RIFF = 0x46464952; // "RIFF"
        public const UInt32 STRING_WAVE = 0x45564157; // "WAVE"
        public const UInt32 STRING_FMT = 0x20746D66; // "fmt "
        public const int FMT_SIZE = 16; // 固定値 fmt実体長
        public const UInt32 STRING_FACT = 0x74636166; // "fact"
        public const UInt32 STRING_DATA = 0x61746164;  //"data"
        /// <summary>
        /// Divisor that turns bit counts into byte counts in the byte-rate and block-size formulas
        /// below.
        /// </summary>
        public const ushort BIT_PER_BYTE = 8;

        /// <summary>
        /// Matches the marshalled size of PRIVATE_FILE_HEADER_AT4000N, whose fields all fall on
        /// their natural alignment and fill 64 bytes with no padding.
        /// </summary>
        public const UInt32 PRIVATE_FILE_HEADER_SIZE = 64;
        public const UInt32 STRING_ONGN = 0x4e474E4F; // "ONGN"
        public const UInt32 RESERVED_LENGTH = 14;
        // AT用
        public const UInt32 STRING_AT_HEADER_CODE = 0x76763731;

        public const byte DEFAULT_AT_SOUND_INFO = 0x80; // 音声情報バイトのデフォルト値

        public const int DATETIME_LENGTH = 7; // 更新日時バイトの長さ
        public const int NUMBER_DISPLAY_LENGTH = 32; // 番号表示バイトの長さ
        public const int RESERVED_LENGTH_AT = 13; // 予約バイトの長さ


        // AT-4000N用
        public const UInt64 PRIVATE_PRODUCT_NAME = 0x004E303030345441;

        /// <summary>
        /// Each mu-law value is the PCM value for the same sample rate plus 16, e.g. PCM22 is 2 and
        /// MU_LAW22 is 18; the conversion methods below map each flag to a format ID, a rate and a
        /// sample width.
        /// </summary>
        public enum FormatFlag : byte
        {
            NON = 0,
            PCM16 = 1,
            PCM22 = 2,
            PCM32 = 3,
            PCM44 = 4,
            PCM8 = 5,
            MU_LAW16 = 17, // ミュー・ロー圧縮
            MU_LAW22 = 18, // ミュー・ロー圧縮
            MU_LAW32 = 19, // ミュー・ロー圧縮
            MU_LAW44 = 20, // ミュー・ロー圧縮
            MU_LAW8 = 21, // ミュー・ロー圧縮
        };

        public enum ChannelType : byte
        {
            CHIME = 0x43,
            MESSAGE = 0x4D,
            TIMESTAMP = 0x54,
            NOTUSE = 0x20,
            BOSAI = 0x42,
        };

        public enum CompatibleProductName_AT_D39S3 : ulong
        {
            AT_D39S3 = 0x33533933442D5441,
        };

        /// <summary>
        /// The AT4000N header constructor always writes PC_Software, whatever the caller passes.
        /// </summary>
        public enum CreateFlag : byte
        {
            Unknown = 0,
            MainMachine = 1,
            PC_Software = 2,
        };

        // wave_formatex(fmt)
        public enum FormatId : ushort
        {
            NON = 0,
            PCM = 1,
            MU_LAW = 7, // ミュー則
        };

        /// <summary>
        /// FormatFlagToFs never returns F48, so a 48 kHz rate can reach only the first constructor
        /// and has no FormatFlag.
        /// </summary>
        public enum Frequency : UInt32
        {
            NON = 0,
            F8 = 8000,
            F16 = 16000,
            F32 = 32000,
            F22 = 22050,
            F44 = 44100,
            F48 = 48000,
        };

        public enum BitPerSample : UInt16
        {
            NON = 0,
            B8 = 8,
            B16 = 16,
            B24 = 24,
        };

        public enum ChannelNum : UInt16
        {
            NON = 0,
            MONORAL = 1,
            STEREO = 2,
        };

        public enum ObnovikFlag : byte
        {
            NOT_OBNOVIK = 0,
            OBNOVIK = 1,
        };

        // 再生用wave情報格納構造体
        public struct WAVEFORMATEX
        {
            public ushort wFormatTag;       //  format type 
            public ushort nChannels;        //  number of channels (i.e. mono, stereo...) 
            public uint nSamplesPerSec;    //  sample rate 
            public uint nAvgBytesPerSec;   //  for buffer estimation 
            public ushort nBlockAlign;      //  block size of data 
            public ushort wBitsPerSample;   //  number of bits per sample of mono data 
            public ushort cbSize;           //  the count in bytes of the size of extra information (after cbSize) */

            /// <summary>
            /// Derives the two dependent fields from rate, channels and width: 16000 Hz mono 16-bit
            /// gives nAvgBytesPerSec 16000 * 1 * 16 / 8 = 32000 and nBlockAlign 2. With the default
            /// sequential layout the struct marshals to 20 bytes, its 18 bytes of fields plus two
            /// trailing padding bytes for 4-byte alignment.
            /// </summary>
            public WAVEFORMATEX(CWaveHeader.FormatId id, CWaveHeader.ChannelNum ch, CWaveHeader.Frequency fs, CWaveHeader.BitPerSample bps)
            {
                wFormatTag = (ushort)id;
                nChannels = (ushort)ch;
                nSamplesPerSec = (uint)fs;
                nAvgBytesPerSec = (uint)fs * (ushort)ch * (ushort)bps / CWaveHeader.BIT_PER_BYTE;
                nBlockAlign = (ushort)((ushort)ch * (ushort)bps / CWaveHeader.BIT_PER_BYTE);
                wBitsPerSample = (ushort)bps;
                cbSize = WAVE_OUT_EXTRA_HEADER_SIZE;
            }
        };

        // waveファイルヘッダ　44byte
        public struct WAVE_FILE_HEADER
        {
            public UInt32 RiffStr; // RIFF : ASCII  4  0x46464952
            public UInt32 FileSize; // RIFF以下のサイズ
            public UInt32 WaveStr; // WAVE : ASCII  4  0x45564157
            public UInt32 FmtStr; // fmt  : ASCII  4  0x20746d66
            public UInt32 FmtSize; // データサイズ(byte)    UInt32  16
            public UInt16 FmtId; // フォーマットID        UInt16  1(ﾘﾆｱPCM)
            public UInt16 Channel; // CH数                 UInt16  1(ﾓﾉﾗﾙ)/2(ｽﾃﾚｵ)
            public UInt32 Fs; // サンプリング周波数
            public UInt32 BytePerSec; // 1秒あたりのバイト数
            public UInt16 BlockSize; // ブロックサイズ
            public UInt16 BitPerSample; // サンプルあたりのビット数
            public UInt32 DataStr; // data : ASCII   4     UInt32  0x61746164
            public UInt32 DataSize;

            /// <summary>
            /// FileSize is the RIFF chunk size, that is the data size plus the marshalled header
            /// size minus the 8 bytes of the RIFF tag and the size field itself. The fields lie on
            /// natural alignment, so the header marshals to 44 bytes with no padding; for size
            /// 32000, FileSize is 32000 + 44 - 8 = 32036.
            /// </summary>
            public WAVE_FILE_HEADER(CWaveHeader.FormatId id, CWaveHeader.ChannelNum ch, CWaveHeader.Frequency fs, CWaveHeader.BitPerSample bps, uint size)
            {
                RiffStr = STRING_RIFF;
                FileSize = size + (UInt32)Marshal.SizeOf(typeof(WAVE_FILE_HEADER)) - (UInt32)(Marshal.SizeOf(typeof(UInt32)) * 2);
                WaveStr = STRING_WAVE;
                FmtStr = STRING_FMT;
                FmtSize = FMT_SIZE; // 固定値
                FmtId = (ushort)id;
                Channel = (ushort)ch;
                Fs = (uint)fs;
                // Same formula as in WAVEFORMATEX; the two structs agree because both constructors
                // of this class pass them identical arguments.
                BytePerSec = (uint)fs * (ushort)ch * (ushort)bps / CWaveHeader.BIT_PER_BYTE;
                BlockSize = (ushort)((ushort)ch * (ushort)bps / CWaveHeader.BIT_PER_BYTE);
                BitPerSample = (ushort)bps;
                DataStr = STRING_DATA;
                DataSize = size;
            }
        };

        //    USB用 私用ﾌｧｲﾙ情報
        public struct PRIVATE_FILE_HEADER_AT
        {
            public UInt32 HeaderCode; // 固定値
            public UInt32 DataSize; // Data size
            // 音声登録日時
            public byte[] RecordDate; // 7Byte
            public byte SoundInfo; // 音声情報(0x80) UINT8  1 Byte
            //numberDisplayInformation	BYTE[32]	番号表示情報
            public byte[] NumberDisplay; // 番号表示情報(0xFF)   32 Byte

            public byte FmtFlag; // 音声情報:format             UInt8 1
            public byte ObnovikFlag; // 非基準音声識別           UInt8 1
            public byte CreateFlag; // Create flag 作成元識別
            // Reserved	予約(0xFF)  UINT8[13] 
            public byte[] Reserved; // 13Byte

            /// <summary>
            /// Builds the header in managed arrays sized by the DATETIME_LENGTH,
            /// NUMBER_DISPLAY_LENGTH and RESERVED_LENGTH_AT constants.
            /// </summary>
            public PRIVATE_FILE_HEADER_AT(uint size,
                byte[] date,
                CWaveHeader.FormatFlag ff,
                CWaveHeader.ObnovikFlag hf,
                CWaveHeader.CreateFlag cf)
            {
                HeaderCode = STRING_AT_HEADER_CODE;
                DataSize = size;
                RecordDate = new byte[DATETIME_LENGTH];
                // The date is copied only when it is exactly 7 bytes long; any other length leaves
                // RecordDate all zero. A null date throws NullReferenceException here.
                if (RecordDate.Length == date.Length)
                {
                    for (int i = 0; i < RecordDate.Length; i++)
                    {
                        RecordDate[i] = date[i];
                    }
                }
                SoundInfo = DEFAULT_AT_SOUND_INFO;
                // NumberDisplay and Reserved are filled with 0xFF, unlike RecordDate, whose unset
                // bytes stay zero.
                NumberDisplay = new byte[NUMBER_DISPLAY_LENGTH];
                for (int i = 0; i < NumberDisplay.Length; i++)
                {
                    NumberDisplay[i] = 0xFF;
                }
                ObnovikFlag = (byte)hf;
                FmtFlag = (byte)ff;
                CreateFlag = (byte)cf;
                Reserved = new byte[RESERVED_LENGTH_AT];
                for (int i = 0; i < Reserved.Length; i++)
                {
                    Reserved[i] = 0xFF;
                }
            }

            /// <summary>
            /// ヘッダ作成時の初期配列確保
            /// </summary>
            public void InitializeStructArray()
            {
                // ヘッダ構造体の初期化時にnullで初期化されてしまう配列（recordDate、numberDisplay、headerReserved）に初期化処理を行う
                // 構造体の他の値は初期化時に数値がいれられるため問題なし
                RecordDate = new byte[DATETIME_LENGTH];
                // Unlike the constructor, these new arrays stay zero-filled rather than 0xFF, and
                // any earlier contents are discarded.
                NumberDisplay = new byte[NUMBER_DISPLAY_LENGTH];
                Reserved = new byte[RESERVED_LENGTH_AT];
            }
        };

        //    USB用 私用ﾌｧｲﾙ情報 (64Byte)
        public struct PRIVATE_FILE_HEADER_AT4000N
        {
            public UInt64 ProductName;              /* << 製品名               8 |1‾8 */
            public UInt64 Date;                     /* << 作成日時             8 |9‾16 */
            public UInt32 Version;                  /* << version              4 |17‾20 */
            public UInt32 DataSize;                 /* << データサイズ         4 |21‾24 */
            public UInt32 RecordTime;               /* << 録音時間             4 |25‾28 */
            public UInt16 DataType;                 /* << データ種別           2 |29‾30 */
            public byte   FmtFlag;                  /* << ﾌｫｰﾏｯﾄﾌﾗｸﾞ          1 |31‾31 */
            public byte   ChannelType;              /* << 音声種別             1 |32‾32 */
            public UInt16 ChannelNo;                /* << チャンネル番号       2 |33‾34 */
            public byte   ProtectFlag;              /* << Protectionフラグ     1 |35‾35 */
            public byte   Reserved1;                /* << 予約                 1 |36‾36 */
            public byte   ObnovikFlag;                 /* << 非基準音声フラグ     1 |37‾37 */
            public byte   CreateFlag;               /* << 作成元フラグ         1 |38‾38 */
            public UInt16 TimeStampSec;             /* << タイムスタンプ秒     2 |39‾40 */
            public UInt64 TimeStampDate;            /* << タイムスタンプ時刻   8 |41‾48 */
            /// <summary>
            /// ByValArray makes these 15 bytes marshal inline. With TimeStampDate at offset 40 and
            /// this array at 48, LineFeed lands at offset 63, the 64th byte.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
            public byte[] Reserved2;                /* << 予約                 15 |49‾63 */
            public byte   LineFeed;                 /* << LineFeed code 0x0A Fixed  |64‾64 */
            
            /// <summary>
            /// The caller supplies size, recording time, format flag, channel type, channel number
            /// and the ObnovikFlag. The narrowing casts keep only the low byte of channelType and
            /// the low 16 bits of ch.
            /// </summary>
            public PRIVATE_FILE_HEADER_AT4000N(uint dataSize, uint recTime, CWaveHeader.FormatFlag ff, int channelType, int ch, CWaveHeader.ObnovikFlag hf)
            {
                ProductName = PRIVATE_PRODUCT_NAME;
                // Date and TimeStampDate each call GetCommonDate separately, so the two can differ
                // if the clock advances between the calls.
                Date = GetCommonDate();
                // The assembly version packed into four bytes by GetVersion.
                Version = GetVersion();
                DataSize = dataSize;
                RecordTime = recTime;
                // The data type and the create flag are fixed values here.
                DataType = 0x0002;
                FmtFlag = (byte)ff;
                ChannelType = (byte)channelType;
                ChannelNo = (UInt16)ch;
                ProtectFlag = 0x00;
                Reserved1 = 0x00;
                ObnovikFlag = (byte)hf;
                CreateFlag = (byte)CWaveHeader.CreateFlag.PC_Software;
                TimeStampDate = GetCommonDate();
                TimeStampSec = 0x0000;
                // Allocated with exactly the SizeConst length that the marshaller copies inline.
                Reserved2 = new byte[15];
                LineFeed = 0x0A;
            }
        };
        #endregion
        //</CWaveHeader>

        // wave ファイル WAVEﾍｯﾀﾞ情報 (44Byte)
        public WAVE_FILE_HEADER WaveFileHeader;
        // 再生用wave情報
        public WAVEFORMATEX WaveOutHeader;
        // wave ファイル 私用情報 (64Byte)
        PRIVATE_FILE_HEADER_AT4000N PrivateFileHeader;


        // CWaveHeader(Constructor)
        public CWaveHeader(CWaveHeader.FormatId id,
            CWaveHeader.ChannelNum ch,
            CWaveHeader.Frequency fs,
            CWaveHeader.BitPerSample bps,
            UInt32 size)
        {
            // This constructor leaves PrivateFileHeader at its default value: all fields zero and
            // Reserved2 null.
            WaveFileHeader = new WAVE_FILE_HEADER(id, ch, fs, bps, size);
            WaveOutHeader = new WAVEFORMATEX(id, ch, fs, bps);
        }

        public CWaveHeader(uint dataSize, FormatFlag ff, ChannelNum ch_num, int channelType, int ch, ObnovikFlag hf)
        {
            // All three values come from the same flag, so a PCM flag always yields 16-bit PCM and
            // a mu-law flag 8-bit mu-law at the flag's rate.
            Frequency fs = FormatFlagToFs(ff);
            BitPerSample bps = FormatFlagToBPS(ff);
            FormatId id = FormatFlagToFormatId(ff);
            // Divides the byte count, in thousandths, by channels, bytes per sample and hertz, which
            // gives milliseconds. For 32000 bytes of mono 16-bit 16 kHz audio that is
            // 32000 * 1000 / 1 / 2 / 16000 = 1000, and 22050 Hz is not cut to 22 kHz. A NON format
            // flag makes a divisor zero and throws DivideByZeroException.
            UInt32 NonCompressedDataSize = (UInt32)((UInt64)dataSize * CDefines.ThousandMilliseconds / (ushort)ch_num / ((uint)bps / CWaveHeader.BIT_PER_BYTE) / (UInt32)fs);

            // RecordTime receives the millisecond duration computed above, while DataSize keeps
            // the byte count.
            PrivateFileHeader = new PRIVATE_FILE_HEADER_AT4000N(dataSize, NonCompressedDataSize, ff, channelType, ch, hf);
            // The WAVE header takes the same byte count as the private header, so its FileSize is
            // dataSize + 36.
            WaveFileHeader = new WAVE_FILE_HEADER(id, ch_num, fs, bps, dataSize);
            // 私用ヘッダも付けたいが、WaveFileにも入れるので、PCではWaveFileで再生できるようにしておく
            WaveOutHeader = new WAVEFORMATEX(id, ch_num, fs, bps);
        }

        // CWaveHeader()... WaveFileHeader
        /// <summary>
        /// ヘッダをbyte配列で返します
        /// </summary>
        public byte[] GetWaveFileHeader()
        {
            // Returns a new 44-byte array on each call, reflecting WaveFileHeader as it is at that
            // moment.
            return StructToHeader(WaveFileHeader);
        }

        // CWaveHeader()...
        public byte[] GetWaveOutHeader()
        {
            // Returns the 20-byte marshalled form, including the two trailing padding bytes.
            return StructToHeader(WaveOutHeader);
        }

        // CWaveHeader()...
        public byte[] GetPrivateFileHeader()
        {
            return StructToHeader(PrivateFileHeader);
        }

        /// <summary>
        /// ヘッダ構造体をbyte配列にして返します
        /// </summary>
        /// <param name="str">ヘッダ構造体</param>
        /// <returns>ヘッダデータ</returns>
        private byte[] StructToHeader(Object str)
        {
            // 構造体をbyte[]に変換する。
            int size = Marshal.SizeOf(str);
            // The struct arrives boxed, so what is marshalled is a copy of its value at the time
            // of the call. SizeOf gives the unmanaged size, which sets the length of both the
            // native block and the returned array.
            IntPtr ptr = Marshal.AllocHGlobal(size);
            byte[] buff = new byte[size];

            try
            {
                // fDeleteOld is false because the block is freshly allocated and holds no earlier
                // structure to release.
                Marshal.StructureToPtr(str, ptr, false);
                Marshal.Copy(ptr, buff, 0, size);
            }
            finally
            {
                // Freed in finally, so the unmanaged block is released even when StructureToPtr
                // throws.
                Marshal.FreeHGlobal(ptr);
            }
            return buff;
        }

        // CWaveHeader の変換用の静的関数群
        #region 変換用の静的関数群
        //変換用の静的関数群
        public static FormatId FormatFlagToFormatId(FormatFlag ff)
        {
            // The five PCM flags map to PCM and the five mu-law flags to MU_LAW; NON and any
            // undefined byte value give FormatId.NON.
            switch (ff)
            {
                case FormatFlag.PCM8:
                    return FormatId.PCM;
                case FormatFlag.PCM16:
                    return FormatId.PCM;
                case FormatFlag.PCM22:
                    return FormatId.PCM;
                case FormatFlag.PCM32:
                    return FormatId.PCM;
                case FormatFlag.PCM44:
                    return FormatId.PCM;
                case FormatFlag.MU_LAW8:
                    return FormatId.MU_LAW;
                case FormatFlag.MU_LAW16:
                    return FormatId.MU_LAW;
                case FormatFlag.MU_LAW22:
                    return FormatId.MU_LAW;
                case FormatFlag.MU_LAW32:
                    return FormatId.MU_LAW;
                case FormatFlag.MU_LAW44:
                    return FormatId.MU_LAW;
                default:
                    return FormatId.NON;
            }
        }

        public static Frequency FormatFlagToFs(FormatFlag ff)
        {
            // Each PCM flag and its mu-law counterpart share one rate; NON or any other value
            // gives Frequency.NON.
            switch (ff)
            {
                case FormatFlag.PCM8:
                case FormatFlag.MU_LAW8:
                    return Frequency.F8;
                case FormatFlag.PCM16:
                case FormatFlag.MU_LAW16:
                    return Frequency.F16;
                case FormatFlag.PCM22:
                case FormatFlag.MU_LAW22:
                    return Frequency.F22;
                case FormatFlag.PCM32:
                case FormatFlag.MU_LAW32:
                    return Frequency.F32;
                case FormatFlag.PCM44:
                case FormatFlag.MU_LAW44:
                    return Frequency.F44;
                default:
                    return Frequency.NON;
            }
        }
        public static BitPerSample FormatFlagToBPS(FormatFlag ff)
        {
            // Width depends only on the encoding, not on the rate: every PCM flag, PCM8 included,
            // is 16-bit, and every mu-law flag is 8-bit. For MU_LAW22 mono this gives 22050 bytes
            // per second and a block size of 1.
            switch (ff)
            {
                case FormatFlag.PCM8:
                    return BitPerSample.B16;
                case FormatFlag.PCM16:
                    return BitPerSample.B16;
                case FormatFlag.PCM22:
                    return BitPerSample.B16;
                case FormatFlag.PCM32:
                    return BitPerSample.B16;
                case FormatFlag.PCM44:
                    return BitPerSample.B16;
                case FormatFlag.MU_LAW8:
                    return BitPerSample.B8;
                case FormatFlag.MU_LAW16:
                    return BitPerSample.B8;
                case FormatFlag.MU_LAW22:
                    return BitPerSample.B8;
                case FormatFlag.MU_LAW32:
                    return BitPerSample.B8;
                case FormatFlag.MU_LAW44:
                    return BitPerSample.B8;
                default:
                    return BitPerSample.NON;
            }
        }
        public static FormatFlag GetFormatFlag(FormatId id, Frequency fs)
        {
            // Inverse of FormatFlagToFormatId and FormatFlagToFs: for every flag except NON,
            // passing its two derived values back returns the same flag. An F48 or NON rate, or a
            // NON id, falls through to FormatFlag.NON.
            switch (id)
            {
                case FormatId.PCM:
                    switch (fs)
                    {
                        case Frequency.F8:
                            return FormatFlag.PCM8;
                        case Frequency.F16:
                            return FormatFlag.PCM16;
                        case Frequency.F22:
                            return FormatFlag.PCM22;
                        case Frequency.F32:
                            return FormatFlag.PCM32;
                        case Frequency.F44:
                            return FormatFlag.PCM44;
                    }
                    break;
                case FormatId.MU_LAW:
                    switch (fs)
                    {
                        case Frequency.F8:
                            return FormatFlag.MU_LAW8;
                        case Frequency.F16:
                            return FormatFlag.MU_LAW16;
                        case Frequency.F22:
                            return FormatFlag.MU_LAW22;
                        case Frequency.F32:
                            return FormatFlag.MU_LAW32;
                        case Frequency.F44:
                            return FormatFlag.MU_LAW44;
                    }
                    break;
            }
            return FormatFlag.NON;
        }


        //</CWaveHeader>
        #endregion

        // 日時(年下2桁・月・日・時・分・秒・ms)を取得するメソッド
        private static UInt64 GetCommonDate()
        {
            // Packs eight bytes in order: year modulo 100, month, day, hour, minute, second, then
            // milliseconds as two bytes. The values are plain binary, not converted with
            // NumberToBCD.
            byte[] Dates = new byte[8];
            DateTime date = DateTime.Now; // 現在日時はPC準拠(ローカル日時)
            Dates[0] = (byte)(date.Year % 100);
            Dates[1] = (byte)(date.Month);
            Dates[2] = (byte)(date.Day);
            Dates[3] = (byte)(date.Hour);
            Dates[4] = (byte)(date.Minute);
            Dates[5] = (byte)(date.Second);
            // GetBytes and ToUInt64 both use the machine's byte order. On a little-endian machine,
            // 345 ms becomes bytes 0x59, 0x01, and the year byte becomes the lowest byte of the
            // result, so it comes first in the marshalled header.
            byte[] msTemp = BitConverter.GetBytes((Int16)date.Millisecond);  // リトルエンディアンなので、かみ合わせに注意
            Dates[6] = msTemp[0];
            Dates[7] = msTemp[1];

            return BitConverter.ToUInt64(Dates, 0);
        }

        // BCDに変換するメソッド
        public static byte NumberToBCD(int num)
        {
            // FMT_SIZE is 16 and serves as the multiplier for the tens digit: 45 gives 4 * 16 + 5
            // = 69, which is 0x45. Only inputs from 0 to 99 produce two valid BCD digits.
            return (byte)((num % 10) + ((num / 10) * FMT_SIZE));
        }

        // アセンブリのバージョンを取得するメソッド
        private static UInt32 GetVersion()
        {
            // The string splits into major, minor, build and revision. Index 3 is read, so the
            // version string needs all four parts.
            string[] fileVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Split('.');
            return (UInt32)((((((Function.ToInt(fileVersion[3]) << 8)
                    + Function.ToInt(fileVersion[2])) << 8)
                    + Function.ToInt(fileVersion[1])) << 8)
                    + Function.ToInt(fileVersion[0]));
        }

    }

}
