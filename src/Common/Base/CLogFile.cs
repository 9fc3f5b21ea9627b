/*
 * Appends comma-separated entries to a shared text log file and rotates that file by size. The
 * public shortcuts and the level-filtered WriteTextLog build a StEventLog and pass it to a private
 * retry wrapper. That wrapper calls WriteLog up to three times and, after each failure, tries to
 * log a note about the failure. WriteLog orders writers across processes with a named system
 * mutex, then creates the folder, rotates an oversized file into numbered copies and appends one
 * Shift_JIS line built by MakeLogLine. The folder, the log name and the active debug level come
 * from AppCommon.Base.LocalData.
 */
#region Usings
using System;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

#endregion
namespace Common.Base
{
    /// <summary>
    /// Instances hold no state; the static methods create one per write only to reach the instance
    /// helpers.
    /// </summary>
    public class CLogFile
    {
        
        /// <summary> ログファイルに書き込む最大サイズ  単位：Byte ★☆修正するならこっち☆★ </summary>
        const int MAX_FILESIZE = 1048576;       //1MB=1024*1024

        /// <summary> ローテーション最大数 ★☆修正するならこっち☆★ </summary>
        const int MAX_CYCLICNUMBER = 10;


        /// <summary> ログ書込みの排他を何ミリ秒間待機するか </summary>
        const int MAX_WAITTIME_LOG = 2000;

        /// <summary> 排他用のチケット番号 </summary>
        const string NUMBERDED_TICKET_NAME_LOG = "WriteFileLog";

        /// <summary>
        /// debugLevel以下のログだけLogを残す
        /// </summary>
        /// <param name="lvl"></param>
        /// <param name="msg"></param>
        public static void WriteTextLog(LogType type, int code, LogLevel lvl, string msg, int subCode = 0, string detailMes = "")
        {
            bool b;
            // The success flag is discarded, so callers of this overload cannot tell whether the
            // entry reached the file.
            WriteTextLog(type, code, lvl, msg, out b, subCode, detailMes);
        }
        /// <summary>
        /// debugLevel以下のログだけLogを残す
        /// </summary>
        /// <param name="lvl"></param>
        /// <param name="msg"></param>
        public static void WriteTextLog(LogType type, int code, LogLevel lvl, string msg, out bool logWriteSuccess, int subCode = 0, string detailMes = "")
        {
            // Only a configured level of LEVEL0, LEVEL1 or LEVEL2 filters anything: a call whose
            // level compares greater than the configured one is dropped and still reports success.
            // Any other configured level lets every call through.
            if (AppCommon.Base.LocalData.DebugLevel == LogLevel.LEVEL0 && lvl > LogLevel.LEVEL0)
            {
                //出力しない
                logWriteSuccess = true;
                return;
            }
            else if (AppCommon.Base.LocalData.DebugLevel == LogLevel.LEVEL1 && lvl > LogLevel.LEVEL1)
            {
                logWriteSuccess = true;
                return;
            }
            else if (AppCommon.Base.LocalData.DebugLevel == LogLevel.LEVEL2 && lvl > LogLevel.LEVEL2)
            {
                logWriteSuccess = true;
                return;
            }

            //改行コード削除
            if (! string.IsNullOrEmpty(msg))
            {
                // Line breaks are stripped because each entry must take exactly one line of the
                // file, and MakeLogLine ends every entry with CRLF. The detail text is passed on
                // unchanged.
                msg = msg.Replace("\r", "").Replace("\n", "");
            }

            //ログ情報を作成
            StEventLog stLog1 = new StEventLog();
            stLog1.LogDateTime = DateTime.Now;
            stLog1.Type = (short)type;
            stLog1.Code = code;
            stLog1.SubCode = subCode;
            stLog1.Message = msg;
            stLog1.Notes = detailMes;

            WriteTextLog(stLog1, out logWriteSuccess);
        }

        /// <summary>
        /// Makes up to three WriteLog attempts and reports success if any of them appends the
        /// entry. Before each retry it pumps pending Windows Forms messages with DoEvents and tries
        /// to append an INFO note about the failure; if the note fails, it is skipped.
        /// </summary>
        private static void WriteTextLog(StEventLog eventLog, out bool logWriteSuccess)
        {
            CLogFile cls = new CLogFile();

            try
            {
                cls.WriteLog(eventLog);
            }
            catch
            {
                System.Windows.Forms.Application.DoEvents();

                try
                {
                    // StEventLog is a struct, so WriteDebugTextLog edits its own copy; the entry
                    // retried below keeps its original code, type and message.
                    WriteDebugTextLog(eventLog, "Program->WriteTextLog(): ファイル書込みエラー 1 （{0}）", false);
                }
                catch
                {
                    // With doNotLog set the call returns at once, so a failing note is simply
                    // dropped and the retry still runs.
                    WriteDebugTextLog(eventLog, string.Empty, true);
                }

                try
                {
                    cls.WriteLog(eventLog);
                }
                catch
                {//異常発生時、ウェイト
                    System.Windows.Forms.Application.DoEvents();

                    try
                    {
                        WriteDebugTextLog(eventLog, "Program->WriteTextLog(): ファイル書込みエラー 2 （{0}）", false);
                    }
                    catch
                    {
                        WriteDebugTextLog(eventLog, string.Empty, true);
                    }
                    //２回目の試行
                    try
                    {
                        cls.WriteLog(eventLog);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        //デバック用にエラー出力 
                        try
                        {
                            WriteDebugTextLog(eventLog, string.Format("Program->WriteTextLog(): ファイル書込みエラー 3 （{0}）", ex.Message), false);
                        }
                        catch
                        {
                            WriteDebugTextLog(eventLog, string.Empty, true);
                        }
                        // A failed third write is reported whether or not its debug note was
                        // written.
                        logWriteSuccess = false;
                        return;
                    }
                }
            }
            // Reached when the first, second or third attempt succeeded.
            logWriteSuccess = true;
            return;
        }



        /// <summary>
        /// Appends a note entry that reuses the failed entry's timestamp, sub code, user, source
        /// and host. It sets the code to 0, the type to INFO, the message to debugLog and the notes
        /// to empty. It does not retry, so a write failure propagates to the caller.
        /// </summary>
        private static void WriteDebugTextLog(StEventLog eventLog, string debugLog, bool doNotLog = false)
        {
            if (doNotLog) return;

            CLogFile cls = new CLogFile();

            eventLog.Code = 0;
            eventLog.Type = (short)LogType.INFO;
            eventLog.Message = debugLog;
            eventLog.Notes = string.Empty;

            //EventLogに書き込む
            try
            {
                cls.WriteLog(eventLog);
            }
            catch (Exception)
            {
                throw;
            }
        }



        /// <summary>
        /// debugLevel以下のログだけLogを残す
        /// </summary>
        /// <param name="lvl"></param>
        /// <param name="msg"></param>
        public static void Info(string msg)
        {
            WriteTextLog(LogType.INFO, AppCommon.Base.LocalData.LOG_CODE_INFO, LogLevel.LEVEL0, msg);
        }

        public static void Warning(string msg)
        {
            WriteTextLog(LogType.WARNING, AppCommon.Base.LocalData.LOG_CODE_WARNING, LogLevel.LEVEL0, msg);
        }
        /// <summary>
        /// デバッグレベル2（通常運転時の出力設定）
        /// </summary>
        /// <param name="lvl"></param>
        /// <param name="msg"></param>
        public static void Error(string msg)
        {
            WriteTextLog(LogType.CAUTION, AppCommon.Base.LocalData.LOG_CODE_CAUTION, LogLevel.LEVEL2, msg);
        }

        /// <summary>
        /// 開発用のログ。ログ仕様書には定義がない隠しログ。
        /// バイナリ通信等を全て記録する。
        /// </summary>
        /// <param name="msg"></param>
        public static void Dev(string msg)
        {
            WriteTextLog(LogType.DEBUG, AppCommon.Base.LocalData.LOG_CODE_DEBUG, LogLevel.LEVEL3, msg);
        }
        /// <summary>
        /// Appends one entry while holding the cross-process mutex. It throws TimeoutException when
        /// the mutex is not obtained within MAX_WAITTIME_LOG (2000 ms) and lets any I/O error
        /// propagate, which leaves retries to the static wrapper.
        /// </summary>
        public void WriteLog(StEventLog eventLog)
        {
            // The system mutex orders writers across processes. A mutex abandoned by a writer that
            // died is owned by this thread once WaitOne reports it, and is released below.
            using (Mutex mut = new Mutex(false, NUMBERDED_TICKET_NAME_LOG))
            {
                bool acquired = false;
                try
                {
                    try
                    {
                        // WaitOne returns false on timeout. acquired then stays false, so the
                        // finally block does not release a mutex this thread never owned, which
                        // would throw.
                        acquired = mut.WaitOne(MAX_WAITTIME_LOG, false);
                    }
                    catch (AbandonedMutexException)
                    {
                        acquired = true;
                    }
                    if (acquired)
                    {
                        lock (this)
                        {
                            // The path is rebuilt on every write, so a change to PcLogPath or
                            // LogName takes effect on the next entry. Directory creation, rotation
                            // and the append run in that order inside the mutex, so no other
                            // process appends while the file is being renamed.
                            string logFullPath = string.Format("{0}\\{1}", AppCommon.Base.LocalData.PcLogPath, AppCommon.Base.LocalData.LogName);

                            //ディレクトリを作る
                            MakeParentDirectory(logFullPath);

                            //最大サイズを超えていると入れ替え
                            FileCyclic(logFullPath);

                            //エンコードに合わせて書き込み
                            System.IO.File.AppendAllText(logFullPath, MakeLogLine(eventLog), System.Text.Encoding.GetEncoding("Shift_JIS"));

                        }
                    }
                    else
                    {
                        // Not written: the caller's retries and failure report take over.
                        throw new TimeoutException(NUMBERDED_TICKET_NAME_LOG);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // Release only when the mutex is owned: this covers both a successful wait and
                    // an abandoned mutex taken over in the catch above.
                    if (acquired)
                    {
                        mut.ReleaseMutex();
                    }
                    mut.Close();
                }
            }
        }

        /// <summary>
        /// ●ログ出力のフォーマット●
        /// ・      :ログ種別
        /// ユーザー名:イベントログのユーザー名
        /// 日時　　　:ログ出力の時系列な順序を分析できるようにするため。
        ///             テキストログのデフォルトの「年月日時秒」だけでは時間単位の順序が分析できないため、
        ///             「ミリ秒」も追加した书式とする。
        /// Textlogコード      :例)「0x00000103」のように16進数で2行追加。プログラムが追加する「MTOPDN01」等の付加情報も、
        ///              人が読めるように16進数で表示するようにする為。
        /// プログラム名:ログ出力を行ったプログラム名
        /// メッセージ:●ログ情報として各プログラムから渡された項目。
        ///             例)ログ情報のメインメッセージ例) 
        ///                →「車線情報受信ﾀｲﾑｱｳﾄ;ﾊｰﾄﾋﾞｰﾄ　Bufferindex; その998」のように最大２項目表示できることとする。
        ///             重要情報は「;」の後のメッセージにする。
        ///             テキストログ上の視認性向上のため、メインメッセージとサブメッセージを識別する「;」区切り文字を挿入する。
        /// 備考情報（ステータス情報がある場合）:文字数制限なしとする。
        /// </summary>
        private string MakeLogLine(StEventLog eventLog)
        {
            // Comma-separated. The message and notes, the free-text fields, are quoted when they
            // hold a comma or a quote, so the columns stay in place.
            StringBuilder oLogLine = new StringBuilder(AppCommon.Base.ProgramBase.STRINGBUILDER_INITIAL_BUFFER_SIZE);

            // Builds nine columns in this order: type label, user, timestamp with milliseconds,
            // code, sub code, source, message, notes and host name, ending with CRLF.
            oLogLine.AppendFormat("{0},", LogTypeConv(eventLog.Type)); //ログ種別
            oLogLine.AppendFormat("{0},", eventLog.UserName); //ユーザ名
            oLogLine.AppendFormat("{0:yyyy/MM/dd HH:mm:ss.fff},", eventLog.LogDateTime); 
            // X8 writes eight upper-case hex digits with leading zeros: code 259 gives 0x00000103,
            // and a negative code such as -1 gives 0xFFFFFFFF.
            oLogLine.AppendFormat("0x{0:X8},", eventLog.Code); //Textlogコード
            oLogLine.AppendFormat("0x{0:X8},", eventLog.SubCode); //Textlogコード
            oLogLine.AppendFormat("{0},", eventLog.Source); //プログラム名
            // Only the message and the notes go through CsvField; user, source and host are
            // written as they are.
            oLogLine.AppendFormat("{0},", CsvField(eventLog.Message)); //ログ情報（プログラム名、メッセージ、ログ以前の最大２項目）
            oLogLine.AppendFormat("{0},", CsvField(eventLog.Notes)); //備考情報（ステータス情報がある場合）
            oLogLine.AppendFormat("{0}\r\n", eventLog.HostName); //PC名

            return oLogLine.ToString();
        }

        /// <summary>
        /// Quotes a field that holds a comma or a quote, doubling the quotes inside it.
        /// </summary>
        private static string CsvField(string field)
        {
            // Example: the text a,"b" becomes "a,""b""" and abc stays abc; null is returned
            // unchanged and prints as an empty column.
            return field != null && (field.Contains(",") || field.Contains("\"")) ? "\"" + field.Replace("\"", "\"\"") + "\"" : field;
        }

        /// <summary>
        /// ログ種別を変換する
        /// </summary>
        /// <param name="logType"></param>
        /// <returns></returns>
        private string LogTypeConv(short logType)
        {
            // A type with no case here, such as the DEBUG type used by Dev, gets the default label
            // 不明.
            switch (logType)
            {
                case (short)LogType.INFO://情報
                    return "情報";
                case (short)LogType.RECOVERY://復旧
                    return "復旧";
                case (short)LogType.CAUTION://注意
                    return "注意";
                case (short)LogType.WARNING: //警告
                    return "警告";
                case (short)LogType.ERROR://エラー
                    return "エラー";
                default:
                    return "不明";
            }
        }

        /// <summary>
        /// ローテーションを行う
        /// </summary>
        /// <param name="FileFullPath"></param>

        private void FileCyclic(string FileFullPath)
        {
            // Rotates only when the current file exists and is at least MAX_FILESIZE (1,048,576)
            // bytes. The check runs before the append, so a file at 1,048,000 bytes still takes
            // the next entry and grows past the limit; the write after that rotates it.
            try
            {
                System.IO.FileInfo oFile = new System.IO.FileInfo(FileFullPath);

                //ファイルが存在しないときはなにもしない
                if (oFile.Exists == false) return;

                //指定サイズを超えていないときは終了
                if (oFile.Length < MAX_FILESIZE) return;

                //ログファイル一覧取得
                string FileDir = System.IO.Path.GetDirectoryName(FileFullPath);
                // The extension is dropped from the rotated names, so app.log becomes "app.01"
                // and so on.
                string FileName = System.IO.Path.GetFileNameWithoutExtension(FileFullPath);

                //ローテーションを行う
                for (int i = MAX_CYCLICNUMBER; i >= 0; i--)
                {
                    // The loop runs from 10 down to 0. name.10 is deleted, name.09 moves to
                    // name.10, and so on down to name.01 moving to name.02; finally the live file
                    // becomes name.01. The descending order empties each target before it is used,
                    // since File.Move throws when the destination exists. At most ten rotated
                    // copies are kept.
                    if (i == MAX_CYCLICNUMBER)
                    {//削除する
                        if (System.IO.File.Exists(FileDir + @"\" + FileName + "." + string.Format("{0:D2}", i)))
                        {
                            System.IO.File.Delete(FileDir + @"\" + FileName + "." + string.Format("{0:D2}", i));
                        }

                    }
                    else if (i == 0)//カレントログファイル
                    {
                        // After this move the log path no longer exists, and the following
                        // AppendAllText creates a new file.
                        System.IO.File.Move(FileFullPath, FileDir + @"\" + FileName + "." + string.Format("{0:D2}", i + 1));
                    }
                    else
                    {
                        if (System.IO.File.Exists(FileDir + @"\" + FileName + "." + string.Format("{0:D2}", i)) == true)
                        {
                            System.IO.File.Move(FileDir + @"\" + FileName + "." + string.Format("{0:D2}", i), FileDir + @"\" + FileName + "." + string.Format("{0:D2}", i + 1));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// フォルダを作成する
        /// </summary>
        /// <param name="path"></param>
        private void MakeParentDirectory(string path)
        {
            try
            {
                // The argument is the log file's path; DirectoryInfo accepts it, and Parent is the
                // folder that holds the log. CreateDirectory also creates any missing folders
                // above it.
                System.IO.DirectoryInfo oDirInfo = new System.IO.DirectoryInfo(path);

                if ((oDirInfo.Parent.Exists == false))
                {
                    System.IO.Directory.CreateDirectory(oDirInfo.Parent.FullName);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
