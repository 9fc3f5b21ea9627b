/*
 * Reads and updates day-pattern rows (TAB_DAYPATTERN) by wrapping a CSqLite connection in a
 * short-lived LINQ to SQL DataContext on each call. The parameterless constructor selects connect
 * mode, where each method opens its own CSqLite, wraps its writes in its own transaction and
 * closes the connection it opened. The other constructor reuses a caller's connection and leaves
 * opening, closing and transactions to that caller. Query and update failures are logged through
 * CLogFile rather than rethrown, so callers see them only as a false result, an empty or default
 * value, or ErrorMessage. Dispose releases the connection only when this instance created it.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Reflection;
using AppCommon.Base;
using Common.Base;
using Common.Database;
using Common.Database.Entities;

namespace AppCommon.Database
{
    public class CDbTable_DayPattern : IDisposable
    {
        /// <summary>
        /// Connection shared by every method. In connect mode each call replaces it with a fresh
        /// CSqLite; otherwise it is the caller's instance and is never opened or closed here.
        /// </summary>
        private CSqLite Db;

        private bool disposedValue;
        /// <summary>
        /// Chosen by the constructor that runs. It decides whether methods open and close the
        /// connection, begin and commit transactions, and dispose Db.
        /// </summary>
        private bool ConnectMode = true;

        /// <summary>
        /// Holds the last open failure or caught exception message. Nothing here clears it, so a
        /// value can be left over from an earlier call. Find and both GetPatternInfo overloads set
        /// it only when opening fails, not when the query throws.
        /// </summary>
        public string ErrorMessage { get; set; }

        public CDbTable_DayPattern()
        {
            ConnectMode = true;
        }

        /// <summary>
        /// Methods use Db.Conn as given, without opening it, and begin no transaction of their own.
        /// Atomicity of the updates below is therefore up to the caller.
        /// </summary>
        public CDbTable_DayPattern(CSqLite Db)
        {
            this.Db = Db;
            this.ConnectMode = false;
        }

        /// <summary>
        /// Returns the patterns of one group sorted by PatternId. An open failure sets ErrorMessage
        /// and a query exception is only logged; both cases yield an empty list.
        /// </summary>
        public List<TAB_DAYPATTERN> Find(int groupId)
        {
            var returnValue = new List<TAB_DAYPATTERN>();

            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return returnValue;
                }
            }

            try
            {
                // A new DataContext wraps the existing connection on each call, so tracked
                // entities never carry over between calls.
                using (var db = new DataContext(Db.Conn))
                {
                    // ToList runs the query while the DataContext is still alive. A deferred query
                    // enumerated after the using block would fail on a disposed context.
                    returnValue = db.GetTable<TAB_DAYPATTERN>()
                        .Where(x => x.GroupId == groupId).OrderBy(x => x.PatternId).ToList();
                }
            }
            catch (Exception ex)
            {
                // Log lines take the form Namespace->Class->Method():message. The other methods
                // repeat this pattern.
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                               MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            if (ConnectMode)
            {
                // The connection is closed only when this call opened it; a caller's connection
                // stays open.
                Db.Close();
            }

            return returnValue;
        }

        /// <summary>
        /// Returns null when no pattern has this group and id; a new empty entity is returned only
        /// when the database cannot be opened or the query throws.
        /// </summary>
        public TAB_DAYPATTERN GetPatternInfo(int groupId, int patternId)
        {
            var returnValue = new TAB_DAYPATTERN();

            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return returnValue;
                }
            }

            try
            {
                using (var db = new DataContext(Db.Conn))
                {
                    // Writes the generated SQL text to the console for each query this context
                    // runs.
                    db.Log = Console.Out;
                    // ToList pulls every matching row before FirstOrDefault picks one. If several
                    // rows share the group and pattern pair, whichever the database returns first
                    // wins.
                    returnValue = db.GetTable<TAB_DAYPATTERN>().Where(
                        x => x.GroupId == groupId && x.PatternId == patternId).ToList().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                               MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            if (ConnectMode)
            {
                Db.Close();
            }

            return returnValue;
        }

        /// <summary>
        /// Uses the same group filter as Find but applies no ordering, so rows come back in
        /// whatever order the database returns. The SQL is echoed to the console.
        /// </summary>
        public List<TAB_DAYPATTERN> GetPatternInfo(int groupId)
        {
            var returnValue = new List<TAB_DAYPATTERN>();

            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return returnValue;
                }
            }

            try
            {
                using (var db = new DataContext(Db.Conn))
                {
                    db.Log = Console.Out;
                    returnValue = db.GetTable<TAB_DAYPATTERN>().Where(
                        x => x.GroupId == groupId).ToList();
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                               MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            if (ConnectMode)
            {
                Db.Close();
            }

            return returnValue;
        }

        /// <summary>
        /// Loads the whole table into DayPatternTbl, sorted by GroupId and then PatternId. On an
        /// open failure or an exception it returns false with ErrorMessage set, and DayPatternTbl
        /// is left as passed in.
        /// </summary>
        public bool ReadDayPatternTbl(ref List<TAB_DAYPATTERN> DayPatternTbl, bool tempConnect = false)
        {
            var returnValue = true;

            if (ConnectMode)
            {
                Db = new CSqLite();
                // tempConnect matters only in connect mode, where it is passed as the first
                // argument to Open.
                if (!Db.Open(tempConnect, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }

            try
            {
                using (var db = new DataContext(Db.Conn))
                {
                    DayPatternTbl = db.GetTable<TAB_DAYPATTERN>().OrderBy(x => x.GroupId).ThenBy(x => x.PatternId)
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                returnValue = false;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                               MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            if (ConnectMode)
            {
                Db.Close();
            }

            return returnValue;
        }

        /// <summary>
        /// Sets UseFlag to 1 when isUsed is true, otherwise 0. It applies to every pattern whose
        /// PatternId appears in targetYears, restricted to the GroupId of the first entry in
        /// targetYears.
        /// </summary>
        public void UpdateUseFlag(List<TAB_YEAR> targetYears, bool isUsed)
        {
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                }
            }

            try
            {
                // Example: years with PatternId 2, 2 and 5 give [2, 5]. The loop below tests each
                // row against this list.
                var patternIds = targetYears.Select(x => x.PatternId).Distinct().ToList();
                using (var db = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        // A transaction is begun only in connect mode. With a caller's connection,
                        // the caller decides whether the changes are atomic.
                        db.Transaction = Db.Conn.BeginTransaction();
                    }

                    try
                    {
                        // Rows are fetched and tracked by the context. Setting UseFlag only marks
                        // a row as changed; nothing reaches the database until SubmitChanges.
                        foreach (var tabDayPattern in db.GetTable<TAB_DAYPATTERN>().Where(x =>
                                     x.GroupId == targetYears.Select(y => y.GroupId).FirstOrDefault()))
                        {
                            if (patternIds.Contains(tabDayPattern.PatternId))
                            {
                                tabDayPattern.UseFlag = isUsed ? 1 : 0;
                            }
                        }

                        db.SubmitChanges();

                        if (ConnectMode)
                        {
                            // Committing after SubmitChanges lands all flag changes together. The
                            // Rollback in the catch discards them all if any one fails.
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode)
                        {
                            db.Transaction.Rollback();
                        }

                        ErrorMessage = ex.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                                       MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch handles failures outside the transaction block, such as a null
                // targetYears or a failure building the DataContext. It logs the error but leaves
                // ErrorMessage unchanged.
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                               MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                // The finally block closes the connection this call opened, whether or not the
                // update succeeded.
                if (ConnectMode)
                {
                    Db.Close();
                }
            }
        }

        /// <summary>
        /// Renames every row that matches the group and pattern pair. When nothing matches,
        /// SubmitChanges has nothing to write and the call returns without any signal.
        /// </summary>
        public void UpdatePatternName(int groupId, int patternId, string patternName)
        {
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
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
                        foreach (var tabDayPattern in db.GetTable<TAB_DAYPATTERN>().Where(
                                     x => x.GroupId == groupId && x.PatternId == patternId))
                        {
                            tabDayPattern.PatternName = patternName;
                        }

                        db.SubmitChanges();

                        if (ConnectMode)
                        {
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode)
                        {
                            db.Transaction.Rollback();
                        }

                        ErrorMessage = ex.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                                       MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                               MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close();
                }
            }
        }

        /// <summary>
        /// Sets StepFlag on the matching pattern to ON when any step in dayStepPattern has a
        /// non-zero MessageChannelId, and to OFF otherwise.
        /// </summary>
        public void UpdateStepFlag(int groupId, int patternId, List<TAB_DAYSTEP> dayStepPattern)
        {
            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                }
            }

            try
            {
                var tabStepFlag = Flag.OFF;
                // Example: steps with MessageChannelId 0, 0 and 4 give ON, while all zeros or an
                // empty list give OFF. A null list throws here and is only logged by the outer
                // catch.
                if (dayStepPattern.Where(x => x.MessageChannelId != 0).Count() != 0)
                {
                    tabStepFlag = Flag.ON;
                }
                else
                {
                    tabStepFlag = Flag.OFF;
                }
                
                using (var db = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        db.Transaction = Db.Conn.BeginTransaction();
                    }

                    try
                    {
                        foreach (var tabDayPattern in db.GetTable<TAB_DAYPATTERN>().Where(
                                     x => x.GroupId == groupId && x.PatternId == patternId))
                        {
                            // The Flag value is stored as its integer equivalent.
                            tabDayPattern.StepFlag = (int)tabStepFlag;
                        }

                        db.SubmitChanges();

                        if (ConnectMode)
                        {
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode)
                        {
                            db.Transaction.Rollback();
                        }

                        ErrorMessage = ex.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                                       MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                               MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close();
                }
            }
        }

        /// <summary>
        /// Forwards to the full overload with a local update value of true.
        /// </summary>
        public bool WriteDayPatternTbl(List<TAB_DAYPATTERN> tabDayPattern, bool TempConnect = false)
        {
            bool update = true;
            return WriteDayPatternTbl(tabDayPattern, ref update, TempConnect);
        }

        /// <summary>
        /// Replaces the table contents with tabDayPattern by deleting every existing row and
        /// inserting the list. Returns false with ErrorMessage set on an open failure or any
        /// exception.
        /// </summary>
        public bool WriteDayPatternTbl(List<TAB_DAYPATTERN> tabDayPattern, ref bool update, bool TempConnect = false)
        {
            var returnValue = true;

            if (ConnectMode)
            {
                Db = new CSqLite();
                if (!Db.Open(TempConnect, true))
                {
                    ErrorMessage = Db.ErrorMessage;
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
                        // ExecuteCommand runs the DELETE immediately, while the inserts queued
                        // next are sent only by SubmitChanges, so the delete always comes first.
                        // In connect mode both share one transaction, so a failed insert rolls the
                        // delete back and the old rows survive.
                        db.ExecuteCommand("DELETE FROM t_DayPattern");
                        // If the list is empty, the table is left empty once the change is
                        // committed.
                        db.GetTable<TAB_DAYPATTERN>().InsertAllOnSubmit(tabDayPattern);
                        db.SubmitChanges();

                        if (ConnectMode)
                        {
                            db.Transaction.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ConnectMode)
                        {
                            db.Transaction.Rollback();
                        }

                        ErrorMessage = ex.Message;
                        returnValue = false;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                                       MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                returnValue = false;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" +
                               MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            finally
            {
                if (ConnectMode)
                {
                    Db.Close();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Only an instance that created its own connections disposes Db. A caller's connection is
        /// simply dropped from this object and stays usable by the caller. disposedValue turns any
        /// repeated call into a no-op.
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
        /// Public entry point for using blocks; it delegates to Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}
