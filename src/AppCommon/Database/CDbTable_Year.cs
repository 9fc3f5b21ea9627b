/*
 * Reads and writes TAB_YEAR rows through a LINQ to SQL DataContext built on a CSqLite connection.
 * It offers lookups by group or by the seven-column key (GroupId, Priority, Year, Month, Day,
 * WeekNum, Week), existence checks, a left-join filter of group/pattern pairs, a cascading
 * fallback lookup, and bulk insert, pattern update, delete and full-table rewrite. Every data
 * method except GetLowPriorityYear follows one pattern, chosen by the constructor used. Built
 * without a connection, it opens a fresh CSqLite per call, wraps its writes in its own transaction
 * and closes afterwards. Built with a connection, it uses that connection as-is and leaves
 * opening, transactions and closing to the caller. Exceptions in the query or write steps are
 * caught and logged through CLogFile, and are reported through ErrorMessage, a false or default
 * return value, or not at all.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Reflection;
using Common.Base;
using Common.Database;
using Common.Database.Entities;

namespace AppCommon.Database
{
    /// <summary>
    /// テーブル操作(年)を提供するクラス
    /// </summary>
    public class CDbTable_Year : IDisposable
    {

        #region "メンバ"

        /// <summary>
        /// エラーメッセージを取得／設定する
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// データベース接続
        /// </summary>
        private CSqLite Db;


        /// <summary>
        /// フラグ: Dispose 済みか
        /// </summary>
        private bool disposedValue = false;

        #endregion

        #region " コンストラクタ処理"

        /// <summary>
        /// 接続モード
        /// </summary>
        /// <remarks>true:自前で接続する/false:渡された接続を使用する</remarks>
        private bool ConnectMode = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDbTable_Year()
        {
            // Owning mode: every data method creates, opens and closes its own CSqLite and stores
            // it in Db for the length of the call.
            ConnectMode = true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="Db">DB接続情報</param>
        public CDbTable_Year(CSqLite Db)
        {
            // Borrowed mode: this connection is reused by every call and is never opened, closed
            // or given a transaction here; the caller must have it open already.
            this.Db = Db;
            // Also makes Dispose leave the borrowed connection undisposed.
            ConnectMode = false;
        }

        #endregion


        #region "検索"


        /// <summary>
        /// グループIDで年データを検索
        /// </summary>
        /// <param name="groupId">グループID</param>
        /// <returns>結果</returns>
        public List<TAB_YEAR> Find(int groupId)
        {
            // Starts as an empty list so that an open failure or a query exception yields an empty
            // list rather than null.
            List<TAB_YEAR> result = new List<TAB_YEAR>();
            if (ConnectMode)
            {
                // Each call replaces Db with a new connection, so nothing from a previous call's
                // connection carries over.
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(false, true))
                {
                    // ErrorMessage is only set on open failure; a query exception below is logged
                    // but leaves ErrorMessage unchanged.
                    ErrorMessage = Db.ErrorMessage;
                    return result;
                }
            }
            try
            {
                // The DataContext is disposed after the query, but the underlying Db.Conn stays
                // open until the Close below, or stays with the caller in borrowed mode.
                using (DataContext con = new DataContext(Db.Conn))
                {
                    // Sorts by Priority first, then by date parts and week fields. For example,
                    // two rows of one group with equal Priority and Year 2024 come out with Month
                    // 1 before Month 3, and equal months are ordered by Day, then WeekNum, then
                    // Week.
                    result = con.GetTable<TAB_YEAR>().Where(x=>x.GroupId == groupId).OrderBy(x => x.Priority).ThenBy(x=>x.Year).ThenBy(x=>x.Month).ThenBy(x=>x.Day).ThenBy(x=>x.WeekNum).ThenBy(x=>x.Week).ToList();
                }
            }
            catch (Exception ex)
            {
                // Log text has the form Namespace->ClassName->MethodName():message, shared by
                // every catch in this class.
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            // Reached after both success and a caught exception, so an owned connection is closed
            // either way.
            if (ConnectMode)
            {
                Db.Close(true);
            }
            return result;
        }

        /// <summary>
        /// キーが一致する年データを検索
        /// </summary>
        /// <param name="target">対象データ</param>
        /// <returns>結果</returns>
        public TAB_YEAR Find(TAB_YEAR target)
        {
            // Returned unchanged if opening fails or if the lookup throws, so callers get a blank
            // entity rather than null when no row is found.
            TAB_YEAR result = new TAB_YEAR();
            if (ConnectMode)
            {
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return result;
                }
            }
            try
            {
                using (DataContext con = new DataContext(Db.Conn))
                {
                    // Matches on the whole seven-column key, excluding ScheduleType and PatternId.
                    // When no row matches, First throws, the catch logs it, and the blank entity
                    // created above is returned.
                    result = con.GetTable<TAB_YEAR>().Where(
                 x => x.GroupId == target.GroupId
                 && x.Priority == target.Priority
                 && x.Year == target.Year
                 && x.Month == target.Month
                 && x.Day == target.Day
                 && x.WeekNum == target.WeekNum
                 && x.Week == target.Week).ToList().First();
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
        /// 指定したキーが存在するかを検査する
        /// </summary>
        /// <param name="target">検査対象のキー</param>
        /// <returns>true:存在する/false:存在しない</returns>
        public bool Exist(TAB_YEAR target)
        {
            // False is returned both for "no such key" and for an open failure or query exception;
            // only ErrorMessage (open failure) tells them apart.
            bool result = false;
            if (ConnectMode)
            {
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return result;
                }
            }
            try
            {
                using (DataContext con = new DataContext(Db.Conn))
                {
                    // Any() stops at the first match, so duplicate keys still give true.
                    result = con.GetTable<TAB_YEAR>().Where(
                     x => x.GroupId == target.GroupId
                     && x.Priority == target.Priority
                     && x.Year == target.Year
                     && x.Month == target.Month
                     && x.Day == target.Day
                     && x.WeekNum == target.WeekNum
                     && x.Week == target.Week)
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
        /// 指定したキーが存在するかを検査する
        /// </summary>
        /// <param name="target">検査対象のキー</param>
        /// <returns>true:存在する/false:存在しない</returns>
        public bool ExistScheduleType(TAB_YEAR target)
        {
            // Same check as Exist with ScheduleType added as an eighth condition, so a row with
            // the same key but another ScheduleType gives false here while Exist gives true.
            bool result = false;
            if (ConnectMode)
            {
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return result;
                }
            }
            try
            {
                using (DataContext con = new DataContext(Db.Conn))
                {
                    result = con.GetTable<TAB_YEAR>().Where(
                     x => x.GroupId == target.GroupId
                     && x.ScheduleType == target.ScheduleType
                     && x.Priority == target.Priority
                     && x.Year == target.Year
                     && x.Month == target.Month
                     && x.Day == target.Day
                     && x.WeekNum == target.WeekNum
                     && x.Week == target.Week)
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
        /// グループIDとパターンIDの組を登録有無で絞り込む
        /// </summary>
        /// <param name="targetYears">対象リスト</param>
        /// <param name="isRegistered">true:登録済みの組/false:未登録の組</param>
        /// <returns>結果</returns>
        public List<TAB_YEAR> GetYearsWithUseFlag(List<TAB_YEAR> targetYears, bool isRegistered)
        {
            // Null, not an empty list, signals an open failure or an exception; an empty list
            // means the query ran and nothing qualified.
            List<TAB_YEAR> result = null;
            if (ConnectMode)
            {
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return result;
                }
            }
            try
            {
                using (DataContext con = new DataContext(Db.Conn))
                {
                    // Reduces the input to distinct (GroupId, PatternId) pairs, so repeated input
                    // pairs are tested once.
                    var target = targetYears.Select(x => new { x.GroupId, x.PatternId }).Distinct();
                    // Loads the whole table into memory, so the join below runs as LINQ to Objects
                    // over every row.
                    var yearList = con.GetTable<TAB_YEAR>().ToList();
                    // GroupJoin plus SelectMany with DefaultIfEmpty forms a left outer join. An
                    // unmatched pair yields one entry with a null joined row, and a matched pair
                    // yields one entry per matching row. Example: pair (1,5) with three rows in
                    // the table gives three entries, while pair (2,7) with none gives one entry
                    // whose joined row is null.
                    var resultList =
                        target.GroupJoin(
                            yearList,
                            x => new { x.GroupId, x.PatternId },
                            y => new { y.GroupId, y.PatternId },
                            (x, y) => new { x.GroupId, x.PatternId, joinedOriginalYears = y })
                        .SelectMany(
                            z => z.joinedOriginalYears.DefaultIfEmpty(),
                            (x, y) => new { x.GroupId, x.PatternId, joinedOriginalYears = y });

                    // True keeps the matched entries (one per matching row, so a pair can repeat);
                    // false keeps the pairs with no row at all.
                    if (isRegistered)
                        resultList = resultList.Where(x => x.joinedOriginalYears != null);
                    else
                        resultList = resultList.Where(x => x.joinedOriginalYears == null);
                    // Only GroupId and PatternId are filled in; the returned entities carry no
                    // key, date or priority values.
                    result = resultList.Select(x =>
                        new TAB_YEAR()
                        {
                            GroupId = x.GroupId,
                            PatternId = x.PatternId
                        }
                        ).ToList();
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
        /// Walks down a fixed chain of lower-priority TAB_YEAR rows for updateTarget's group and
        /// returns the first one found: yearly same-month-and-day, then monthly same-day, then
        /// holiday (only when HolidayFlag is 1), then monthly same-week-ordinal-and-weekday, then
        /// weekly same-weekday. Each step runs only if updateTarget.Priority, compared as an
        /// integer, is at least the level named in its gate, and only if no earlier step found a
        /// row. It uses the caller's DataContext, so it opens, closes and commits nothing itself. A
        /// zero in Year, Month, Day, WeekNum or Week acts as the wildcard each step requires. For
        /// example, a target with Month 3 and Day 15 first looks for a SPECIFIC_DATE_YEARLY row
        /// with Year 0, Month 3, Day 15, WeekNum 0 and Week 0.
        /// </summary>
        public TAB_YEAR GetLowPriorityYear(DataContext context, TAB_CALENDAR updateTarget)
        {
            // Stays null only if an exception is thrown; otherwise the method always returns a
            // row.
            TAB_YEAR result = null;
            try
            {
                // The table reference is reused by each step; every step's ToList runs its own
                // query.
                var table = context.GetTable<TAB_YEAR>();
                // Once result is non-null, every later step's gate fails on result == null, so the
                // first match wins.
                if (updateTarget.Priority >= (int)Priority.SPECIFIC_DATE_ONE_DAY)
                    result = table.Where(
                        x => x.GroupId == updateTarget.GroupId
                        && x.Priority == (int)Priority.SPECIFIC_DATE_YEARLY
                        && 0 == x.Year
                        && updateTarget.Month == x.Month
                        && updateTarget.Day == x.Day
                        && 0 == x.WeekNum
                        && 0 == x.Week).ToList().FirstOrDefault();
                if (result == null && updateTarget.Priority >= (int)Priority.SPECIFIC_DATE_YEARLY)
                    result = table.Where(
                        x => x.GroupId == updateTarget.GroupId
                        && x.Priority == (int)Priority.SPECIFIC_DATE_MONTHLY
                        && 0 == x.Year
                        && 0 == x.Month
                        && updateTarget.Day == x.Day
                        && 0 == x.WeekNum
                        && 0 == x.Week).ToList().FirstOrDefault();
                // The holiday fallback needs HolidayFlag exactly 1 in addition to the priority
                // gate; otherwise it skips to the monthly weekday step.
                if (result == null && updateTarget.Priority >= (int)Priority.SPECIFIC_DATE_MONTHLY && updateTarget.HolidayFlag == 1)
                    result = table.Where(
                        x => x.GroupId == updateTarget.GroupId
                        && x.Priority == (int)Priority.HOLIDAY
                        && 0 == x.Year
                        && 0 == x.Month
                        && 0 == x.Day
                        && 0 == x.WeekNum
                        && 0 == x.Week).ToList().FirstOrDefault();
                // Matches on both WeekNum and Week from the target, e.g. WeekNum 2 and Week 3 only
                // matches a row with those same two values and zeros in every date field.
                if (result == null && updateTarget.Priority >= (int)Priority.HOLIDAY)
                    result = table.Where(
                        x => x.GroupId == updateTarget.GroupId
                        && x.Priority == (int)Priority.SCHEDULE_MONTHLY
                        && 0 == x.Year
                        && 0 == x.Month
                        && 0 == x.Day
                        && updateTarget.WeekNum == x.WeekNum
                        && updateTarget.Week == x.Week).ToList().FirstOrDefault();
                if (result == null && updateTarget.Priority >= (int)Priority.SCHEDULE_MONTHLY)
                    result = table.Where(
                        x => x.GroupId == updateTarget.GroupId
                        && x.Priority == (int)Priority.SCHEDULE_WEEKLY
                        && 0 == x.Year
                        && 0 == x.Month
                        && 0 == x.Day
                        && 0 == x.WeekNum
                        && updateTarget.Week == x.Week).ToList().FirstOrDefault();
                // When no step matches, a new entity with an empty Comment is returned, so callers
                // can read Comment without a null check.
                if (result == null)
                    result = new TAB_YEAR() { Comment = string.Empty };
            }
            catch (Exception ex)
            {
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            return result;
        }

        #endregion

        #region "テーブル情報取得"

        /// <summary>
        /// テーブル情報を読込み
        /// </summary>
        /// <param name="YearTbl">読込み結果</param>
        /// <param name="tempConnect">一時接続</param>
        /// <returns>true:成功/false:失敗</returns>
        public bool ReadYearTbl(ref List<TAB_YEAR> YearTbl, bool tempConnect = false)
        {
            // Owning mode passes tempConnect to Open; borrowed mode ignores it.
            bool result = true;
            if (ConnectMode)
            {
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(tempConnect, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }
            try
            {
                using (DataContext con = new DataContext(Db.Conn))
                {
                    // YearTbl is replaced only on success. After a failure the caller's list keeps
                    // whatever it held before. This ordering uses Year, Month and Day only, unlike
                    // Find's priority-first sort.
                    YearTbl = con.GetTable<TAB_YEAR>().OrderBy(x => x.Year).ThenBy(x => x.Month).ThenBy(x => x.Day).ToList();
                }
            }
            catch (Exception ex)
            {
                // Unlike Find, a query exception here also sets ErrorMessage and the false return.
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
        /// 追加
        /// </summary>
        /// <param name="targets">対象リスト</param>
        public void Add(List<TAB_YEAR> targets)
        {
            // Returns nothing, so callers learn of a failure only through ErrorMessage, which this
            // class never clears and may still hold a message from an earlier call.
            if (ConnectMode)
            {
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                }
            }
            try
            {
                using (DataContext con = new DataContext(Db.Conn))
                {
                    // The transaction is begun only on a connection this instance owns; in
                    // borrowed mode the inserts join whatever transaction the caller manages, or
                    // none.
                    if (ConnectMode)
                    {
                        con.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        // All targets are queued and sent in a single SubmitChanges, so with an
                        // owned connection the batch commits or rolls back as one unit.
                        con.GetTable<TAB_YEAR>().InsertAllOnSubmit(targets);
                        con.SubmitChanges();
                        if (ConnectMode)
                        {
                            con.Transaction.Commit();
                        }
                    }
                    catch (Exception ex2)
                    {
                        if (ConnectMode)
                        {
                            // Rollback undoes every insert of this batch; in borrowed mode nothing
                            // is rolled back here, and the caller decides.
                            con.Transaction.Rollback();
                        }
                        ErrorMessage = ex2.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex2.Message);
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
        /// 更新
        /// </summary>
        /// <param name="targets">対象リスト</param>
        public void Update(List<TAB_YEAR> targets)
        {
            if (ConnectMode)
            {
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                }
            }
            try
            {
                using (DataContext con = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        con.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        // Each target is located by the seven-column key and gets only its
                        // PatternId changed; no other column in targets is written back.
                        foreach (var target in targets)
                        {
                            var delTarget = (from x in con.GetTable<TAB_YEAR>()
                                             where x.GroupId == target.GroupId
                                             && x.Priority == target.Priority
                                             && x.Year == target.Year
                                             && x.Month == target.Month
                                             && x.Day == target.Day
                                             && x.WeekNum == target.WeekNum
                                             && x.Week == target.Week
                                             select x).ToList().FirstOrDefault();
                            // If a target's key matches no row, delTarget is null and this throws.
                            // The inner catch then sets ErrorMessage and, with an owned
                            // connection, rolls back every change made in this call.
                            delTarget.PatternId = target.PatternId;
                        }

                        // Changes tracked on the loaded rows are flushed together after the loop,
                        // so a failure on any target leaves none of them saved in owning mode.
                        con.SubmitChanges();
                        if (ConnectMode)
                        {
                            con.Transaction.Commit();
                        }
                    }
                    catch (Exception ex2)
                    {
                        if (ConnectMode)
                        {
                            con.Transaction.Rollback();
                        }
                        ErrorMessage = ex2.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex2.Message);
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
        /// 年テーブルを書込む
        /// </summary>
        /// <param name="tabYear">書込むデータ</param>
        /// <param name="TempConnect">一時接続</param>
        /// <returns>true:成功/false:失敗</returns>
        public bool WriteYearTbl(List<TAB_YEAR> tabYear, bool TempConnect = false)
        {
            bool result = true;
            // Delegates to the overload with a throwaway local for its ref parameter, so callers
            // of this form see only the success flag.
            return WriteYearTbl(tabYear, ref result,TempConnect);
        }

        /// <summary>
        /// 年テーブルを書込む
        /// </summary>
        /// <param name="tabYear">書込むデータ</param>
        /// <param name="TempConnect">一時接続</param>
        /// <returns>true:成功/false:失敗</returns>
        public bool WriteYearTbl(List<TAB_YEAR> tabYear,ref bool update, bool TempConnect = false)
        {
            // The ref parameter update is neither read nor assigned by this method.
            bool result = true;
            if (ConnectMode)
            {
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(TempConnect, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                    return false;
                }
            }
            try
            {
                using (DataContext con = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        con.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        // Clears every row of t_Year before inserting, so the table ends up
                        // holding exactly tabYear. With an owned connection the delete and inserts
                        // share one transaction, so a failed insert restores the old rows.
                        con.ExecuteCommand(@"DELETE FROM t_Year");

                        // An empty tabYear leaves the table empty once committed.
                        foreach (TAB_YEAR x in tabYear)
                        {
                            // Mutates the caller's objects: a Year strictly between 0 and 2000
                            // gets 2000 added, e.g. 24 becomes 2024, while 0 (the wildcard year)
                            // and 2024 stay as they are.
                            x.Year = 0 < x.Year && x.Year < 2000 ? x.Year + 2000 : x.Year;
                            con.GetTable<TAB_YEAR>().InsertOnSubmit(x);
                        }
                        // Sends all queued inserts at once after the raw delete has already run on
                        // the same connection.
                        con.SubmitChanges();

                        if (ConnectMode)
                        {
                            con.Transaction.Commit();
                        }
                    }
                    catch (Exception ex2)
                    {
                        if (ConnectMode)
                        {
                            con.Transaction.Rollback();
                        }
                        ErrorMessage = ex2.Message;
                        // The false return reports failures from the delete, the inserts or the
                        // commit alike.
                        result = false;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex2.Message);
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

        #endregion

        #region "削除処理"

        /// <summary>
        /// 登録一覧を削除
        /// </summary>
        /// <param name="targets">対象リスト</param>
        public void Delete(List<TAB_YEAR> targets)
        {
            // Returns nothing, so callers must check ErrorMessage, which this class never clears,
            // to detect a failure.
            if (ConnectMode)
            {
                Db = new CSqLite();
                //データベースに接続
                if (!Db.Open(false, true))
                {
                    ErrorMessage = Db.ErrorMessage;
                }
            }
            try
            {
                using (DataContext con = new DataContext(Db.Conn))
                {
                    if (ConnectMode)
                    {
                        con.Transaction = Db.Conn.BeginTransaction();
                    }
                    try
                    {
                        // Each target is resolved to its stored row by the seven-column key;
                        // values outside the key in targets are not compared.
                        foreach (var target in targets)
                        {
                            var delTarget = (from x in con.GetTable<TAB_YEAR>()
                                             where x.GroupId == target.GroupId
                                             && x.Priority == target.Priority
                                             && x.Year == target.Year
                                             && x.Month == target.Month
                                             && x.Day == target.Day
                                             && x.WeekNum == target.WeekNum
                                             && x.Week == target.Week
                                             select x).ToList().FirstOrDefault();
                            // A target with no matching row passes null to DeleteOnSubmit, which
                            // throws and sends control to the inner catch. There ErrorMessage is
                            // set and, in owning mode, nothing from this batch is deleted.
                            con.GetTable<TAB_YEAR>().DeleteOnSubmit(delTarget);
                        }

                        // Deletions queued for every target are executed together here.
                        con.SubmitChanges();

                        if (ConnectMode)
                        {
                            con.Transaction.Commit();
                        }
                    }
                    catch (Exception ex2)
                    {
                        if (ConnectMode)
                        {
                            con.Transaction.Rollback();
                        }
                        ErrorMessage = ex2.Message;
                        CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex2.Message);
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
        #endregion


        #region "Dispose"

        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="disposing">マネージドリソースを解放するか</param>
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes a second Dispose call a no-op.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only a connection this instance created is disposed; a borrowed one is left
                    // for its owner. Between calls in owning mode Db holds the last,
                    // already-closed connection, or null if no call was made.
                    if (ConnectMode)
                    {
                        Db?.Dispose();
                    }
                    // Dropping the reference in both modes means Db is null after Dispose.
                    Db = null;
                }

                disposedValue = true;
            }
        }




        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            // Always passes true, so the connection handling above runs on every first Dispose
            // call.
            Dispose(true);
        }
        #endregion
    }
}
