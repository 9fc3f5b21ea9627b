/*
 * Reads, replaces and deletes TAB_LINE rows in a SQLite database through a LINQ to SQL DataContext
 * built on the CSqLite connection. The parameterless constructor sets ConnectMode, so each call
 * creates, opens and closes its own CSqLite. The constructor taking a CSqLite reuses that
 * connection and never opens, closes or begins a transaction on it. The read, write and delete
 * methods return false on failure and leave the error text in ErrorMessage, and caught exceptions
 * are also logged with CLogFile. Writes and deletes are committed or rolled back as one
 * transaction only when the method opened the connection itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Base;
using Common.Database;
using Common.Database.Entities;
using System.Data.SQLite;
using System.Data.Linq;
using System.Reflection;
namespace AppCommon.Database
{
    /// <summary>
    /// ライン制御テーブル
    /// </summary>
    public class CDbTable_Line : IDisposable
    {
        #region メンバ変数

        /// <summary>
        /// データベースオブジェクト
        /// </summary>
        private CSqLite Db;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// オブジェクト破棄メソッド(済フラグ)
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
        public CDbTable_Line()
        {
            // Self-connecting mode: every read, write or delete builds a new CSqLite in Db, so Db
            // keeps only the last closed connection object until Dispose.
            ConnectMode = true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="Db"></param>
        public CDbTable_Line(CSqLite Db)
        {
            // The caller owns this connection: no method here opens or closes it, and Dispose only
            // drops the reference instead of disposing it.
            this.Db = Db;
            ConnectMode = false;
        }

        /// <summary>
        /// ライン制御情報取得
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        public bool ReadTable(ref List<TAB_LINE> tab, bool tempConnect = false)
        {
            // tempConnect reaches Db.Open only in self-connecting mode; with a caller-supplied Db
            // the flag has no effect.
            bool ret = true;

            // Tempデータベースオープン
            if(ConnectMode)
            {
                Db = new CSqLite();
                // An open failure returns at once, so tab keeps its previous value and nothing is
                // logged or closed.
                if (!Db.Open(tempConnect))
                {
                    this.ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }

            try
            {
                using (var context = new DataContext(Db.Conn))
                {
                    // tab is replaced by a new list sorted by LineId ascending; an empty table
                    // gives an empty list and true.
                    tab = context.GetTable<TAB_LINE>().OrderBy(x => x.LineId).ToList();
                }
            }
            catch(Exception ex) 
            {
                this.ErrorMessage = ex.Message;
                ret = false;
                // The log text joins namespace, class and method, e.g.
                // "AppCommon.Database->CDbTable_Line->ReadTable():" followed by the exception
                // message.
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            // Core.dbクローズ
            if (ConnectMode)
            {
                // Close runs after a failed query too, because the catch sets ret instead of
                // returning.
                Db.Close();
            }

            return ret;
        }

        /// <summary>
        /// ライン制御情報取得
        /// </summary>
        /// <param name="tab"></param>
        /// <param name="LineId"></param>
        /// <returns></returns>
        public bool ReadTable(ref List<TAB_LINE> tab, int LineId)
        {
            bool ret = true;

            // Tempデータベースオープン
            if(ConnectMode)
            {
                Db = new CSqLite();
                // Unlike the other overload, Open gets no tempConnect flag here.
                if (!Db.Open())
                {
                    this.ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }

            try
            {
                using (var context = new DataContext(Db.Conn))
                {
                    // No match is not an error: it yields an empty list and true. The OrderBy only
                    // matters when several rows share the requested LineId.
                    tab = context.GetTable<TAB_LINE>().Where(x => x.LineId == LineId).OrderBy(y => y.LineId).ToList();
                }
            }
            catch (Exception ex)
            {
                this.ErrorMessage = ex.Message;
                ret = false;
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            // Core.dbクローズ
            if (ConnectMode)
            {
                Db.Close();
            }

            return ret;

        }


        /// <summary>
        /// ライン制御テーブル書込み
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        public bool WriteTable(List<TAB_LINE> tab)
        {
            bool update = true;
                // The ref flag is required by the full overload; its final value is not passed
                // back from this overload.
                return WriteTable(tab, ref update);
        }

        /// <summary>
        /// ライン制御テーブルへの書き込み
        /// </summary>
        /// <param name="tab"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public bool WriteTable(List<TAB_LINE> tab, ref bool update)
        {
            // For each entry, stored rows with the same LineId are queued for deletion before
            // inserts are queued, and a single SubmitChanges sends everything. update is set to
            // true when a matching row existed and is never reset to false, so its starting value
            // comes from the caller.
            bool ret = true;

            // Tempデータベースオープン
            if(ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open())
                {
                    this.ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }

            try
            {
                using (var context = new DataContext(Db.Conn))
                {
                    // A transaction is begun only on a connection this method opened; with a
                    // caller-supplied Db no commit or rollback happens here.
                    if(ConnectMode)
                    {
                        // トランザクション
                        context.Transaction = Db.Conn.BeginTransaction();
                    }

                    try
                    {
                        // 書込み
                        foreach (TAB_LINE li in tab)
                        {
                            // This first query only tests whether the LineId exists; the filter is
                            // run again below to load the rows handed to DeleteAllOnSubmit.
                            var table = context.GetTable<TAB_LINE>().Where(x => x.LineId == li.LineId).ToList();
                            if (table.Any())
                            {
                                var query = context.GetTable<TAB_LINE>().Where(x => x.LineId == li.LineId);
                                context.GetTable<TAB_LINE>().DeleteAllOnSubmit(query.ToList());
                                update = true;
                            }
                            context.GetTable<TAB_LINE>().InsertAllOnSubmit(tab);
                        }
                        // Queued deletions and insertions go to the database in one call; if it
                        // throws in self-connecting mode, the inner catch rolls the whole batch
                        // back.
                        context.SubmitChanges();
                        if(ConnectMode)
                        {
                           context.Transaction.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        if(ConnectMode)
                        {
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
                // This outer catch covers failures outside the inner try, such as creating the
                // DataContext or beginning the transaction.
                this.ErrorMessage = ex.Message;
                ret = false;
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            // Core.dbクローズ
            if (ConnectMode)
            {
                // Close runs on both success and failure paths, since neither catch returns.
                Db.Close();
            }

            return ret;
        }

        /// <summary>
        /// ライン制御テーブルの削除
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        public bool DeleteTable(List<TAB_LINE> tab)
        {
            // For each entry, every stored row with its LineId is deleted; an entry with no
            // matching row deletes nothing and still counts as success.
            bool ret = true;

            // Tempデータベースオープン
            if(ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open())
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
                        // トランザクション
                        context.Transaction = Db.Conn.BeginTransaction();
                    }

                    try
                    {
                        // 削除
                        foreach (var li in tab.OrderBy(x => x.LineId))
                        {
                            var query = context.GetTable<TAB_LINE>().Where(x => x.LineId == li.LineId);
                            context.GetTable<TAB_LINE>().DeleteAllOnSubmit(query.ToList());
                            // Changes are submitted per entry in ascending LineId order. In
                            // self-connecting mode the later Commit or Rollback covers all of
                            // them; with a caller-supplied Db, deletions submitted before a
                            // failing entry are not undone here.
                            context.SubmitChanges();
                        }
                        if(ConnectMode)
                        {
                            context.Transaction.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        if(ConnectMode)
                        {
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
                this.ErrorMessage = ex.Message;
                CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                ret = false;
            }

            // Core.dbクローズ
            if (ConnectMode)
            {
                Db.Close();
            }

            return ret;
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
