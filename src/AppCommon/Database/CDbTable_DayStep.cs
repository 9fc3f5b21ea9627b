/*
 * Reads and writes the day-step table (TAB_DAYSTEP) through LINQ to SQL DataContexts over a
 * CSqLite connection. Each row is one step of a pattern within a group, keyed by start hour and
 * minute. The parameterless constructor sets owning mode: each query and write method opens its
 * own connection, wraps writes in a transaction and closes the connection afterwards. The
 * constructor taking a CSqLite uses that connection as given, and opens, closes and begins
 * nothing, leaving that to the caller. Exceptions inside the query and write blocks are caught,
 * logged through CLogFile and reported through ErrorMessage or a false return.
 */
using Common.Database;
using Common.Database.Entities;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Reflection;

namespace AppCommon.Database
{
    public class CDbTable_DayStep : IDisposable
    {
        /// <summary>
        /// In owning mode this is replaced by a fresh CSqLite on every write and on ReadDayStepTbl.
        /// In shared mode it is the caller's connection for the object's whole life.
        /// </summary>
        private CSqLite Db;
        /// <summary>
        /// Only CopyStep, UpdateStepMessage, InsertStep and both RemoveStep overloads reset this to
        /// null at the start. The reads and WriteDayStepTbl leave any earlier message in place, so
        /// for those the return value is the reliable signal.
        /// </summary>
        public string ErrorMessage { get; set; } = null;

        /// <summary>
        /// True means the object owns its connections and transactions. False means a
        /// caller-supplied connection is used as is, with no Open, Close, BeginTransaction, Commit
        /// or Rollback here.
        /// </summary>
        bool ConnectMode = true;
        public CDbTable_DayStep()
        {
            ConnectMode = true;
        }
        /// <summary>
        /// The caller must pass an already opened connection, because in this mode no method calls
        /// Open on it.
        /// </summary>
        public CDbTable_DayStep(CSqLite Db)
        {
            this.Db = Db;
            ConnectMode = false;
        }
        /// <summary>
        /// Returns one pattern of one group, ordered by start hour, then start minute. On any error
        /// it logs, sets ErrorMessage and returns an empty list.
        /// </summary>
        public List<TAB_DAYSTEP> GetDayStepInfo(int groupId, int patternNo)
        {
            List<TAB_DAYSTEP> list = new List<TAB_DAYSTEP>();
            // An owned connection is opened for this read alone and not kept in Db, because
            // CopyStep reads through here while its own connection is open.
            CSqLite sqLite = ConnectMode ? new CSqLite() : Db;
            if (ConnectMode && !sqLite.Open())
            {
                this.ErrorMessage = sqLite.ErrorMessage;
                return list;
            }
            try
            {
                using (var db = new DataContext(sqLite.Conn))
                {
                    // ToList runs the query while the DataContext is still alive. A deferred query
                    // enumerated after the using block would run against a disposed context.
                    list = db.GetTable<TAB_DAYSTEP>().Where(x => x.GroupId == groupId && x.PatternId == patternNo).OrderBy(x => x.StartHour).ThenBy(x => x.StartMinute).ToList();
                }
            }
            catch (Exception err)
            {
                this.ErrorMessage = err.Message;
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            // Only an owned connection is closed, so a shared connection stays open for the
            // caller's next call.
            if (ConnectMode)
            {
                sqLite.Close();
            }

            return list;
        }
        /// <summary>
        /// Returns every pattern of one group, sorted by pattern and then by start time. For
        /// example, pattern 1 at 10:30 comes before pattern 2 at 08:00. On error it returns an
        /// empty list and sets ErrorMessage.
        /// </summary>
        public List<TAB_DAYSTEP> GetDayStepInfo(int groupId)
        {
            List<TAB_DAYSTEP> list = new List<TAB_DAYSTEP>();
            CSqLite sqLite = ConnectMode ? new CSqLite() : Db;
            if (ConnectMode && !sqLite.Open())
            {
                this.ErrorMessage = sqLite.ErrorMessage;
                return list;
            }
            try
            {
                using (var db = new DataContext(sqLite.Conn))
                {
                    list = db.GetTable<TAB_DAYSTEP>().Where(x => x.GroupId == groupId).OrderBy(x => x.PatternId).ThenBy(x => x.StartHour).ThenBy(x => x.StartMinute).ToList();
                }
            }
            catch (Exception err)
            {
                this.ErrorMessage = err.Message;
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            if (ConnectMode)
            {
                sqLite.Close();
            }

            return list;
        }
        /// <summary>
        /// Returns the whole table sorted by pattern first and group second, then by start time.
        /// Rows of different groups that share a pattern number therefore sit next to each other.
        /// </summary>
        public List<TAB_DAYSTEP> GetDayStepInfo()
        {
            List<TAB_DAYSTEP> list = new List<TAB_DAYSTEP>();
            CSqLite sqLite = ConnectMode ? new CSqLite() : Db;
            if (ConnectMode && !sqLite.Open())
            {
                this.ErrorMessage = sqLite.ErrorMessage;
                return list;
            }
            try
            {
                using (var db = new DataContext(sqLite.Conn))
                {
                    list = db.GetTable<TAB_DAYSTEP>().OrderBy(x => x.PatternId).ThenBy(x => x.GroupId).ThenBy(x=> x.StartHour).ThenBy(x=>x.StartMinute).ToList();
                }
            }
            catch (Exception err)
            {
                this.ErrorMessage = err.Message;
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            if (ConnectMode)
            {
                sqLite.Close();
            }

            return list;
        }
        /// <summary>
        /// Counts the steps of one pattern. -1 is kept only if counting itself throws; a failed
        /// query gives 0, because GetDayStepInfo returns an empty list on error and sets
        /// ErrorMessage.
        /// </summary>
        public int GetDayStepCount(int groupId, int patternNo)
        {
            int count = -1;
            try
            {
                count = GetDayStepInfo(groupId,patternNo).Count();
            }
            catch (Exception err)
            {
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            return count;
        }

        /// <summary>
        /// Replaces the caller's list with every row ordered only by PatternId, so steps within a
        /// pattern have no defined order. On failure it returns false and leaves the caller's list
        /// unchanged. tempConnect is passed straight to CSqLite.Open.
        /// </summary>
        public bool ReadDayStepTbl(ref List<TAB_DAYSTEP> DayStepTbl, bool tempConnect = false)
        {
            bool result = true;
            if (ConnectMode)
            {
                // Unlike GetDayStepInfo, this keeps the new connection in the Db field.
                Db = new CSqLite();
                if (!Db.Open(tempConnect))
                {
                    this.ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }
            try
            {
                using (var db = new DataContext(Db.Conn))
                {
                    DayStepTbl = db.GetTable<TAB_DAYSTEP>().OrderBy(x => x.PatternId).ToList<TAB_DAYSTEP>();
                }
            }
            catch (Exception err)
            {
                this.ErrorMessage = err.Message;
                result = false;
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }

            if (ConnectMode)
            {
                Db.Close();
            }
            return result;
        }


        /// <summary>
        /// Duplicates the steps of one pattern into another pattern of the same group. Rows already
        /// in the destination are kept, so copying twice gives doubled steps. A failed read of the
        /// source leaves its reason in ErrorMessage.
        /// </summary>
        public void CopyStep(int groupId, int patternNoCopySource, int patternNoCopyDestination)
        {
            this.ErrorMessage = null;
            // If Open fails, the error is recorded but execution carries on into the try block.
            // Any exception there is only logged by the outer catch, so ErrorMessage keeps the
            // open error.
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open())
                {
                    this.ErrorMessage = Db.ErrorMessage;
                }
            }
            try
            {
                // The source is read before the transaction is begun. In owning mode this read
                // goes through a separate connection that GetDayStepInfo opens and closes itself.
                var stepList = GetDayStepInfo(groupId, patternNoCopySource);
                using (var db = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        // A transaction is begun only on an owned connection. With a shared
                        // connection the caller decides whether the insert is atomic.
                        db.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        // The objects read from the source are relabelled in place and submitted
                        // as new rows. For example, three steps of pattern 1 become three added
                        // steps of pattern 4, and the source rows stay as they were.
                        foreach (var step in stepList)
                        {
                            step.PatternId = patternNoCopyDestination;
                        }
                        // An empty source list inserts nothing and still commits, so a missing
                        // source pattern is not reported as an error here.
                        db.GetTable<TAB_DAYSTEP>().InsertAllOnSubmit(stepList);
                        db.SubmitChanges();
                        if (ConnectMode)
                        {
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception err)
                    {
                        if (ConnectMode)
                        {
                            db.Transaction.Rollback();
                        }
                        this.ErrorMessage = err.Message;
                        Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
                    }
                }
            }
            catch (Exception err)
            {
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            finally 
            {
                if (ConnectMode)
                {
                    Db.Close();
                }
            }
            return;
        }
        /// <summary>
        /// Sets MessageChannelId on every step of the pattern that starts at exactly hour:minute.
        /// If two rows share 08:30, both change. If no row matches, nothing changes and no error is
        /// set.
        /// </summary>
        public void UpdateStepMessage(int groupId, int patternId, int hour, int minute, int messageChanel)
        {
            this.ErrorMessage = null;
             if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open())
                {
                    this.ErrorMessage = Db.ErrorMessage;
                }
            }
            try
            {
                using (var db = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        db.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        // The matching rows are loaded into this DataContext, which tracks the
                        // property change. SubmitChanges then writes an UPDATE for each changed
                        // row.
                        db.GetTable<TAB_DAYSTEP>()
                            .Where(x=>x.GroupId == groupId && x.PatternId == patternId && x.StartHour == hour && x.StartMinute == minute)
                            .ToList()
                            .ForEach(x => {x.MessageChannelId = messageChanel;});
                        db.SubmitChanges();
                        if (ConnectMode)
                        {
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception err)
                    {
                        if (ConnectMode)
                        {
                            db.Transaction.Rollback();
                        }
                        this.ErrorMessage = err.Message;
                        Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
                    }
                }
            }
            catch (Exception err)
            {
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            finally {
                if (ConnectMode)
                {
                    Db.Close();
                }
            }
            return;
        }
        /// <summary>
        /// Adds one step with EndHour and EndMinute set to 0. Existing rows are not checked, so
        /// inserting the same group, pattern and start time twice leaves two rows.
        /// </summary>
        public void InsertStep(int groupId, int patternId, int hour, int minute, int messageChanel)
        {
            this.ErrorMessage = null;
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open())
                {
                    this.ErrorMessage = Db.ErrorMessage;
                }
            }
            try
            {
                using (var db = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        db.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        TAB_DAYSTEP tab = new TAB_DAYSTEP
                        {
                            GroupId = groupId,
                            PatternId = patternId,
                            StartHour =  hour,
                            StartMinute = minute,
                            EndHour = 0,
                            EndMinute = 0,
                            MessageChannelId = messageChanel
                        };
                        db.GetTable<TAB_DAYSTEP>().InsertOnSubmit(tab);
                        db.SubmitChanges();
                        if (ConnectMode)
                        {
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception err)
                    {
                        if (ConnectMode)
                        {
                            db.Transaction.Rollback();
                        }
                        this.ErrorMessage = err.Message;
                        Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
                    }
                }
            }
            catch (Exception err)
            {
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close();
                }
            }
            return;
        }

        /// <summary>
        /// Convenience overload that supplies a throwaway update flag and returns the full
        /// overload's result.
        /// </summary>
        public bool WriteDayStepTbl(List<TAB_DAYSTEP> tabDayStep, bool TempConnect = false)
        {
            bool update = true;
            return WriteDayStepTbl(tabDayStep,ref update, TempConnect);
        }
        /// <summary>
        /// Replaces the entire table with tabDayStep, across all groups and patterns, not just
        /// those in the list. An empty list therefore leaves the table empty. The result is false
        /// if opening or writing fails.
        /// </summary>
        public bool WriteDayStepTbl(List<TAB_DAYSTEP> tabDayStep, ref bool update,bool TempConnect = false)
        {
            bool result = true;
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(TempConnect))
                {
                    this.ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }
            try
            {
                using (var db = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        db.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        // The raw DELETE runs immediately, while the inserts wait for
                        // SubmitChanges. In owning mode both sit in one transaction, so a failed
                        // insert rolls back the delete too. The table name here is written by
                        // hand, not taken from the TAB_DAYSTEP mapping.
                        db.ExecuteCommand("DELETE FROM t_DayStep");
                        db.GetTable<TAB_DAYSTEP>().InsertAllOnSubmit(tabDayStep);
                        db.SubmitChanges();
                        if (ConnectMode)
                        {
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception err)
                    {
                        if (ConnectMode)
                        {
                            // Rolling back restores the rows removed by the DELETE above, so a
                            // failed write keeps the previous table contents.
                            db.Transaction.Rollback();
                        }
                        this.ErrorMessage = err.Message;
                        result = false;
                        Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
                    }
                }
            }
            catch (Exception err)
            {
                this.ErrorMessage = err.Message;
                result = false;
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close();
                }
            }
            return result;
        }
        
        /// <summary>
        /// Deletes every step of the pattern starting at exactly hour:minute, duplicates included.
        /// A time with no rows deletes nothing and sets no error.
        /// </summary>
        public void RemoveStep(int groupId, int patternId, int hour, int minute)
        {
            this.ErrorMessage = null;
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open())
                {
                    this.ErrorMessage = Db.ErrorMessage;
                }
            }
            try
            {
                using (var db = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        db.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        // The rows are loaded first because DeleteAllOnSubmit works on entities
                        // tracked by this DataContext. The deletes are sent at SubmitChanges.
                        var table = db.GetTable<TAB_DAYSTEP>().Where(x=> x.GroupId == groupId && x.PatternId == patternId && x.StartHour == hour && x.StartMinute == minute).ToList();
                        db.GetTable<TAB_DAYSTEP>().DeleteAllOnSubmit(table);
                        db.SubmitChanges();
                        if (ConnectMode)
                        {
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception err)
                    {
                        if (ConnectMode)
                        {
                            db.Transaction.Rollback();
                        }
                        this.ErrorMessage = err.Message;
                        Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
                    }
                }
            }
            catch (Exception err)
            {
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close();
                }
            }
            return;
        }
        /// <summary>
        /// Deletes all steps of one pattern in one group. Other groups using the same pattern
        /// number are untouched.
        /// </summary>
        public void RemoveStep(int groupId, int patternId)
        {
            this.ErrorMessage = null;
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open())
                {
                    this.ErrorMessage = Db.ErrorMessage;
                }
            }
            try
            {
                using (var db = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        db.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        var table = db.GetTable<TAB_DAYSTEP>().Where(x => x.GroupId == groupId && x.PatternId == patternId).ToList();
                        db.GetTable<TAB_DAYSTEP>().DeleteAllOnSubmit(table);
                        db.SubmitChanges();
                        if (ConnectMode)
                        {
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception err)
                    {
                        if (ConnectMode)
                        {
                            db.Transaction.Rollback();
                        }
                        this.ErrorMessage = err.Message;
                        Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
                    }
                }
            }
            catch (Exception err)
            {
                Common.Base.CLogFile.Error(this.GetType().Namespace + "->" + this.GetType().Name + "->" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "():" + err.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close();
                }
            }
            return;
        }

        #region IDisposable Support
        private bool disposedValue;

        /// <summary>
        /// The disposedValue flag makes a second Dispose a no-op. Only an owned connection is
        /// disposed; a shared one is left open for the caller, and only this object's reference to
        /// it is dropped.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (ConnectMode)
                    {
                        Db?.Dispose();
                    }
                    Db = null;
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Owning-mode methods close their connections themselves, so Dispose here mainly releases
        /// the last CSqLite kept in Db.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
