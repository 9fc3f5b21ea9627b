/*
 * Reads, replaces and updates TAB_MESSAGE rows through a LINQ to SQL DataContext over a CSqLite
 * connection. The parameterless constructor makes each call create, open and close its own
 * connection; the constructor taking a CSqLite reuses that connection, and only UpdateUseFlag
 * begins a transaction on it. Reads can open through OpenMaster or Open with the tempConnect flag
 * and return all rows, one MessageNum, or a MessageNum range. Writes replace rows keyed on
 * MessageNum, while the two update methods change ChannelName and UseFlag on stored rows, the
 * second deriving UseFlag from day-step entries. Errors go to ErrorMessage, and caught exceptions
 * are logged with CLogFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Database;
using Common.Base;
using Common.Database.Entities;
using System.Reflection;
using AppCommon.Base;
using AppCommon.SoundLogic;
using System.Data.Linq;

namespace AppCommon.Database
{
    /// <summary>
    /// メッセージ登録テーブル
    /// </summary>
    public class CDbTable_Message : IDisposable
    {
        #region メンバー変数

        /// <summary>
        /// データベースオブジェクト
        /// </summary>
        private CSqLite Db;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// オブジェクト破棄メソッド(済フラグ/)
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// DB接続モード
        /// </summary>
        private bool ConnectMode = true;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDbTable_Message()
        {
            // Self-connecting mode: each method that opens a connection creates a new CSqLite in
            // Db and closes it before returning.
            ConnectMode = true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="Db"></param>
        public CDbTable_Message(CSqLite Db)
        {
            // The caller owns this connection; Dispose only drops the reference, and most methods
            // neither open, close nor begin a transaction on it.
            this.Db = Db;
            ConnectMode = false;
        }

        /// <summary>
        /// メッセージ登録テーブル読み込み
        /// </summary>
        /// <param name="tabMsg"></param>
        /// <returns></returns>
        public bool ReadMessageTbl(ref List<TAB_MESSAGE> tabMsg, bool tempConnect = false, bool masterConnect = false)
        {              

            // A messageNum of 0 makes the full overload skip its filter, so this returns every
            // row.
            return ReadMessageTbl(ref tabMsg, 0, tempConnect, masterConnect);
        }

        /// <summary>
        /// メッセージ登録テーブル読み込み
        /// </summary>
        /// <param name="tabMsg"></param>
        /// <param name="messageNum"></param>
        /// <returns></returns>
        public bool ReadMessageTbl(ref List<TAB_MESSAGE> tabMsg, int messageNum, bool tempConnect = false, bool masterConnect = false)
        {
            // masterConnect wins over tempConnect: when it is true OpenMaster is used and
            // tempConnect is ignored. Both flags only matter in self-connecting mode.
            bool retVal = true;

            // Tempデータベースオープン
            if(ConnectMode)
            {
                Db = new CSqLite();
                if (masterConnect)
                {
                    if (!Db.OpenMaster())
                    {
                        this.ErrorMessage = Db.ErrorMessage;
                        return false;
                    }
                }
                else if (!Db.Open(tempConnect))
                {
                    this.ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }

            try
            {
                using (var context = new DataContext(Db.Conn))
                {
                    // Any messageNum of 0 or less reads the whole table; a positive value returns
                    // the rows with that MessageNum, possibly none. No ordering is applied.
                    if(messageNum > 0)
                    {
                        tabMsg = context.GetTable<TAB_MESSAGE>().Where(x => x.MessageNum == messageNum).ToList();
                    }
                    else
                    {
                        // メッセージテーブルから全部取得する
                        tabMsg = context.GetTable<TAB_MESSAGE>().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                this.ErrorMessage = ex.Message;
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            // DB切断
            if (ConnectMode)
            {
                Db.Close();
            }
            return retVal;
        }

        /// <summary>
        /// メッセージ登録テーブル読み込み
        /// </summary>
        /// <param name="messageTbl"></param>
        /// <param name="start_id"></param>
        /// <param name="channel_num"></param>
        /// <param name="masterConnect"></param>
        /// <returns></returns>
        public bool ReadMessageTbl(ref List<TAB_MESSAGE> messageTbl, int start_id, int channel_num, bool tempConnect = false,  bool masterConnect = false)
        {
            // The open logic matches the previous overload: masterConnect selects OpenMaster,
            // otherwise Open gets tempConnect, and an open failure returns false without touching
            // messageTbl.
            bool retVal = true;

            // Tempデータベースオープン
            if(ConnectMode)
            {
                Db = new CSqLite();
                if (masterConnect)
                {
                    if (!Db.OpenMaster())
                    {
                        this.ErrorMessage = Db.ErrorMessage;
                        return false;
                    }
                }
                else if (!Db.Open(tempConnect))
                {
                    this.ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }

            try
            {
                // デバッグ用
                DataContext context = new DataContext(Db.Conn);
                // Every call of this overload writes the generated SQL to the console.
                context.Log = Console.Out;
                // The bounds select MessageNum from start_id to start_id + channel_num - 1
                // inclusive: start_id 5 and channel_num 3 give 4 < n < 8, so rows 5, 6 and 7. A
                // channel_num of 0 or less yields an empty list.
                messageTbl = context.GetTable<TAB_MESSAGE>().Where(x => start_id - 1 < x.MessageNum && x.MessageNum < start_id + channel_num).ToList();
            }
            catch (Exception ex)
            {
                retVal = false;
                this.ErrorMessage = ex.Message;
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            // DB切断
            if (ConnectMode)
            {
                // Close runs whether or not the query threw.
                Db.Close();
            }
            return retVal;
        }

        /// <summary>
        /// メッセージ登録テーブル書き込み
        /// </summary>
        /// <param name="tabMsg"></param>
        /// <param name="TempConnect"></param>
        /// <returns></returns>
        public bool WriteMessageTbl(List<TAB_MESSAGE> tabMsg, bool TempConnect = false)
        {
            bool update = true;

                // The full overload needs a ref flag; its final value is not passed back from this
                // overload.
                return WriteMessageTbl(tabMsg, ref update, TempConnect);
        }

        /// <summary>
        /// メッセージテーブル書き込み
        /// </summary>
        /// <param name="tabMsg"></param>
        /// <param name="update"></param>
        /// <param name="TempConnect"></param>
        /// <returns></returns>
        public bool WriteMessageTbl(List<TAB_MESSAGE> tabMsg, ref bool update, bool TempConnect = false)
        {
            // For each entry, stored rows with the same MessageNum are queued for deletion and the
            // entry itself is queued for insertion, then one SubmitChanges sends all of it. update
            // is set to true when any entry replaced a stored row and is never set to false here.
            bool ret = true;

            // Tempデータベースオープン
            if(ConnectMode)
            {
                Db = new CSqLite();
                // TempConnect is used only when this method opens the connection itself.
                if (!Db.Open(TempConnect))
                {
                    this.ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }

            try
            {
                using (var context = new DataContext(Db.Conn))
                {
                    if(ConnectMode)
                    {
                        // トランザクション開始
                        context.Transaction = Db.Conn.BeginTransaction();
                    }

                    try
                    {
                        foreach (TAB_MESSAGE li in tabMsg)
                        {
                            var table = context.GetTable<TAB_MESSAGE>().Where(x => x.MessageNum == li.MessageNum).ToList();
                            if (table.Any())
                            {
                                update = true;
                                var query = context.GetTable<TAB_MESSAGE>().Where(x => x.MessageNum == li.MessageNum);
                                context.GetTable<TAB_MESSAGE>().DeleteAllOnSubmit(query.ToList());
                            }
                            // The entry is inserted whether or not a stored row existed, so the
                            // list works as a replace-or-add keyed on MessageNum.
                            context.GetTable<TAB_MESSAGE>().InsertOnSubmit(li);
                        }

                        // Deletions and insertions for all entries go out together; in
                        // self-connecting mode a failure here is rolled back as a whole by the
                        // inner catch.
                        context.SubmitChanges();
                        if(ConnectMode)
                        {
                            // コミット
                            context.Transaction.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        if(ConnectMode)
                        {
                           // ロールバック
                            context.Transaction.Rollback();
                        }
                        this.ErrorMessage = ex.Message;
                        ret = false;
                        CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch covers failures such as creating the DataContext or beginning
                // the transaction.
                ret = false;
                this.ErrorMessage = ex.Message;
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            // Tempデータベースクローズ
            if (ConnectMode)
            {
                // Close runs on both success and failure paths, since neither catch returns.
                Db.Close();
            }

            return ret;

        }

        /// <summary>
        /// メッセージ登録テーブル更新(実験名と登録有無)
        /// </summary>
        /// <param name="msgList"></param>
        public void UpdateChannelNameAndUseFlag(List<TAB_MESSAGE> msgList)
        {
            // Updates every stored row that shares each entry's ChannelNum. The method returns
            // nothing, so a failure is logged and left in ErrorMessage.
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open())
                {
                    ErrorMessage = Db.ErrorMessage;
                }
            }

            try
            {
                using (var context = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        // トランザクション開始
                        context.Transaction = Db.Conn.BeginTransaction();
                    }

                    try
                    {
                        foreach (TAB_MESSAGE data in msgList)
                        {
                            // All stored rows sharing the entry's ChannelNum are loaded and edited
                            // in memory; DataContext change tracking turns these edits into
                            // updates at SubmitChanges.
                            context.GetTable<TAB_MESSAGE>()
                            .Where(row => row.ChannelNum == data.ChannelNum)
                            .ToList()
                            .ForEach(row =>
                                {
                                    // A null or empty ChannelName keeps the stored name, and
                                    // UseFlag is copied either way. E.g. an entry with ChannelNum
                                    // 2, ChannelName "" and UseFlag 1 sets UseFlag to 1 on every
                                    // row with ChannelNum 2 and leaves their names unchanged.
                                    if (!string.IsNullOrEmpty(data.ChannelName))
                                    {
                                        row.ChannelName = data.ChannelName;
                                        row.UseFlag = data.UseFlag;
                                    }
                                    else
                                    {
                                        row.UseFlag = data.UseFlag;
                                    }
                                });
                        }
                        // The edits for all entries are sent in one call; an entry whose
                        // ChannelNum matches no row changes nothing.
                        context.SubmitChanges();
                        if (ConnectMode)
                        {
                            // コミット
                            context.Transaction.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode)
                        {
                            // ロールバック
                            context.Transaction.Rollback();
                        }
                        ErrorMessage = ex.Message;
                        CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            // DB切断
            if (ConnectMode)
            {
                // Close runs after both success and logged failure.
                Db.Close();
            }
        }

        /// <summary>
        /// 強化音の登録有無を書き込む
        /// </summary>
        /// <param name="dayStep"></param>
        public void UpdateUseFlag(List<TAB_DAYSTEP> dayStep)
        {
            // This method uses Db directly, with no open and no ConnectMode check, so Db must
            // already hold an open connection when it is called. It always begins and ends its own
            // transaction on that connection. A failure is logged and left in ErrorMessage.
            try
            {
                // The distinct MessageChannelId values of the day steps. This is a deferred LINQ
                // query, so every query.ToList() in the loop below evaluates it again.
                var query = dayStep.Select(x => x.MessageChannelId).Distinct();

                using (var context = new DataContext(Db.Conn))
                {
                    context.Transaction = Db.Conn.BeginTransaction();
                    try
                    {
                        // Every message row, in MessageNum order, gets UseFlag 1 if some day-step
                        // channel id maps to its MessageNum through CCommonLogic.GetMessageId with
                        // the current ActMode, and 0 otherwise. E.g. if the ids map to {3, 5},
                        // rows 3 and 5 get 1 and every other row gets 0; an empty dayStep sets
                        // every row to 0.
                        foreach (var message in context.GetTable<TAB_MESSAGE>().OrderBy(x => x.MessageNum).ToList())
                        {
                            if(query.ToList().Where(x =>
                            CCommonLogic.GetMessageId(x,ProgramBase._stInitSelect.ActMode)  == message.MessageNum).Count() == 0)
                            {
                                message.UseFlag = 0;
                            }
                            else
                            {
                                message.UseFlag = 1;
                            }
                        }
                        // Setting Log before SubmitChanges writes the generated update SQL to the
                        // console.
                        context.Log = Console.Out;
                        context.SubmitChanges();
                        // Commit happens in both connection modes, because this method always
                        // begins its own transaction.
                        context.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rollback undoes the whole UseFlag pass, so no row keeps a partial
                        // update.
                        context.Transaction.Rollback();
                        ErrorMessage = ex.Message;
                        CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);

                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch covers failures before the transaction starts, such as a null
                // dayStep (Select throws ArgumentNullException) or a null Db.
                ErrorMessage = ex.Message;
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);

            }

        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes every Dispose after the first do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only a connection this object created is disposed; a caller-supplied Db is
                    // just released and left to the caller.
                    if(ConnectMode)
                    {
                        Db?.Dispose();
                    }
                    Db = null;
                }
                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上記の `Dispose(bool disposing)` に記述します。
            Dispose(true);
        }
    }
}
