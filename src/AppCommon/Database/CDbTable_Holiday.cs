/*
 * Reads and writes TAB_HOLIDAY rows through LINQ to SQL DataContext objects built over a CSqLite
 * connection. Most public methods share one shape: in ConnectMode they open a fresh CSqLite, run
 * their query or changes (writes inside a transaction), then close it. When the class is built
 * with a caller's CSqLite, they use that connection as is, begin no transaction and never close
 * it. Failures are logged through CLogFile and, in most methods, copied into ErrorMessage rather
 * than thrown. GetFindQuery supplies the per-category query used by Find, CopyTo and CopyFromFact,
 * while ReadHolidayMasterTbl reads through a separate OpenMaster connection that CopyFromFact uses
 * as its source.
 */
using System;
using System.Data.Linq;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using Common.Base;
using Common.Database;
using Common.Database.Entities;
using AppCommon.Base;

namespace AppCommon.Database
{
    public class CDbTable_Holiday : IDisposable
    {
        /// <summary>
        /// Connection used by every query. In ConnectMode each public call replaces it with a new
        /// CSqLite; otherwise it is the instance passed to the constructor and belongs to the
        /// caller.
        /// </summary>
        private CSqLite Db;
        /// <summary>
        /// Guards Dispose so the second and later calls do nothing.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Holds the message of the last failure seen by a method that records one; a later
        /// successful call does not reset it, so callers should rely on the returned bool or a
        /// fresh instance.
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// True means each method opens and closes its own connection and wraps writes in its own
        /// transaction; false means the caller's connection and transaction state are used
        /// untouched.
        /// </summary>
        private bool ConnectMode = true;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDbTable_Holiday()
        {
            // With no connection supplied, every call opens its own, so an instance made this way
            // can be used without any prior setup.
            ConnectMode = true;
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="Db"></param>
        public CDbTable_Holiday(CSqLite Db)
        {
            this.Db = Db;
            // The caller keeps ownership: methods never close this connection, never begin a
            // transaction on it, and Dispose does not dispose it.
            ConnectMode = false;
        }

        /// <summary>
        /// 休祝日マスター取得
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public List<TAB_HOLIDAY> Find(HolidayCategory category)
        {
            // Starts empty so a failed open or a failed query still returns an empty list, never a
            // null one; Find records open failures in ErrorMessage but only logs query failures.
            List<TAB_HOLIDAY> list = new List<TAB_HOLIDAY>();

            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true)) { ErrorMessage = Db.ErrorMessage; return list; }
            }

            try
            {
                using (DataContext context = new DataContext(Db.Conn))
                {
                    // The query built by GetFindQuery is deferred; ToList is where it actually
                    // runs against the database, inside this try.
                    list = GetFindQuery(context, category).ToList();
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            if (ConnectMode)
            {
                Db.Close(true);
            }

            return list;
        }

        /// <summary>
        /// 特定の月日の存在チェック
        /// <paramref name="month"/>
        /// <paramref name="day"/>        
        /// </summary>
        public bool Exist(int month, int day)
        {
            // Stays false when the open or the query fails, so a failure looks the same to the
            // caller as a date that is not present.
            bool result = false;

            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true)) { ErrorMessage = Db.ErrorMessage; return result; }
            }

            try
            {
                using (DataContext context = new DataContext(Db.Conn))
                {
                    // Only rows of category 2 are checked, whatever categories the other methods
                    // handle; Any stops at the first match.
                    result = context.GetTable<TAB_HOLIDAY>()
                        .Where(x => x.Category == 2 && x.Month == month && x.Day == day)
                        .Any();
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            if (ConnectMode)
            {
                Db.Close(true);
            }

            return result;
        }

        /// <summary>
        /// Builds but does not run the query for one category, ordered by Month then Day; callers
        /// enumerate it or hand it to DeleteAllOnSubmit, and it must be used with the same context
        /// it was built on.
        /// </summary>
        private IQueryable<TAB_HOLIDAY> GetFindQuery(DataContext context, HolidayCategory category)
        {
            IQueryable<TAB_HOLIDAY> query = null;
            try
            {
                query = context.GetTable<TAB_HOLIDAY>()
                    .Where(x => x.Category == (int)category)
                    .OrderBy(x => x.Month)
                    .ThenBy(x => x.Day);
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            return query;
        }

        /// <summary>
        /// Loads every row of every category, ordered by Category, Month, then Day. HolidayTbl is
        /// replaced with an empty list first, so on a false return the caller holds an empty list
        /// and ErrorMessage explains why.
        /// </summary>
        public bool ReadHolidayTbl(ref List<TAB_HOLIDAY> HolidayTbl, bool tempConnect = false)
        {
            HolidayTbl = new List<TAB_HOLIDAY>();
            bool result = true;

            if (ConnectMode)
            {
                Db = new CSqLite();
                // tempConnect is passed through as the first Open argument, where the other read
                // methods pass false.
                if (!Db.Open(tempConnect, true)) { ErrorMessage = Db.ErrorMessage; return false; }
            }

            try
            {
                using (DataContext context = new DataContext(Db.Conn))
                {
                    HolidayTbl = context.GetTable<TAB_HOLIDAY>()
                        .OrderBy(x => x.Category)
                        .ThenBy(x => x.Month)
                        .ThenBy(x => x.Day).ToList();
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                result = false;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            if (ConnectMode)
            {
                Db.Close(true);
            }

            return result;
        }

        /// <summary>
        /// Ignores ConnectMode and the Db field: it always opens its own connection with OpenMaster
        /// and the using block disposes it, so it works the same on either kind of instance.
        /// </summary>
        public bool ReadHolidayMasterTbl(ref List<TAB_HOLIDAY> HolidayTbl, HolidayCategory category)
        {
            bool result = true;
            HolidayTbl = new List<TAB_HOLIDAY>();

            using (CSqLite dbm = new CSqLite())
            {
                if (!dbm.OpenMaster())
                {
                    ErrorMessage = dbm.ErrorMessage;
                    return false;
                }

                try
                {
                    using (DataContext context = new DataContext(dbm.Conn))
                    {
                        // Since the filter keeps a single category, the result is effectively
                        // ordered by Month then Day.
                        HolidayTbl = context.GetTable<TAB_HOLIDAY>()
                            .Where(x => x.Category == (int)category)
                            .OrderBy(x => x.Category)
                            .ThenBy(x => x.Month)
                            .ThenBy(x => x.Day).ToList();
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage = ex.Message;
                    result = false;
                    CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// 一件追加
        /// <paramref name="target"/>
        /// </summary>
        public void Add(TAB_HOLIDAY target)
        {
            // Inserts one row; the method returns nothing, so callers learn of a failure only
            // through ErrorMessage.
            if(ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true)) { ErrorMessage = Db.ErrorMessage; }
            }

            try
            {
                using (DataContext context = new DataContext(Db.Conn))
                {
                    if (ConnectMode) context.Transaction = Db.Conn.BeginTransaction();
                    try
                    {
                        context.GetTable<TAB_HOLIDAY>().InsertOnSubmit(target);
                        context.SubmitChanges();
                        // Commit only in ConnectMode; with a caller's connection the inserted row
                        // is written by SubmitChanges under whatever transaction state that
                        // connection already has.
                        if (ConnectMode) context.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode) context.Transaction.Rollback();
                        ErrorMessage = ex.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                // The finally closes the connection opened for this call whether the insert
                // succeeded, rolled back or failed before the context was built.
                if (ConnectMode)
                {
                    Db.Close(true);
                }
            }
        }

        /// <summary>
        /// マスタのコピー機能
        /// </summary>
        /// <param name="original">元</param>
        /// <param name="update">コピー先</param>
        public void CopyTo(HolidayCategory original, HolidayCategory update)
        {
            // Replaces every row of category update with copies of the rows of category original,
            // all within one context and transaction.
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true)) { ErrorMessage = Db.ErrorMessage; }
            }
            try
            {
                using (DataContext context = new DataContext(Db.Conn))
                {
                    if (ConnectMode) context.Transaction = Db.Conn.BeginTransaction();
                    try
                    {
                        //全消去
                        context.GetTable<TAB_HOLIDAY>()
                            .DeleteAllOnSubmit(GetFindQuery(context, update));

                        //祝日をコピー
                        List<TAB_HOLIDAY> list = GetFindQuery(context, original)
                            .ToList().Select(target => new TAB_HOLIDAY()
                            {
                                Category = (int)update,
                                Month = target.Month,
                                Day = target.Day,
                                Name = target.Name,
                                NationalHolidayPattern = target.NationalHolidayPattern,
                                MondayPattern = target.MondayPattern,
                                SundayPattern = target.SundayPattern
                            }).ToList();

                        context.GetTable<TAB_HOLIDAY>().InsertAllOnSubmit(list);

                        // One SubmitChanges applies the queued deletes and inserts together, so
                        // under the ConnectMode transaction a failure leaves category update as it
                        // was.
                        context.SubmitChanges();
                        if (ConnectMode) context.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode) context.Transaction.Rollback();
                        ErrorMessage = ex.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close(true);
                }
            }
        }

        /// <summary>
        /// マスタから編集テーブルにコピーする機能
        /// </summary>
        /// <param name="original">元</param>
        /// <param name="update">コピー先</param>
        public void CopyFromFact(HolidayCategory original, HolidayCategory update)
        {
            // Same replace as CopyTo, but the source rows come from the master database through
            // ReadHolidayMasterTbl, while the deletes and inserts go to the connection held in Db.
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true)) { ErrorMessage = Db.ErrorMessage; }
            }
            try
            {
                List<TAB_HOLIDAY> listOriginal = new List<TAB_HOLIDAY>();
                // A separate default-constructed instance does the master read; its connection is
                // opened and disposed inside ReadHolidayMasterTbl, independent of Db here.
                using (CDbTable_Holiday dbHoliday = new CDbTable_Holiday())
                {
                    if (!dbHoliday.ReadHolidayMasterTbl(ref listOriginal, original))
                    {
                        // Returning from inside the try still runs the finally, so the connection
                        // opened above is closed; ErrorMessage on this instance is not updated
                        // from the inner read.
                        return;
                    }
                }

                using (DataContext context = new DataContext(Db.Conn))
                {
                    if (ConnectMode) context.Transaction = Db.Conn.BeginTransaction();
                    try
                    {
                        //全消去
                        context.GetTable<TAB_HOLIDAY>()
                            .DeleteAllOnSubmit(GetFindQuery(context, update));

                        //祝日をコピー
                        List<TAB_HOLIDAY> list = listOriginal
                            .Select(target => new TAB_HOLIDAY()
                            {
                                Category = (int)update,
                                Month = target.Month,
                                Day = target.Day,
                                Name = target.Name,
                                NationalHolidayPattern = target.NationalHolidayPattern,
                                MondayPattern = target.MondayPattern,
                                SundayPattern = target.SundayPattern
                            }).ToList();

                        context.GetTable<TAB_HOLIDAY>().InsertAllOnSubmit(list);

                        context.SubmitChanges();
                        if (ConnectMode) context.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode) context.Transaction.Rollback();
                        ErrorMessage = ex.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close(true);
                }
            }
        }

        /// <summary>
        /// Convenience overload that supplies a local flag for the ref parameter, so callers that
        /// do not need it can write the table with one call.
        /// </summary>
        public bool WriteHolidayTbl(List<TAB_HOLIDAY> tabHoliday, bool TempConnect = false)
        {
            bool update = true;
            return WriteHolidayTbl(tabHoliday, ref update, TempConnect);
        }

        /// <summary>
        /// Replaces the whole table with tabHoliday and returns true on success, false with
        /// ErrorMessage set on failure.
        /// </summary>
        public bool WriteHolidayTbl(List<TAB_HOLIDAY> tabHoliday, ref bool update, bool TempConnect = false)
        {
            bool result = true;

            if (ConnectMode)
            {
                Db = new CSqLite();
                // TempConnect is passed as the first Open argument, matching ReadHolidayTbl.
                if (!Db.Open(TempConnect, true)) { ErrorMessage = Db.ErrorMessage; return false; }
            }

            try
            {
                using (DataContext context = new DataContext(Db.Conn))
                {
                    if (ConnectMode) context.Transaction = Db.Conn.BeginTransaction();

                    try
                    {
                        // Raw SQL runs at once, not at SubmitChanges, and removes rows of every
                        // category; in ConnectMode it runs under the transaction begun above, so a
                        // failed insert rolls the delete back too.
                        context.ExecuteCommand("DELETE FROM t_Holiday");

                        // The passed entities themselves are attached for insert, so they become
                        // tracked by this context until it is disposed.
                        context.GetTable<TAB_HOLIDAY>()
                            .InsertAllOnSubmit(tabHoliday);

                        context.SubmitChanges();

                        if (ConnectMode) context.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode) context.Transaction.Rollback();
                        ErrorMessage = ex.Message;
                        result = false;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                result = false;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close(true);
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the row whose Category, Month and Day match target; only the first match is
        /// deleted if several exist.
        /// </summary>
        public void Delete(TAB_HOLIDAY target)
        {
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true)) { ErrorMessage = Db.ErrorMessage; }
            }

            try
            {
                using (DataContext context = new DataContext(Db.Conn))
                {
                    if (ConnectMode) context.Transaction = Db.Conn.BeginTransaction();
                    try
                    {
                        // ToList loads all matches before FirstOrDefault picks one. If none match,
                        // del is null and DeleteOnSubmit throws, which lands in the catch below
                        // and sets ErrorMessage.
                        var del = context.GetTable<TAB_HOLIDAY>()
                            .Where(x => x.Category == target.Category && x.Month == target.Month && x.Day == target.Day)
                            .ToList()
                            .FirstOrDefault();

                        context.GetTable<TAB_HOLIDAY>().DeleteOnSubmit(del);

                        context.SubmitChanges();
                        if (ConnectMode) context.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode) context.Transaction.Rollback();
                        ErrorMessage = ex.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close(true);
                }
            }
        }

        /// <summary>
        /// 全削除
        /// </summary>
        public void AllDelete()
        {
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true)) { ErrorMessage = Db.ErrorMessage; }
            }
            try
            {
                using (DataContext context = new DataContext(Db.Conn))
                {
                    // As in the other write methods, the transaction is begun only when this
                    // instance opened the connection itself.
                    if (ConnectMode) context.Transaction = Db.Conn.BeginTransaction();
                    try
                    {
                        // Only categories 1 and 2 are removed; rows of any other category stay.
                        // Rows are loaded and deleted one entity at a time, unlike the single raw
                        // DELETE in WriteHolidayTbl.
                        var list = context.GetTable<TAB_HOLIDAY>()
                            .Where(x => x.Category == 1 || x.Category == 2)
                            .ToList();

                        foreach (var del in list)
                        {
                            context.GetTable<TAB_HOLIDAY>().DeleteOnSubmit(del);
                        }

                        // All the queued deletes are sent in this one call, so under the
                        // ConnectMode transaction either every listed row is removed or none is.
                        context.SubmitChanges();
                        if (ConnectMode) context.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode) context.Transaction.Rollback();
                        ErrorMessage = ex.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close(true);
                }
            }
        }

        /// <summary>
        /// Only a connection opened by this instance is disposed; a caller-supplied one is just
        /// dropped from the field, leaving its lifetime to the caller.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // In ConnectMode each method has already closed its connection, so this
                    // disposes the last CSqLite created, if any; the null-conditional covers an
                    // instance on which no method ran.
                    if (ConnectMode) Db?.Dispose();
                    Db = null;
                }
                
                disposedValue = true;
            }
        }

        /// <summary>
        /// No finalizer is declared, so this is the only path into Dispose(bool) and disposing is
        /// always true.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
