/*
 * Converts one source audio file into a destination message file and records it in the destination
 * message table. ReadChannel loads that table through CChannelLogic and has to succeed first,
 * because ConvertingAudioFile looks the file's channel up in ChannelLogic.MesTbl. Each conversion
 * copies the source to a temporary file, reads and checks its header and sound data, writes a
 * private header plus the data under the message's WaveFile name, then updates and writes that
 * message's row. On any failure it returns false and leaves the reason in ErrMsg for the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AppCommon.Base;
using AppCommon.Database;
using AppCommon.SoundLogic;
using Common.Base;
using Common.Database.Entities;

namespace AppCommon.Logic
{
    /// <summary>
    /// 音声ファイル(ch0NN.bin / Msg_NN.wav)をAT-4000N用のメッセージファイルに変換するクラス
    /// </summary>
    internal class CConvertAudio : IDisposable
    {
        /// <summary>
        /// Holds the last failure reason; the caller copies it out after a false return.
        /// </summary>
        public ErrMessage ErrMsg;

        /// <summary>
        /// 私用ヘッダ内の録音時間(ms)の位置
        /// </summary>
        private const int RECORD_TIME_OFFSET = 24;

        /// <summary>
        /// 変換先のメッセージテーブル
        /// </summary>
        private CChannelLogic ChannelLogic;

        private bool disposedValue = false;

        /// <summary>
        /// Builds the error holder and the message-table logic; no database is read until
        /// ReadChannel is called.
        /// </summary>
        public CConvertAudio()
        {
            ErrMsg = new ErrMessage();
            ChannelLogic = new CChannelLogic();
        }

        /// <summary>
        /// 変換先DBのメッセージテーブルを読み込む
        /// </summary>
        public bool ReadChannel()
        {
            // On failure the channel logic's own error text is appended, so the caller sees the
            // database reason.
            if (!ChannelLogic.ReadChannel())
            {
                ErrMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_READ_DB_FAIL,
                    MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ChannelLogic.ErrorMessage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 音声ファイル1件を変換し、MSGフォルダとメッセージテーブルに書き込む
        /// </summary>
        /// <param name="file">ch0NN.bin / Msg_NN.wav</param>
        public bool ConvertingAudioFile(string file)
        {
            string method = MethodBase.GetCurrentMethod().Name + "() -> Reason: ";
            string target = " -> Target: " + file;
            // The extension alone decides which temporary file is used and where the two-digit
            // number sits in the name.
            bool isBin = Path.GetExtension(file) == ProgramBase.EXTENSION_BIN_FILE;
            string tempFile = isBin ? ProgramBase.TempBin : ProgramBase.TempWav;

            try
            {
                // 変換元チャンネル → 変換先チャンネル (スケジュールのメッセージと同じ割当て)
                string name = Path.GetFileName(file);
                // The number is taken by position. In "ch012.bin", characters 3 and 4 (counting
                // from 0) give "12", and in "Msg_12.wav", characters 4 and 5 give "12". A name too
                // short for this throws, and the outer catch reports it as AUDIO_CONVERT_EXCEPT.
                int channel = CConvertAtp.ToChannelNum(Function.ParseInt(isBin ? name.Substring(3, 2) : name.Substring(4, 2)));

                TAB_MESSAGE message = ChannelLogic.MesTbl.FirstOrDefault(x => x.ChannelNum == channel);
                // A channel with no row in the loaded table has no WaveFile name to write to, so
                // it is rejected before any file is touched.
                if (message == null)
                {
                    ErrMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_NOT_EXIST, method + "ChannelNotExist" + target);
                    return false;
                }

                // 一時ファイル作成
                try
                {
                    // The copy overwrites any leftover temporary file. The finally block deletes
                    // the temporary file on every exit, including the early returns below.
                    File.Copy(file, tempFile, true);
                }
                catch (Exception ex)
                {
                    ErrMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_MAKE_FAIL_TEMP, method + ex.Message + target);
                    return false;
                }

                // ヘッダ読込み
                CDefines.FORMAT_INFO format = new CDefines.FORMAT_INFO();
                if (!CSoundFileRead.ReadFileHeader(tempFile, ref format))
                {
                    ErrMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_HEADER_CHECK_FAIL, method + "HeaderCheckFailed" + target);
                    return false;
                }

                // フォーマットチェック (変換先のヘッダで表せる形式のみ)
                CWaveHeader.FormatFlag flag = CWaveHeader.GetFormatFlag(format.FormatId, format.Frequency);
                // Rejects what the private header cannot describe: a format id and frequency with
                // no flag, anything but mono, or a bit depth other than the one the flag implies.
                if (flag == CWaveHeader.FormatFlag.NON
                    || format.ChannelNum != CWaveHeader.ChannelNum.MONORAL
                    || format.BitPerSample != CWaveHeader.FormatFlagToBPS(flag))
                {
                    ErrMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_ABNORMAL_FORMAT, method + "AbnormalFormat" + target);
                    return false;
                }

                // 音声データ読込み
                byte[] data = new byte[0];
                // Reads SoundDataLength bytes of sound data from the start of the data.
                if (!CSoundFileRead.ReadWaveData(tempFile, format, ref data, 0, (int)format.SoundDataLength))
                {
                    ErrMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_CONVERT_FAIL, method + "ReadWaveDataFailed" + target);
                    return false;
                }

                // メッセージファイル出力 (私用ヘッダ64byte + 音声データ)
                byte[] header = new CWaveHeader((uint)data.Length, flag, CWaveHeader.ChannelNum.MONORAL,
                    (int)CWaveHeader.ChannelType.MESSAGE, channel, CWaveHeader.ObnovikFlag.NOT_OBNOVIK).GetPrivateFileHeader();
                try
                {
                    // FileMode.Create replaces an existing message file of the same name.
                    using (FileStream fs = new FileStream(ProgramBase.ExportFolderAudioFile + "\\" + message.WaveFile, FileMode.Create, FileAccess.Write))
                    {
                        fs.Write(header, 0, header.Length);
                        fs.Write(data, 0, data.Length);
                    }
                }
                catch (Exception ex)
                {
                    ErrMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_SET_FAIL_OUTPUT, method + ex.Message + target);
                    return false;
                }

                // メッセージテーブル更新
                int recordLength = (int)BitConverter.ToUInt32(header, RECORD_TIME_OFFSET);
                // The recording time stored in the table is read back from the header just built,
                // as 4 bytes at RECORD_TIME_OFFSET, so the row and the file agree. The row is
                // changed in memory first, and then WriteChannel saves that one message.
                ChannelLogic.UpdateChannelList(message.MessageNum, recordLength, (int)CWaveHeader.ObnovikFlag.NOT_OBNOVIK,
                    CSqLiteDefine.ExistFlagValue.True, (int)flag, "");
                if (!ChannelLogic.WriteChannel(message.MessageNum))
                {
                    ErrMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_DB_WRITW_FAIL, method + ChannelLogic.ErrorMessage + target);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Only unexpected exceptions are also written to the log file; the handled
                // failures above only set ErrMsg.
                ErrMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_CONVERT_EXCEPT, method + ex.Message + target);
                CLogFile.Error(method + ex.Message + target);
                return false;
            }
            finally
            {
                Function.DeleteFile(tempFile);
            }

            return true;
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    ChannelLogic?.Dispose();
                    ChannelLogic = null;
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Explicit implementation, so Dispose is reached through IDisposable, for example by a
        /// using block.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
        }
    }
}
