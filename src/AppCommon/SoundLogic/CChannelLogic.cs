/*
 * Keeps an in-memory list of TAB_MESSAGE rows, loaded through CDbTable_Message, and offers lookups
 * and edits keyed by message number. ReadChannel(bool, bool) hands the list to the database reader
 * by ref, while the other ReadChannel overloads and ReadChannelList append new rows to it. The
 * mode-based loaders then return false if any MessageNum appears more than once. Getters and the
 * UpdateChannelList overloads act on the first row whose MessageNum matches, and edits stay in
 * memory until WriteChannel sends all rows, or one message's rows, back to the database.
 * DeleteChannelList also removes that message's wave file from CDefines.SoundDirectory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

using Common.Base;
using Common.Database.Entities;

namespace AppCommon.SoundLogic
{
    /// <summary>
    /// システム共通処理クラス
    /// </summary>
    public class CChannelLogic : IDisposable
    {
        // メッセージテーブル
        public List<TAB_MESSAGE> MesTbl;
        // チャンネルテーブル
        private AppCommon.Database.CDbTable_Message DBMessage;
        // エラーメッセージ
        public string ErrorMessage;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CChannelLogic()
        {
            // The database accessor is created once here and reused by every read and write until
            // Dispose releases it.
            this.DBMessage = new AppCommon.Database.CDbTable_Message();
            // Starting with an empty list lets the appending loaders use Concat straight away, and
            // it means lookups made before any read find no row.
            this.MesTbl = new List<TAB_MESSAGE>();
        }


        /// <summary>
        /// 対応音声ファイル名を取得
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <returns>ファイル有:True　無：False</returns>
        public bool GetFileAllocation(int msgNum)
        {
            try
            {
                // First() throws when no row has msgNum, and the catch turns that into false. Only
                // an ExistFlag of exactly 1 gives true, so a value such as 2 also counts as "no
                // file".
                int ret = this.MesTbl.Where(x => x.MessageNum == msgNum).Select(x => x.ExistFlag).First();
                return (ret == 1);
            }
            catch (System.Exception ex)
            {
                // The log text has the form Namespace->Class->Method():message, and the same
                // pattern is used by the other catch blocks.
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()" + ":" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// チャンネル名を取得する
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <returns></returns>
        public string GetChannelName(int msgNum)
        {
            // This getter has no try/catch, so an unknown msgNum throws InvalidOperationException
            // from First() to the caller. The same holds for GetViewColor, GetRecordLength,
            // GetObnovikFlag, GetExistFlag and GetFormat.
            return this.MesTbl.Where(x => x.MessageNum == msgNum).Select(x => x.ChannelName).First();
        }
        /// <summary>
        /// 画面表示色を取得する
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <returns></returns>
        public int GetViewColor(int msgNum)
        {
            return this.MesTbl.Where(x => x.MessageNum == msgNum).Select(x => x.ViewColor).First();
        }
        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <returns></returns>
        public string GetWaveFile(int msgNum)
        {
            try
            {
                // If no row matches, the exception is logged and an empty string is returned, so
                // callers cannot tell a missing row from a row whose WaveFile is empty.
                return this.MesTbl.Where(x => x.MessageNum == msgNum).Select(x => x.WaveFile).First();
            }
            catch (System.Exception ex)
            {
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()" + ":" + ex.Message);
                return string.Empty;
            }
        }
        /// <summary>
        /// 音声メッセージ時間
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <returns></returns>
        public int GetRecordLength(int msgNum)
        {
            return this.MesTbl.Where(x => x.MessageNum == msgNum).Select(x => x.RecordLength).First();
        }
        /// <summary>
        /// ランプ点灯の有無
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <returns></returns>
        public int GetObnovikFlag(int msgNum)
        {
            return this.MesTbl.Where(x => x.MessageNum == msgNum).Select(x => x.ObnovikFlag).First();
        }
        /// <summary>
        /// ファイルパスをフル名称で取得する
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <returns></returns>
        public string GetWaveFullPath(int msgNum)
        {
            try
            {
                string directory = CDefines.SoundDirectory;
                string filename = this.MesTbl.Where(x => x.MessageNum == msgNum).Select(x => x.WaveFile).First();
                // The directory and file name are joined with a backslash. For example, directory
                // "snd" and file "a.wav" give "snd\a.wav". A missing row returns string.Empty
                // through the catch below.
                string path = string.Format("{0}\\{1}", directory, filename);
                return path;
            }
            catch (System.Exception ex)
            {
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()" + ":" + ex.Message);
                return string.Empty;
            }

        }
        /// <summary>
        /// 音声ファイル有無
        /// </summary>
        /// <param name="msgNum"></param>
        /// <returns></returns>
        public int GetExistFlag(int msgNum)
        {
            return this.MesTbl.Where(x => x.MessageNum == msgNum).Select(x => x.ExistFlag).First();
        }
        /// <summary>
        /// フォーマットを取得
        /// </summary>
        /// <param name="msgNum"></param>
        /// <returns></returns>
        public int GetFormat(int msgNum)
        {
            return this.MesTbl.Where(x => x.MessageNum == msgNum).Select(x => x.Format).First();
        }


        /// <summary>
        /// チャンネル名のみ更新する
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <param name="name">チャンネル名</param>
        public void UpdateChannelList(int msgNum, string name)
        {
            try
            {
                // This overload changes only ChannelName and logs, rather than throws, when msgNum
                // has no row.
                this.MesTbl.Where(x => x.MessageNum == msgNum).First().ChannelName = name;
            }
            catch (System.Exception ex)
            {
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()" + ":" + ex.Message);
            }
        }
        /// <summary>
        /// 画面表示色のみ更新する
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <param name="color">画面表示色</param>
        public void UpdateChannelList(int msgNum, int color)
        {
            // Unlike the string overload, this one has no catch, so an unknown msgNum throws to
            // the caller.
            this.MesTbl.Where(x => x.MessageNum == msgNum).First().ViewColor = color;
        }

        /// <summary>
        /// 音声関連項目のみ更新する
        /// </summary>
        /// <param name="rec_length"></param>
        /// <param name="obnovik"></param>
        /// <param name="exist"></param>
        /// <param name="format"></param>
        public void UpdateChannelList(int msgNum, int rec_length, int obnovik, int exist, int format, string speechText)
        {
            try
            {
                // The row is changed in place inside MesTbl, and nothing reaches the database
                // until WriteChannel is called.
                var result = this.MesTbl.Where(x => x.MessageNum == msgNum).First();
                result.RecordLength = rec_length;
                // A row that still holds the database default color, for example one just reset by
                // DeleteChannelList, is given CDefines.DefaultColor. A color set earlier through
                // UpdateChannelList(int, int) is left as it is.
                if(result.ViewColor == AppCommon.Database.CSqLiteDefine.DEFAULT_MESSAGE_VIEWCOLOR)
                {
                    result.ViewColor = CDefines.DefaultColor;
                }
                result.ObnovikFlag = obnovik;
                result.ExistFlag = exist;
                result.Format = format;
                result.SpeechText = speechText;
            }
            catch (System.Exception ex)
            {
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()" + ":" + ex.Message);
            }
        }
        /// <summary>
        /// チャンネル設定を初期化する
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        public bool DeleteChannelList(int msgNum)
        {
            try
            {
                // GetWaveFullPath returns an empty path when the row is missing, and File.Exists
                // is false for it, so the missing row is then reported by First() on the next
                // step.
                if (File.Exists(this.GetWaveFullPath(msgNum)))
                {
                    File.Delete(this.GetWaveFullPath(msgNum));
                }
                // The fields are reset to their empty values, but ChannelName is not reset. As
                // with the other edits, the reset is only in memory until WriteChannel runs.
                var result = this.MesTbl.Where(x => x.MessageNum == msgNum).First();
                result.RecordLength = 0;
                result.ViewColor = AppCommon.Database.CSqLiteDefine.DEFAULT_MESSAGE_VIEWCOLOR;
                result.ObnovikFlag = 0;
                result.ExistFlag = 0;
                result.Format = 0;
                result.SpeechText = string.Empty;
                return true;
            }
            catch (System.Exception ex)
            {
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()" + ":" + ex.Message);
                // False here can also mean that the file was already deleted but the row was not
                // found. The deletion is not undone.
                return false;
            }
        }

        /// <summary>
        /// メッセージテーブル(MESSAGE.db)からデータを読み込む
        /// </summary>
        /// <returns>成功：True　失敗：False</returns>
        public bool ReadChannel(bool tempConnect = false, bool masterConnect = false)
        {
            try
            {
                // MesTbl is passed by ref, so the reader can fill it or replace the list object
                // itself. This is the only read that does not go through Concat.
                if (!this.DBMessage.ReadMessageTbl(ref MesTbl, tempConnect, masterConnect))
                {
                    // ErrorMessage is copied from the accessor only on failure. It keeps its last
                    // value across later successful calls.
                    this.ErrorMessage = this.DBMessage.ErrorMessage;
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // This catch also fills ErrorMessage and logs without the namespace and class
                // prefix used elsewhere.
                ErrorMessage = System.Reflection.MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                CLogFile.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 指定したチャンネルのみ取得する
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <returns></returns>
        public bool ReadChannel(int msgNum)
        {
            try
            {
                List<TAB_MESSAGE> Tbl = new List<TAB_MESSAGE>();
                // The rows for one message number are read into a separate list so they can be
                // appended to the rows already loaded.
                if (!this.DBMessage.ReadMessageTbl(ref Tbl, msgNum, false, false))
                {
                    ErrorMessage = this.DBMessage.ErrorMessage;
                    return false;
                }
                // Concat followed by ToList builds a new list, so any reference to the old MesTbl
                // list held by a caller does not see the added rows. Reading the same number twice
                // leaves duplicate rows.
                this.MesTbl = this.MesTbl.Concat(Tbl).ToList();
                return true;
            }
            catch (System.Exception ex)
            {
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()" + ":" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 連続したチャンネルのみ取得する
        /// </summary>
        /// <returns>True:読み込みOK　False:読み込みNG</returns>
        public bool ReadChannel(int start_id, int channel_num, bool tempConnect = false, bool masterConnect = false)
        {
            List<TAB_MESSAGE> Tbl = new List<TAB_MESSAGE>();
            // This reads channel_num consecutive rows from start_id. It has no try/catch, so an
            // exception from the accessor reaches the caller.
            if (!this.DBMessage.ReadMessageTbl(ref Tbl, start_id, channel_num, tempConnect, masterConnect))
            {
                ErrorMessage = this.DBMessage.ErrorMessage;
                return false;
            }
            // The rows are appended in the same way as in ReadChannel(int), so the duplicate
            // checks in the mode-based loaders are what detect a range read twice.
            this.MesTbl = this.MesTbl.Concat(Tbl).ToList();
            return true;
        }
        /// <summary>
        /// メッセージテーブルからデータを読み込む
        /// </summary>
        /// <param name="mode"></param>
        /// <returns>成功：True　失敗：False</returns>
        public bool ReadChannel(ActionMode mode)
        {
            // Only AT_Basic loads anything. AT_Network only checks the rows that are already
            // loaded, and any other mode returns false.
            switch (mode)
            {
                case ActionMode.AT_Basic:
                    if (!ReadChannel(CDefines.MessageStartChannelId, CDefines.MessageChannelNum))
                    {
                        return false;
                    }
                    // Every MessageNum is unique exactly when the group count equals the row
                    // count. For example, numbers 1, 2, 2 give 2 groups against 3 rows, so the
                    // result is false. The rows just appended are not removed when this check
                    // fails.
                    if (this.MesTbl.GroupBy(x => x.MessageNum).Count() != this.MesTbl.Count())
                    {
                        return false;
                    }
                    return true;
                // No read is done for this mode, so the result depends on whatever earlier calls
                // put into MesTbl.
                case ActionMode.AT_Network:
                    if (this.MesTbl.GroupBy(x => x.MessageNum).Count() != this.MesTbl.Count())
                    {
                        return false;
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// ChannelTableを読み込む
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool ReadChannelByProduct(ActionMode mode)
        {
            switch (mode)
            {
                case ActionMode.AT_Basic:
                    // The && short-circuits, so the reads run in the order stop, greet, the
                    // message range, then external sound. The first one that fails stops the rest,
                    // and rows already appended stay in MesTbl.
                    if (!(this.ReadChannel(CDefines.StopMessageNum) && this.ReadChannel(CDefines.GreetMessageNum) && this.ReadChannel(CDefines.MessageStartChannelId, CDefines.MessageChannelNum) && this.ReadChannel(CDefines.ExternalSoundMessageNum)))
                    {
                        return false;
                    }
                    if (this.MesTbl.GroupBy(x => x.MessageNum).Count() != this.MesTbl.Count())
                    {
                        return false;
                    }
                    return true;
                case ActionMode.AT_Network:
                    if (this.MesTbl.GroupBy(x => x.MessageNum).Count() != this.MesTbl.Count())
                    {
                        return false;
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// スケジュール用にChannelTableを読み込む
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool ReadChannelForSchedule(ActionMode mode)
        {
            switch (mode)
            {
                case ActionMode.AT_Basic:
                    // The stop-channel range is loaded before the message range. If it fails, the
                    // message range is not read.
                    if (!this.ReadChannel(CDefines.StopChannelId, CDefines.StopChannelNum))
                    {
                        return false;
                    }
                    if (!this.ReadChannel(CDefines.MessageStartChannelId, CDefines.MessageChannelNum))
                    {
                        return false;
                    }
                    if (this.MesTbl.GroupBy(x => x.MessageNum).Count() != this.MesTbl.Count())
                    {
                        return false;
                    }
                    return true;
                case ActionMode.AT_Network:
                    if (this.MesTbl.GroupBy(x => x.MessageNum).Count() != this.MesTbl.Count())
                    {
                        return false;
                    }
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// ChannelTableを読み込む
        /// </summary>
        /// <param name="Tbl"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool ReadChannelList(List<TAB_MESSAGE> Tbl, ActionMode mode, bool guidOnly = false)
        {
            switch (mode)
            {
                case ActionMode.AT_Basic:
                    // Only rows of the caller's Tbl with MessageNum from 1 to 20 are taken. Tbl
                    // must not be null in this mode, because Where would throw.
                    if (guidOnly)
                    {
                        // 音声ガイドのみ
                        this.MesTbl = this.MesTbl
                                        .Concat(Tbl.Where(x => 1 <= x.MessageNum && x.MessageNum < 21)
                                        .OrderBy(x => x.MessageNum)
                                        .ToList())
                                        .ToList();
                    }
                    else
                    {
                        // Without guidOnly the window is 1 to 23, so for example row 21 is kept
                        // here but dropped when guidOnly is set. In both branches the rows are
                        // sorted by MessageNum before they are appended.
                        this.MesTbl = this.MesTbl
                                            .Concat(Tbl.Where(x => 1 <= x.MessageNum && x.MessageNum < 24)
                                            .OrderBy(x => x.MessageNum)
                                            .ToList())
                                            .ToList();
                    }
                    // An appended row whose number is already in MesTbl makes this return false,
                    // but the appended rows remain in the list.
                    if (this.MesTbl.GroupBy(x => x.MessageNum).Count() != this.MesTbl.Count())
                    {
                        return false;
                    }
                    return true;
                // In this mode Tbl is ignored entirely, and only the duplicate check on the
                // current list runs.
                case ActionMode.AT_Network:
                    if (this.MesTbl.GroupBy(x => x.MessageNum).Count() != this.MesTbl.Count())
                    {
                        return false;
                    }
                    return true;
                default:
                    return false;

            }
        }

        /// <summary>
        /// チャンネルテーブルへ書込みを行う
        /// </summary>
        public bool WriteChannel()
        {
            try
            {
                // The whole in-memory list, including rows appended by every earlier read, is
                // handed to the accessor in one call.
                if (!this.DBMessage.WriteMessageTbl(this.MesTbl, false))
                {
                    ErrorMessage = this.DBMessage.ErrorMessage;
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()" + ":" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 指定したチャンネルのみ書込む
        /// </summary>
        /// <param name="msgNum">メッセージ番号</param>
        /// <returns></returns>
        public bool WriteChannel(int msgNum)
        {
            try
            {
                // The filter picks out every row with this number, so duplicate rows are all
                // written. If there is no match, an empty list is passed on without an error
                // raised here.
                List<TAB_MESSAGE> Tbl = this.MesTbl.Where(w => w.MessageNum == msgNum).ToList();
                if (!this.DBMessage.WriteMessageTbl(Tbl, false))
                {
                    ErrorMessage = this.DBMessage.ErrorMessage;
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()" + ":" + ex.Message);
                ErrorMessage = System.Reflection.MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                return false;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// This flag makes a second Dispose call do nothing.
        /// </summary>
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // After disposal MesTbl is null, so any later lookup or update fails. The
                    // methods with catch blocks log this and return their fallback value.
                    this.MesTbl?.Clear();
                    this.MesTbl = null;

                    // Disposing the accessor here means ReadChannel and WriteChannel cannot be
                    // used after Dispose.
                    this.DBMessage?.Dispose();
                    this.DBMessage = null;
                }

                disposedValue = true;
            }
        }

        // このコードは、破棄可能なパターンを正しく実装できるように追加されました。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
        }
        #endregion
    }
}
