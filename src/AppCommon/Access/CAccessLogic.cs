/*
 * Reads tables of an Access database file through one OleDbConnection and appends each row to a
 * list of CAccessDefine row types that the caller passes in. The connection has two modes. After a
 * successful Open, every Read method reuses the open connection until Close. Without Open, each
 * Read method opens the connection for its single query and closes it again in its finally block.
 * Read methods report failure by returning false, logging through CLogFile and setting ErrMessage,
 * and do not throw. ReadMdbSyukujitu also passes each holiday row through ReplaceSyukujitu and
 * sorts the result by month.
 */
using AppCommon.Access;
using AppCommon.Base;
using Common.Base;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;

namespace AppCommon.Access
{
    /// <summary>
    /// Access形式データファイルアクセス 共通クラス
    /// </summary>
    public class CAccessLogic : IDisposable
    {
        //--------------------
        // Parameter
        //--------------------
        private OleDbConnection MDB = null;

        /// <summary>
        /// True only between a successful Open and the next Close. Each Read method checks it
        /// before opening and again in its finally block, so a batch of reads after Open shares one
        /// connection, while a lone read opens and closes around its own query.
        /// </summary>
        private bool ConnectMode { get; set; }

        /// <summary>
        /// Guards Dispose(bool) so the connection is disposed at most once, however many times
        /// Dispose is called.
        /// </summary>
        private bool disposedValue;

        //----------------------
        // Variable
        //----------------------
        public String ErrMessage = String.Empty;

        //----------------------
        // Command
        //----------------------
        private const string MDB_CONNECT_Command = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}";
        /// <summary>
        /// Each query names its columns, and the matching Read method indexes the reader by those
        /// same names, so a renamed column must change in both places. With no WHERE or ORDER BY,
        /// every row of the table is returned in provider order.
        /// </summary>
        private const String SELECT_Command_BASE = "SELECT fldWeek, fldPattern FROM tblBase";
        private const String SELECT_Command_CARDWRITE = "SELECT fldBlockNo, fldBlockName, fldComment, fldWriteMode, fldWriteData FROM tblCardWrite";
        private const String SELECT_Command_DAYPATTERN = "SELECT fldNo, fldName, fldStep, fldUse, fldError FROM tblDayPattern";
        private const String SELECT_Command_DAYSTEP = "SELECT fldPatternNo, fldHour, fldMinute, fldMessage FROM tblDayStep";
        private const String SELECT_Command_MESSAGE = "SELECT fldCh, fldComment, fldUse, fldAnsRec FROM tblMessage";
        private const String SELECT_Command_SETTING = "SELECT fldType, fldOrder, fldNo, fldItem, fldValue, fldAddress FROM tblSetting";
        private const String SELECT_Command_SYUKUJITU = "SELECT fldMonth, fldDay, fldName, fldSyukujitu, fldMonday FROM tblSyukujitu";
        private const String SELECT_Command_YEAR = "SELECT fldYear, fldMonth, fldDay, fldPattern, fldComment FROM tblYear";

        //------------------------------
        // Logic
        //------------------------------
        private const String HOLYDAY_ATHELETICS_DAY = "体育の日";
        /// <summary>
        /// Name that ReplaceSyukujitu writes over rows named HOLYDAY_ATHELETICS_DAY.
        /// </summary>
        private const String HOLYDAY_SPORT_DAY = "スポーツの日";
        private const String HOLYDAY_EMPEROR_BIRTHDAY = "天皇誕生日";
        /// <summary>
        /// Rows with exactly this name get their month and day replaced by the Const
        /// national-holiday values in ReplaceSyukujitu.
        /// </summary>
        private const String NATIONAL_HOLYDAY = "国民の休日";

        /// <summary>
        /// クラスのInitializer
        /// </summary>
        public CAccessLogic()
        {
            // The connection string is formatted once here, so the data source is whatever
            // ProgramBase.TempAtpFile held when this instance was built. Nothing is opened until
            // Open or a Read method runs.
            MDB = new OleDbConnection(string.Format(MDB_CONNECT_Command, ProgramBase.TempAtpFile));
        }

        /// <summary>
        /// Accessを開く
        /// OPEN ： True
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            try
            {
                // OleDbConnection.Open throws InvalidOperationException when the connection is
                // already open, so a second Open without Close lands in the catch and returns
                // false while the connection stays open.
                this.MDB.Open();
            }
            catch (Exception exc)
            {
                // ErrMessage holds the text of the most recent failure and is not cleared by later
                // successful calls, so check the return value before reading it.
                ErrMessage = $"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}";
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
                return false;
            }

            // Set only after the open succeeds. From here on, Read methods leave the connection
            // open until Close.
            ConnectMode = true;

            return true;
        }

        /// <summary>
        /// Close
        /// </summary>
        public void Close()
        {
            try
            {
                // Closing an already closed OleDbConnection does nothing, so calling Close twice
                // or without Open is harmless.
                MDB.Close();
            }
            catch (DbException exc)
            {
                // Only DbException is caught and only logged. ConnectMode is then reset, so later
                // reads go back to opening and closing the connection themselves.
                CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
            }
            ConnectMode = false;
        }

        /// <summary>
        /// tblBase 読み込み
        /// </summary>
        /// <param name="listBase">出力引数</param>
        /// <returns></returns>
        public bool ReadMdbBase(ref List<CAccessDefine.tblBase> listBase)
        {
            // Starts true and becomes false only in the catch. A failure while closing in the
            // finally block does not change it.
            var rtc = true;

            try
            {
                // When Open has not been called, this method opens the connection just for this
                // query, and the finally block closes it again.
                if (!this.ConnectMode)
                {
                    this.MDB.Open();
                }

                using (var cmd = MDB.CreateCommand())
                {
                    cmd.CommandText = SELECT_Command_BASE;

                    // The reader and command are disposed by their using blocks before the finally
                    // block closes the connection.
                    using (var dr = cmd.ExecuteReader())
                    {
                        var Data = new CAccessDefine.tblBase();

                        while (dr.Read())
                        {
                            // Convert.ToInt32 throws on a DBNull cell. The exception reaches the
                            // catch, so one empty numeric cell makes the whole read return false.
                            Data.fldWeek = Convert.ToInt32(dr["fldWeek"]);
                            Data.fldPattern = Convert.ToInt32(dr["fldPattern"]);

                            // Rows are appended to the caller's list, not written over it, so
                            // existing entries stay ahead of the new ones. Rows added before an
                            // exception remain in the list. A null list throws here and the method
                            // returns false.
                            listBase.Add(Data);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                rtc = false;
                ErrMessage = $"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}";
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
            }
            finally
            {
                try
                {
                    // ConnectMode is read again here, so the connection is closed only when this
                    // method opened it. A close failure is logged as a warning only.
                    if (!ConnectMode)
                    {
                        MDB.Close();
                    }
                }
                catch (DbException exc)
                {
                    CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}():CloseFailed _{exc.Message}");
                }
            }       

            return rtc;
        }

        /// <summary>
        /// tblCardWrite 読み込み
        /// </summary>
        /// <param name="listCw">出力引数</param>
        /// <returns></returns>
        public bool ReadMdbCardWrite(ref List<CAccessDefine.tblCardWrite> listCw)
        {
            var rtc = true;

            try
            {
                if (!ConnectMode)
                {
                    MDB.Open();
                }

                using (var cmd = MDB.CreateCommand())
                {
                    cmd.CommandText = SELECT_Command_CARDWRITE;

                    using (var dr = cmd.ExecuteReader())
                    {
                        var Data = new CAccessDefine.tblCardWrite();
                        while (dr.Read())
                        {
                            Data.fldBlockNo = Convert.ToInt32(dr["fldBlockNo"]);
                            // Each text column falls back to string.Empty when the conversion
                            // yields null, so the text fields stored in the list are never null.
                            Data.fldBlockName = Convert.ToString(dr["fldBlockName"]) == null ? string.Empty : Convert.ToString(dr["fldBlockName"]);
                            Data.fldComment = Convert.ToString(dr["fldComment"]) == null ? string.Empty : Convert.ToString(dr["fldComment"]);
                            // Unlike the text columns, numeric columns have no fallback, and a
                            // DBNull here fails the read.
                            Data.fldWriteMode = Convert.ToInt32(dr["fldWriteMode"]);
                            Data.fldWriteData = Convert.ToString(dr["fldWriteData"]) == null ? string.Empty : Convert.ToString(dr["fldWriteData"]);

                            listCw.Add(Data);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                rtc = false;
                ErrMessage = $"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}";
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
            }
            finally
            {
                try
                {
                    if (!ConnectMode)
                    {
                        MDB.Close();
                    }
                }
                catch (DbException exc)
                {
                    CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}():CloseFailed _{exc.Message}");
                }
            }

            return rtc;
        }

        /// <summary>
        /// tblDayPattern 読み込み
        /// </summary>
        /// <param name="listDp">出力引数</param>
        /// <returns></returns>
        public bool ReadMdbDayPattern(ref List<CAccessDefine.tblDayPattern> listDp)
        {
            var rtc = true;

            try
            {
                if (!ConnectMode)
                {
                    MDB.Open();
                }

                using (var cmd = MDB.CreateCommand())
                {
                    cmd.CommandText = SELECT_Command_DAYPATTERN;

                    using (var dr = cmd.ExecuteReader())
                    {
                        var Data = new CAccessDefine.tblDayPattern();
                        while (dr.Read())
                        {
                            Data.fldNo = Convert.ToInt32(dr["fldNo"]);
                            Data.fldName = Convert.ToString(dr["fldName"]) == null ? string.Empty : Convert.ToString(dr["fldName"]);
                            // Convert.ToBoolean throws on DBNull, so an empty flag cell in
                            // fldStep, fldUse or fldError makes the method return false.
                            Data.fldStep = Convert.ToBoolean(dr["fldStep"]);
                            Data.fldUse = Convert.ToBoolean(dr["fldUse"]);
                            Data.fldError = Convert.ToBoolean(dr["fldError"]);

                            listDp.Add(Data);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                rtc = false;
                ErrMessage = $"{MethodBase.GetCurrentMethod().Name}():{exc.Message}";
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
            }
            finally
            {
                try
                {
                    if (!ConnectMode)
                    {
                        MDB.Close();
                    }
                }
                catch (DbException exc)
                {
                    CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}():CloseFailed _{exc.Message}");
                }
            }

            return rtc;
        }

        /// <summary>
        /// tblDayStep 読み込み
        /// </summary>
        /// <param name="listDs">出力引数</param>
        /// <returns></returns>
        public bool ReadMdbDayStep(ref List<CAccessDefine.tblDayStep> listDs)
        {
            var rtc = true;

            try
            {
                if (!ConnectMode)
                {
                    MDB.Open();
                }

                using (var cmd = MDB.CreateCommand())
                {
                    cmd.CommandText = SELECT_Command_DAYSTEP;

                    using (var dr = cmd.ExecuteReader())
                    {
                        var Data = new CAccessDefine.tblDayStep();

                        while (dr.Read())
                        {
                            // All four columns are converted to int with no null fallback, so an
                            // empty cell in any of them stops the read at that row.
                            Data.fldPatternNo = Convert.ToInt32(dr["fldPatternNo"]);
                            Data.fldHour = Convert.ToInt32(dr["fldHour"]);
                            Data.fldMinute = Convert.ToInt32(dr["fldMinute"]);
                            Data.fldMessage = Convert.ToInt32(dr["fldMessage"]);

                            listDs.Add(Data);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                rtc = false;
                ErrMessage = $"{MethodBase.GetCurrentMethod().Name}():{exc.Message}";
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
            }
            finally
            {
                try
                {
                    if (!ConnectMode)
                    {
                        MDB.Close();
                    }
                }
                catch (DbException exc)
                {
                    CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}():CloseFailed _{exc.Message}");
                }
            }

            return rtc;
        }

        /// <summary>
        /// tblMessage 読み込み
        /// </summary>
        /// <param name="listMessage">出力引数</param>
        /// <returns></returns>
        public bool ReadMdbMessage(ref List<CAccessDefine.tblMessage> listMessage)
        {
            var rtc = true;

            try
            {
                if (!ConnectMode)
                {
                    MDB.Open();
                }

                using (var cmd = MDB.CreateCommand())
                {
                    cmd.CommandText = SELECT_Command_MESSAGE;

                    using (var dr = cmd.ExecuteReader())
                    {
                        var Data = new CAccessDefine.tblMessage();

                        while (dr.Read())
                        {
                            Data.fldCh = Convert.ToInt32(dr["fldCh"]);
                            Data.fldComment = Convert.ToString(dr["fldComment"]) == null ? string.Empty : Convert.ToString(dr["fldComment"]);
                            // The two flag columns go through Convert.ToBoolean, which throws on
                            // DBNull, and so fail the read on an empty cell.
                            Data.fldUse = Convert.ToBoolean(dr["fldUse"]);
                            Data.fldAnsRec = Convert.ToBoolean(dr["fldAnsRec"]);

                            listMessage.Add(Data);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                rtc = false;
                ErrMessage = $"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}";
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
            }
            finally
            {
                try
                {
                    if (!ConnectMode)
                    {
                        MDB.Close();
                    }
                }
                catch (DbException exc)
                {
                    CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}():CloseFailed _{exc.Message}");
                }
            }        

            return rtc;

        }

        /// <summary>
        /// tblSetting 読み込み
        /// </summary>
        /// <param name="listSetting">出力引数</param>
        /// <returns></returns>
        public bool ReadMdbSetting(ref List<CAccessDefine.tblSetting> listSetting)
        {
            var rtc = true;

            try
            {
                if (!ConnectMode)
                {
                    MDB.Open();
                }

                using (var cmd = MDB.CreateCommand())
                {
                    cmd.CommandText = SELECT_Command_SETTING;

                    using (var dr = cmd.ExecuteReader())
                    {
                        var Data = new CAccessDefine.tblSetting();

                        while (dr.Read())
                        {
                            // The three numeric columns fail the read on an empty cell. The three
                            // text columns become string.Empty instead.
                            Data.fldType = Convert.ToInt32(dr["fldType"]);
                            Data.fldOrder = Convert.ToInt32(dr["fldOrder"]);
                            Data.fldNo = Convert.ToInt32(dr["fldNo"]);
                            Data.fldItem = Convert.ToString(dr["fldItem"]) == null ? string.Empty : Convert.ToString(dr["fldItem"]);
                            Data.fldValue = Convert.ToString(dr["fldValue"]) == null ? string.Empty : Convert.ToString(dr["fldValue"]);
                            Data.fldAddress = Convert.ToString(dr["fldAddress"]) == null ? string.Empty : Convert.ToString(dr["fldAddress"]);

                            listSetting.Add(Data);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                rtc = false;
                ErrMessage = $"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}";
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
            }
            finally
            {
                try
                {
                    if (!ConnectMode)
                    {
                        MDB.Close();
                    }
                }
                catch (DbException exc)
                {
                    CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}():CloseFailed _{exc.Message}");
                }
            }

            return rtc;
        }

        /// <summary>
        /// tblSyukujitu 読み込み
        /// </summary>
        /// <param name="listSyukujitu">出力引数</param>
        /// <returns></returns>
        public bool ReadMdbSyukujitu(ref List<CAccessDefine.tblSyukujitu> listSyukujitu)
        {
            var rtc = true;

            try
            {
                if (!ConnectMode)
                {
                    MDB.Open();
                }

                using (var cmd = MDB.CreateCommand())
                {
                    cmd.CommandText = SELECT_Command_SYUKUJITU;

                    using (var dr = cmd.ExecuteReader())
                    {
                        var Data = new CAccessDefine.tblSyukujitu();

                        while (dr.Read())
                        {
                            // Month, day, fldSyukujitu and fldMonday are all required numbers.
                            // Only fldName tolerates an empty value.
                            Data.fldMonth = Convert.ToInt32(dr["fldMonth"]);
                            Data.fldDay = Convert.ToInt32(dr["fldDay"]);
                            Data.fldName = Convert.ToString(dr["fldName"]) == null ? string.Empty : Convert.ToString(dr["fldName"]);
                            Data.fldSyukujitu = Convert.ToInt32(dr["fldSyukujitu"]);
                            Data.fldMonday = Convert.ToInt32(dr["fldMonday"]);

                            // The row is rewritten before it is added, so the list holds the
                            // changed name, month and day. For example, a row named
                            // HOLYDAY_EMPEROR_BIRTHDAY with month 12 and day 23 is stored with
                            // month 2 and day 23.
                            ReplaceSyukujitu(ref Data);

                            listSyukujitu.Add(Data);
                        }

                        // Sorting uses the already rewritten month, and OrderBy is stable, so rows
                        // with equal fldMonth keep their read order and days within a month are
                        // not sorted. The new list is assigned through ref and includes any
                        // entries the caller's list already held. If an exception stops the loop
                        // first, the sort is skipped and the caller's list keeps the unsorted rows
                        // added so far.
                        listSyukujitu = listSyukujitu.OrderBy(x => x.fldMonth).ToList();
                    }
                }
            }
            catch (Exception exc)
            {
                rtc = false;
                ErrMessage = $"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}";
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
            }
            finally
            {
                try
                {
                    if (!ConnectMode)
                    {
                        MDB.Close();
                    }
                }
                catch (DbException exc)
                {
                    CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}():CloseFailed _{exc.Message}");
                }
            }

            return rtc;
        }

        /// <summary>
        /// tblYear 読み込み
        /// </summary>
        /// <param name="listYear">出力引数</param>
        /// <returns></returns>
        public bool ReadMdbYear(ref List<CAccessDefine.tblYear> listYear)
        {
            var rtc = true;

            try
            {
                if (!ConnectMode)
                {
                    MDB.Open();
                }

                using (var cmd = MDB.CreateCommand())
                {
                    cmd.CommandText = SELECT_Command_YEAR;

                    using (var dr = cmd.ExecuteReader())
                    {
                        var Data = new CAccessDefine.tblYear();

                        while (dr.Read())
                        {
                            // fldYear, fldMonth, fldDay and fldPattern are required numbers. Only
                            // fldComment falls back to string.Empty.
                            Data.fldYear = Convert.ToInt32(dr["fldYear"]);
                            Data.fldMonth = Convert.ToInt32(dr["fldMonth"]);
                            Data.fldDay = Convert.ToInt32(dr["fldDay"]);
                            Data.fldPattern = Convert.ToInt32(dr["fldPattern"]);
                            Data.fldComment = Convert.ToString(dr["fldComment"]) == null ? string.Empty : Convert.ToString(dr["fldComment"]);

                            listYear.Add(Data);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                rtc = false;
                ErrMessage = $"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}";
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {exc.Message}");
            }
            finally
            {
                try
                {
                    if (!ConnectMode)
                    {
                        MDB.Close();
                    }
                }
                catch (DbException exc)
                {
                    CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}():CloseFailed _{exc.Message}");
                }
            }

            return rtc;
        }

        /// <summary>
        /// AT1000の年間祝日カレンダー(.atp)から
        /// AT4000NのMDB内の年間祝日カレンダーの祝日データ作成用
        /// </summary>
        /// <param name="column"></param>
        public void ReplaceSyukujitu(ref CAccessDefine.tblSyukujitu column)
        {
            // The three checks run in order on the same row and compare names by exact string
            // equality. A row matching none of them is left unchanged.
            try
            {
                // 体育の日 → スポーツの日に書き換え
                if (column.fldName == HOLYDAY_ATHELETICS_DAY)
                {
                    // After renaming, the row no longer equals either of the later names, so
                    // neither of the following checks changes it.
                    column.fldName = HOLYDAY_SPORT_DAY;
                }

                // 天皇誕生日 → 2月23日に書き換え
                if (column.fldName == HOLYDAY_EMPEROR_BIRTHDAY && column.fldMonth == 12 && column.fldDay == 23)
                {
                    // The date moves only when the stored date is exactly month 12, day 23. For
                    // example, (12, 23) becomes (2, 23), while a row with this name already on (2,
                    // 23), or on any other date, stays as it is.
                    column.fldMonth = 2;
                    column.fldDay = 23;
                }

                // 国民の休日 → 13月36日に書き換え
                if (column.fldName == NATIONAL_HOLYDAY)
                {
                    // The replacement month and day come from Const whatever date the row held.
                    // Because the list is sorted by month afterwards, these rows sort by the Const
                    // month value.
                    column.fldMonth = Const.MONTH_NATIONAL_HOLIDAY;
                    column.fldDay = Const.DAY_NATIONAL_HOLIDAY;
                }

            }
            catch (Exception exc)
            {
                // Any exception is only logged as a warning, and the row keeps whatever changes
                // were made before it.
                CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}():{exc.Message}");
            }
        }

        /// <summary>
        /// Disposes the connection, which also closes it when a caller has not called Close.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposing the OleDbConnection also closes it if it is open. ConnectMode is
                    // not reset here.
                    MDB?.Dispose();
                }
                // Set even when disposing is false, so later calls never touch the connection.
                disposedValue = true;
            }
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through an
        /// IDisposable reference, such as a using statement, and not through a CAccessLogic-typed
        /// variable.
        /// </summary>
        void IDisposable.Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            // Tells the garbage collector not to run a finalizer for this object, since the
            // connection has already been released.
            GC.SuppressFinalize(this);
        }
    }
}
