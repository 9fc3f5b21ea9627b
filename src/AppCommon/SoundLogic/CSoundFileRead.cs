/*
 * Reads the header of a sound file to find its format, where the sound data starts and how long it
 * is, and then reads sound bytes or trailing text from the file. ReadFileHeader is the entry point
 * for format detection. It looks at the first four bytes and hands a RIFF file to ReadWaveHeader,
 * and any other file first to ReadPrivateHeaderARS and then to ReadPrivateHeader_AT_D39S3. Every
 * reader opens the file again by its own path and fills the same FORMAT_INFO passed by reference.
 * ReadWaveData later uses that FORMAT_INFO's HeaderLength to turn a position inside the sound data
 * into a file offset. ReadPrivateHeaderAT4000N and ReadSentenceARS parse the same private header
 * independently.
 */
using System;
using System.IO;
using System.Reflection;
using Common.Base;

namespace AppCommon.SoundLogic
{
    /// <summary>
    /// サウンドファイル読み込みや、サウンドデータエレメント作成を機能を提供します
    /// </summary>
    public static class CSoundFileRead
    {
        #region wavヘッダー
        /// <summary>
        /// waveヘッダーを読み込みます
        /// </summary>
        /// <param name="file">サウンドファイルのフルパス</param>
        /// <param name="format">sio.waveFormat構造体</param>
        /// <returns>waveファイルであった場合、読み込みに成功した場合はtrueが、それ以外はfalse</returns>
        public static bool ReadFileHeader(string file, ref CDefines.FORMAT_INFO format)
        {
            // All fields are reset before any check, so a missing file or an unreadable first four
            // bytes reports NON formats and zero lengths.
            format.FormatId = CWaveHeader.FormatId.NON;
            format.Frequency = CWaveHeader.Frequency.NON;
            format.ChannelNum = CWaveHeader.ChannelNum.NON;
            format.BitPerSample = CWaveHeader.BitPerSample.NON;
            format.HeaderLength = 0;
            format.SoundDataLength = 0;

            // ファイルの存在チェック
            if (!File.Exists(file))
            {
                return false;
            }

            // waveヘッダー読み込みに必要なBYTEStreamクラスで、ファイルを開く
            byte[] byteRead = new byte[4];
            // Only four bytes are read here, just enough to choose a parser, and the stream is
            // closed before the chosen parser reopens the file.
            try
            {
                using (FileStream stRead = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    // ヘッダーを読み込む
                    if (stRead.Read(byteRead, 0, 4) != 4)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(MethodBase.GetCurrentMethod().Name, ex.Message);
                return false;
            }

            // The four bytes are compared as one Int32 from BitConverter against the RIFF marker,
            // so the choice rests only on this tag and not on the file extension.
            if (BitConverter.ToInt32(byteRead, 0) == CWaveHeader.STRING_RIFF)
            {

                // WAVE形式で読み込む
                try
                {
                    // An exception here ends detection with false at once, and the private formats
                    // are not tried. A plain false result from the wave reader falls through to
                    // the final return false.
                    if (ReadWaveHeader(file, ref format))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WriteErrorLog("ReadWaveHeader", ex.Message);
                    return false;
                }
            }
            else
            {
                // ARS形式で読み込む
                try
                {
                    // ARS is tried before D39S3. An exception from the ARS reader is caught and
                    // logged, and detection still goes on to the D39S3 reader.
                    if (ReadPrivateHeaderARS(file, ref format))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WriteErrorLog("ReadPrivateHeaderARS", ex.Message);
                }

                // D39S3形式で読み込む
                try
                {
                    // D39S3 is the last attempt. Its exception is logged but not returned
                    // directly, so control reaches the shared return false below.
                    if (ReadPrivateHeader_AT_D39S3(file, ref format))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WriteErrorLog("ReadPrivateHeader_AT_D39S3", ex.Message);
                }

            }

            // Reached when the wave reader returns false, or when both private readers return
            // false or throw.
            return false;
        }


        /// <summary>
        /// waveヘッダーを読み込みます
        /// </summary>
        /// <param name="file">サウンドファイルのフルパス</param>
        /// <param name="format">sio.waveFormat構造体</param>
        /// <returns>
        /// waveファイルであった場合、読み込みに成功した場合はtrueが、
        /// waveファイルではない場合、：falseを返します。
        /// 内部のサウンド部分の設定を行いません。
        /// </returns>
        /// <remarks>
        /// ヘッダーの大きさが変わる可能性があるので、
        /// data位置を探しながらデータ部分の位置を特定する。
        /// </remarks>
        private static bool ReadWaveHeader(string file, ref CDefines.FORMAT_INFO format)
        {
            if (!File.Exists(file))
            {
                return false;
            }

            // waveヘッダー読み込みに必要なBYTEStreamクラスで、ファイルを開く
            byte[] byteRead;

            // Layout walked here: the RIFF tag, the RIFF size, the WAVE tag, and then a run of
            // chunks, each with a 4-byte ID and a 4-byte size. A fmt value outside the accepted
            // sets ends the whole read with false, even if other chunks are valid.
            using (FileStream stRead = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                // RIFFチェック
                byteRead = new byte[4];
                if (stRead.Read(byteRead, 0, 4) != 4)
                {
                    return false;
                }
                if (BitConverter.ToInt32(byteRead, 0) != CWaveHeader.STRING_RIFF)
                {
                    return false;
                }

                // RIFFチャンクサイズ
                byte[] sizeRead = new byte[4];
                uint riffChunkSize;
                // riffChunkSize counts every byte after this size field, including the WAVE tag.
                // It therefore bounds the chunk loop below, and chunkPosition must grow by exactly
                // every byte consumed after this point.
                if (stRead.Read(sizeRead, 0, 4) == 4)
                {
                    riffChunkSize = BitConverter.ToUInt32(sizeRead, 0);
                }
                else
                {
                    return false;
                }

                // waveチェック
                uint chunkPosition = 0;
                // The four WAVE bytes are counted so chunkPosition measures the same span as
                // riffChunkSize.
                chunkPosition += (uint)stRead.Read(byteRead, 0, 4);
                if (BitConverter.ToInt32(byteRead, 0) != CWaveHeader.STRING_WAVE)
                {
                    return false;
                }

                // チャンクを順番に読み,
                while (chunkPosition < riffChunkSize)
                {
                    // ------------------
                    // チャンク読み込み
                    // ------------------
                    // チャンクID
                    chunkPosition += (uint)stRead.Read(byteRead, 0, 4);
                    // The ID is read as a UInt32 and matched against the STRING_ constants. Each
                    // chunk header adds 8 bytes to chunkPosition before the body is handled.
                    uint chunkID = BitConverter.ToUInt32(byteRead, 0);
                    // チャンクサイズ
                    chunkPosition += (uint)stRead.Read(byteRead, 0, 4);
                    uint chunkSize = BitConverter.ToUInt32(byteRead, 0);

                    // 各チャンク固有の処理：
                    switch (chunkID)
                    {
                        // The fmt fields are read in file order: format ID, channels, rate, byte
                        // rate, block align and bits. Because each switch compares the raw field
                        // with the enum cast to its integer type, the enum values equal the
                        // numbers stored in the file.
                        case CWaveHeader.STRING_FMT:
                            // フォーマットID
                            chunkPosition += (uint)stRead.Read(byteRead, 0, 2);
                            // フォーマット判別
                            switch (BitConverter.ToInt16(byteRead, 0))
                            {
                                case (short)CWaveHeader.FormatId.PCM:
                                    format.FormatId = CWaveHeader.FormatId.PCM;
                                    break;
                                case (short)CWaveHeader.FormatId.MU_LAW:
                                    format.FormatId = CWaveHeader.FormatId.MU_LAW;
                                    break;
                                default:
                                    return false;
                            }

                            // チャンネル数
                            chunkPosition += (uint)stRead.Read(byteRead, 0, 2);
                            // モノラル、ステレオチェック
                            switch (BitConverter.ToInt16(byteRead, 0))
                            {
                                case (short)CWaveHeader.ChannelNum.MONORAL:
                                    format.ChannelNum = CWaveHeader.ChannelNum.MONORAL;
                                    break;
                                case (short)CWaveHeader.ChannelNum.STEREO:
                                    format.ChannelNum = CWaveHeader.ChannelNum.STEREO;
                                    break;
                                default:
                                    return false;
                            }

                            // サンプリング周波数
                            chunkPosition += (uint)stRead.Read(byteRead, 0, 4);
                            // サンプリング周波数を判別する
                            switch (BitConverter.ToInt32(byteRead, 0))
                            {
                                // Only the listed rates are accepted; any other stored rate makes
                                // the whole header read return false.
                                case (int)CWaveHeader.Frequency.F8:
                                    format.Frequency = CWaveHeader.Frequency.F8;
                                    break;
                                case (int)CWaveHeader.Frequency.F16:
                                    format.Frequency = CWaveHeader.Frequency.F16;
                                    break;
                                case (int)CWaveHeader.Frequency.F22:
                                    format.Frequency = CWaveHeader.Frequency.F22;
                                    break;
                                case (int)CWaveHeader.Frequency.F32:
                                    format.Frequency = CWaveHeader.Frequency.F32;
                                    break;
                                case (int)CWaveHeader.Frequency.F44:
                                    format.Frequency = CWaveHeader.Frequency.F44;
                                    break;
                                case (int)CWaveHeader.Frequency.F48:
                                    format.Frequency = CWaveHeader.Frequency.F48;
                                    break;
                                default:
                                    return false;
                            }

                            // 平均データ転送レート
                            chunkPosition += (uint)stRead.Read(byteRead, 0, 4);
                            // avgBytesPerSec and blockAlign are kept only to cross-check the other
                            // fields. For example, taking BIT_PER_BYTE as 8, a stereo 16-bit file
                            // whose rate field reads 44100 passes only with blockAlign 2*16/8 = 4
                            // and avgBytesPerSec 44100*2*16/8 = 176400.
                            int avgBytesPerSec = BitConverter.ToInt32(byteRead, 0);

                            // ブロック合わせサイズ
                            chunkPosition += (uint)stRead.Read(byteRead, 0, 2);
                            int blockAlign = BitConverter.ToInt16(byteRead, 0);

                            // サンプルあたりのビット数
                            chunkPosition += (uint)stRead.Read(byteRead, 0, 2);
                            switch (BitConverter.ToInt16(byteRead, 0))
                            {
                                case (short)CWaveHeader.BitPerSample.B8:
                                    format.BitPerSample = CWaveHeader.BitPerSample.B8;
                                    break;
                                case (short)CWaveHeader.BitPerSample.B16:
                                    format.BitPerSample = CWaveHeader.BitPerSample.B16;
                                    break;
                                case (short)CWaveHeader.BitPerSample.B24:
                                    format.BitPerSample = CWaveHeader.BitPerSample.B24;
                                    break;
                                default:
                                    return false;
                            }

                            // ブロック合わせサイズが正しいかチェック
                            if (avgBytesPerSec != (int)format.Frequency * (ushort)format.ChannelNum * (ushort)format.BitPerSample / CWaveHeader.BIT_PER_BYTE)
                            {
                                return false;
                            }
                            if (blockAlign != (ushort)format.ChannelNum * (ushort)format.BitPerSample / CWaveHeader.BIT_PER_BYTE)
                            {
                                return false;
                            }

                            // フォーマットチャンク [16 - 65535]
                            if (chunkSize != CWaveHeader.FMT_SIZE)
                            {
                                // Any fmt bytes beyond FMT_SIZE are read into a scratch array and
                                // discarded. This leaves the stream at the next chunk header and
                                // keeps chunkPosition in step with it.
                                byte[] extraRead = new byte[chunkSize - CWaveHeader.FMT_SIZE];
                                chunkPosition += (uint)stRead.Read(extraRead, 0, (int)(chunkSize - CWaveHeader.FMT_SIZE));

                            }
                            break;

                        // The fact chunk body is read whole and dropped, because nothing in it is
                        // used.
                        case CWaveHeader.STRING_FACT:
                            // ファクトチャンク [4]
                            byte[] factRead = new byte[chunkSize];
                            chunkPosition += (uint)stRead.Read(factRead, 0, (int)chunkSize);
                            break;

                        case CWaveHeader.STRING_DATA:
                            // HeaderLength is the stream position right after this chunk's 8-byte
                            // header, which is the offset of the first sound byte. In the common
                            // layout of 12 bytes of RIFF and WAVE, a 24-byte fmt chunk and an
                            // 8-byte data header, this gives 44.
                            format.SoundDataLength = chunkSize;
                            format.HeaderLength = (int)stRead.Position;
                            // The sound body is skipped so any chunks after the data chunk are
                            // still scanned; an odd-sized body is followed by a pad byte.
                            stRead.Seek(chunkSize + chunkSize % 2, SeekOrigin.Current);
                            chunkPosition += chunkSize + chunkSize % 2;
                            break;

                        default:
                            // Unknown chunks are skipped whole by their declared size, plus the
                            // pad byte that follows an odd-sized body.
                            stRead.Seek(chunkSize + chunkSize % 2, SeekOrigin.Current);
                            chunkPosition += chunkSize + chunkSize % 2;
                            break;
                    }
                }
            }
            // True is returned once the scan passes riffChunkSize, whether or not a data chunk was
            // seen. Without one, HeaderLength and SoundDataLength keep the values they had on
            // entry.
            return true;
        }


        /// <summary>
        /// D39補聴器の認識用ヘッダー2を読み込みます
        /// </summary>
        /// <param name="file">Waveファイルのフルパス</param>
        /// <param name="format">sio.waveFormat構造体</param>
        /// <returns>
        /// D39ヘッダー２であった場合、読み込みにせいこうた場合は、Trueを、
        /// D39ヘッダー２ではない場合：False Returnします
        /// 内部のサブンド部分の設定を行いません
        /// </returns>
        private static bool ReadPrivateHeader_AT_D39S3(string file, ref CDefines.FORMAT_INFO format)
        {
            if (!File.Exists(file))
            {
                return false;
            }

            using (FileStream stRead = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                // D39認識チェック
                byte[] byteRead = new byte[8];
                if (stRead.Read(byteRead, 0, 8) != 8)
                {
                    return false;
                }
                // The first 8 bytes, read as a UInt64, may be any member of
                // CompatibleProductName_AT_D39S3. The ARS reader instead compares against the
                // single PRIVATE_PRODUCT_NAME constant.
                if (!Enum.IsDefined(typeof(CWaveHeader.CompatibleProductName_AT_D39S3), BitConverter.ToUInt64(byteRead, 0)))
                {
                    return false;
                }


                // D39認識チェック
                byteRead = new byte[4];
                if (stRead.Read(byteRead, 0, 4) != 4)
                {
                    return false;
                }
                if (BitConverter.ToInt32(byteRead, 0) != CWaveHeader.STRING_ONGN)
                {
                    return false;
                }

                // シーク 4 Byte
                stRead.Seek(4, SeekOrigin.Current);

                // ファイルサイズ
                byteRead = new byte[4];
                // The sound data length sits at offset 16: 8 bytes of product ID, the 4-byte ONGN
                // tag and 4 skipped bytes.
                if (stRead.Read(byteRead, 0, 4) == 4)
                {
                    format.SoundDataLength = BitConverter.ToUInt32(byteRead, 0);
                }
                else
                {
                    return false;
                }

                // シーク   12 Byte
                stRead.Seek(12, SeekOrigin.Current);

                // フォーマットフラグ 
                if (stRead.Read(byteRead, 0, 1) != 1)
                {
                    return false;
                }
                // The flag byte must be a defined FormatFlag value; otherwise the file is rejected
                // before any format field is set.
                if (!Enum.IsDefined(typeof(CWaveHeader.FormatFlag), byteRead[0]))
                {
                    return false;
                }
                CWaveHeader.FormatFlag FormatFlag = (CWaveHeader.FormatFlag)Enum.ToObject(typeof(CWaveHeader.FormatFlag), byteRead[0]);

                // シーク 31 Byte
                stRead.Seek(31, SeekOrigin.Current);

                // AT-D39ではMONORALFixed
                format.FormatId = CWaveHeader.FormatFlagToFormatId(FormatFlag);
                // The channel count is fixed to mono. Format ID, rate and bits all come from the
                // single flag byte through the CWaveHeader conversion helpers.
                format.ChannelNum = CWaveHeader.ChannelNum.MONORAL;
                format.Frequency = CWaveHeader.FormatFlagToFs(FormatFlag);
                format.BitPerSample = CWaveHeader.FormatFlagToBPS(FormatFlag);
                // The position here is 8+4+4+4+12+1+31 = 64, so the sound data is taken to start
                // at byte 64.
                format.HeaderLength = (int)stRead.Position;
            }
            return true;
        }
        #endregion


        /// <summary>
        /// ARSファイルを読み込みます
        /// </summary>
        /// <param name="file">ARSファイル</param>
        /// <param name="format">Sio.waveFormat構造体</param>
        /// <returns>True：情報を読み込めた False：情報を読み込めない</returns>
        private static bool ReadPrivateHeaderARS(string file, ref CDefines.FORMAT_INFO format)
        {
            if (!File.Exists(file))
            {
                return false;
            }

            using (FileStream stRead = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                // ARSファイルか認識チェック
                byte[] byteRead = new byte[8];
                if (stRead.Read(byteRead, 0, 8) != 8)
                {
                    return false;
                }
                // The same PRIVATE_PRODUCT_NAME check opens ReadPrivateHeaderAT4000N and
                // ReadSentenceARS, so the three methods accept the same files.
                if (BitConverter.ToUInt64(byteRead, 0) != CWaveHeader.PRIVATE_PRODUCT_NAME)
                {
                    return false;
                }

                // シーク 12 Byte
                stRead.Seek(12, SeekOrigin.Current);

                // 音声データサイズ
                byteRead = new byte[4];
                // In ARS the sound data length sits at offset 20, after the 8-byte ID and 12
                // skipped bytes. This is 4 bytes later than in the D39S3 header.
                if (stRead.Read(byteRead, 0, 4) == 4)
                {
                    format.SoundDataLength = BitConverter.ToUInt32(byteRead, 0);
                }
                else
                {
                    return false;
                }

                // シーク 6 Byte
                stRead.Seek(6, SeekOrigin.Current);

                // フォーマットフラグ 
                if (stRead.Read(byteRead, 0, 1) != 1)
                {
                    return false;
                }
                if (!Enum.IsDefined(typeof(CWaveHeader.FormatFlag), byteRead[0]))
                {
                    return false;
                }
                CWaveHeader.FormatFlag FormatFlag = (CWaveHeader.FormatFlag)Enum.ToObject(typeof(CWaveHeader.FormatFlag), byteRead[0]);

                // シーク 33 Byte
                stRead.Seek(33, SeekOrigin.Current);

                // AT-D39ではMONORALFixed
                format.FormatId = CWaveHeader.FormatFlagToFormatId(FormatFlag);
                format.ChannelNum = CWaveHeader.ChannelNum.MONORAL;
                format.Frequency = CWaveHeader.FormatFlagToFs(FormatFlag);
                format.BitPerSample = CWaveHeader.FormatFlagToBPS(FormatFlag);
                // The position is 8+12+4+6+1+33 = 64, the same sound-data start as the D39S3
                // layout, with the flag byte at offset 30.
                format.HeaderLength = (int)stRead.Position;
            }
            return true;
        }


        /// <summary>
        ///  AT-4000ND認識用のヘッダーを読み込みます
        /// </summary>
        /// <param name="file">AT-4000ND調整ソフトで吸いだしたファイル</param>
        /// <param name="header">ヘッダー情報を格納する構造体</param>
        /// <returns>読み込みに成功した場合：true、失敗した場合：false</returns>
        public static bool ReadPrivateHeaderAT4000N(string file, ref CWaveHeader.PRIVATE_FILE_HEADER_AT4000N header)
        {
            // All failures, including I/O exceptions, come back as false, with the exception
            // message passed to CLogFile.Error. Fields written into header before a failing step
            // keep their values.
            try
            {
                if (!File.Exists(file))
                {
                    return false;
                }

                using (FileStream stRead = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    // ARSファイルか認識チェック
                    byte[] byteRead = new byte[8];
                    if (stRead.Read(byteRead, 0, 8) != 8)
                    {
                        return false;
                    }
                    if (BitConverter.ToUInt64(byteRead, 0) != CWaveHeader.PRIVATE_PRODUCT_NAME)
                    {
                        return false;
                    }

                    // シーク 12 Byte
                    stRead.Seek(12, SeekOrigin.Current);

                    // 音声データサイズ
                    byteRead = new byte[4];
                    if (stRead.Read(byteRead, 0, 4) == 4)
                    {
                        // DataSize comes from offset 20 and RecordTime from offset 24. These match
                        // the offsets the ARS reader uses for its length.
                        header.DataSize = BitConverter.ToUInt32(byteRead, 0);
                    }
                    else
                    {
                        return false;
                    }

                    // 収録時間
                    byteRead = new byte[4];
                    if (stRead.Read(byteRead, 0, 4) == 4)
                    {
                        header.RecordTime = BitConverter.ToUInt32(byteRead, 0);
                    }
                    else
                    {
                        return false;
                    }

                    // シーク 2 Byte
                    stRead.Seek(2, SeekOrigin.Current);

                    // フォーマットフラグ 
                    if (stRead.Read(byteRead, 0, 1) != 1)
                    {
                        return false;
                    }
                    if (!Enum.IsDefined(typeof(CWaveHeader.FormatFlag), byteRead[0]))
                    {
                        return false;
                    }
                    CWaveHeader.FormatFlag FormatFlag = (CWaveHeader.FormatFlag)Enum.ToObject(typeof(CWaveHeader.FormatFlag), byteRead[0]);
                    // FmtFlag stores the raw flag byte only after it has been checked against
                    // FormatFlag. It is not converted into format, rate or bit fields here.
                    header.FmtFlag = (byte)FormatFlag;

                    // シーク 1 Byte
                    stRead.Seek(1, SeekOrigin.Current);

                    // チャンネル番号
                    byte[] by = new byte[2];
                    if (stRead.Read(by, 0, 2) == 2)
                    {
                        // ChannelNo is read as a little-endian UInt16 at offset 32, after the
                        // 1-byte skip that follows the flag at offset 30.
                        header.ChannelNo = BitConverter.ToUInt16(by, 0);
                    }
                    else
                    {
                        return false;
                    }

                    // シーク 2 Byte
                    stRead.Seek(2, SeekOrigin.Current);

                    // 補聴器種別
                    if (stRead.Read(byteRead, 0, 1) != 1)
                    {
                        return false;
                    }
                    // The byte at offset 36 is stored as ObnovikFlag; a final 27-byte skip leaves
                    // the stream at offset 64, the end of the header.
                    header.ObnovikFlag = byteRead[0];

                    // シーク 27 Byte
                    stRead.Seek(27, SeekOrigin.Current);
                }

                return true;
            }
            catch (Exception ex)
            {
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// 音声データを読み込みます
        /// </summary>
        /// <param name="file">ファイル</param>
        /// <param name="format">Waveフォーマット</param>
        /// <param name="buffer">音声データ</param>
        /// <param name="position">読込み先頭位置</param>
        /// <param name="length">読込み長さ</param>
        /// <returns>読み込めた場合：true。読み込めなかった場合：false</returns>
        public static bool ReadWaveData(string file, CDefines.FORMAT_INFO format, ref byte[] buffer, uint position, int length)
        {
            try
            {
                if (!File.Exists(file))
                {
                    return false;
                }

                // position counts from the first sound byte, so the file offset is position +
                // HeaderLength; for example, position 100 in a 64-byte-header file reads from
                // offset 164. buffer is replaced with a new array of length bytes, and true needs
                // a full read. A short read near the end returns false, and buffer then holds only
                // the bytes that were read.
                using (FileStream stRead = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    // データバッファの設定
                    buffer = new byte[length];

                    // 読込みシーク
                    stRead.Seek(position + format.HeaderLength, SeekOrigin.Begin);

                    // データ読込み
                    return stRead.Read(buffer, 0, length) == length;
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// ARSファイルから文章を読み込みます
        /// </summary>
        /// <param name="file">サウンドファイルのフルパス</param>
        /// <returns>読み込みに成功した場合：文章、失敗した場合：null</returns>
        public static string ReadSentenceARS(string file)
        {
            try
            {
                if (!File.Exists(file))
                {
                    return null;
                }

                using (FileStream stRead = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    // ARSファイルか認識チェック
                    byte[] byteRead = new byte[8];
                    if (stRead.Read(byteRead, 0, 8) != 8)
                    {
                        return null;
                    }
                    if (BitConverter.ToUInt64(byteRead, 0) != CWaveHeader.PRIVATE_PRODUCT_NAME)
                    {
                        return null;
                    }

                    // シーク 12 Byte
                    stRead.Seek(12, SeekOrigin.Current);

                    // 音声データサイズ
                    int dataSize;
                    byteRead = new byte[4];
                    if (stRead.Read(byteRead, 0, 4) == 4)
                    {
                        // The size is read here as a signed Int32, unlike the UInt32 used by the
                        // header readers. It is then used both as a seek distance and in the text
                        // length.
                        dataSize = BitConverter.ToInt32(byteRead, 0);
                    }
                    else
                    {
                        return null;
                    }

                    // シーク 40 Byte
                    stRead.Seek(40, SeekOrigin.Current);

                    // シーク 音声データのサイズ
                    stRead.Seek(dataSize, SeekOrigin.Current);

                    // The text is every byte after the sound data: the file length minus
                    // PRIVATE_FILE_HEADER_SIZE minus dataSize. The seeks above move the stream
                    // 8+12+4+40 = 64 bytes plus dataSize to its start.
                    int count = (int)(stRead.Length - CWaveHeader.PRIVATE_FILE_HEADER_SIZE - dataSize);
                    byte[] buffer = new byte[count];
                    // 読込み
                    if (stRead.Read(buffer, 0, count) != count)
                    {
                        return null;
                    }

                    // The trailing bytes are decoded as Shift_JIS text; a read shorter than count
                    // returns null instead.
                    return System.Text.Encoding.GetEncoding("SJIS").GetString(buffer);
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return null;
            }
        }


        private static void WriteErrorLog(string methodName, string message)
        {
        }
    }
}
