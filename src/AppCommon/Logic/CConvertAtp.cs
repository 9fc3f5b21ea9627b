/*
 * Converts a schedule read from an ATP file through CAccessLogic into the application's database
 * tables. A Read method first fills the private row lists. ConvertDbWriteAll then runs the
 * per-table writers in a fixed order, and each writer has a matching MakeList method that turns
 * those rows into target records, clamping or remapping values on the way. The lists, StepAddFlag
 * and ErrMsg are shared instance state, so call order matters: the day-step writer pads listDs and
 * sets StepAddFlag before the message writer reads them. Every step reports failure by returning
 * false and leaving a reason in ErrMsg.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using AppCommon.Access;
using AppCommon.Database;
using AppCommon.SoundLogic;
using Common.Base;
using Common.Database;
using Common.Database.Entities;
using static AppCommon.Access.CAccessDefine;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace AppCommon.Logic
{
    /// <summary>
    /// The write methods consume the lists filled by a Read method, and ConvertDbWriteDayStep also
    /// modifies listDs, so a Read call must come first on the same instance.
    /// </summary>
    internal class CConvertAtp : IDisposable
    {
        /// <summary>
        /// Failure text for the caller. Each failing method overwrites it, and the Read methods
        /// then append the Access layer's ErrMessage. Nothing in this class clears it on success,
        /// so it only means something after a false return.
        /// </summary>
        public string ErrMsg = string.Empty;
        //----- 20210827 「切断信号（CPC信号）の検出時間」追加対応 -----
        private bool StepAddFlag { get; set; }
        //----- 20210827 「切断信号（CPC信号）の検出時間」追加対応 -----

        //----- 20210902 通話時間変更（火・日付インポート対応）対応 -----
        public struct PATTERN_INFO
        {
            public int PatternNo;
            public string PatternName;
            /// <summary>
            /// Pairs a pattern number with its default display name; RoutinePattern is built from
            /// these.
            /// </summary>
            public PATTERN_INFO(int patternId, string patternName)
            {
                PatternNo   = patternId;
                PatternName = patternName;
            }
        }

        /// <summary>
        /// Pattern numbers 0 to 20. MakeListDayPattern switches on them to set use flags,
        /// MakeListYear reuses 1 to 8 as weekday and holiday pattern ids, and ToChannelNum compares
        /// message channel numbers against 10 to 12.
        /// </summary>
        private const int PATTERN_NO_STOP           = 0;    // 0：停止
        private const int PATTERN_NO_SUNDAY         = 1;    // 1：日曜日
        private const int PATTERN_NO_MONDAY         = 2;    // 2：月曜日
        private const int PATTERN_NO_TUESDAY        = 3;    // 3：火曜日
        private const int PATTERN_NO_WEDNESDAY      = 4;    // 4：水曜日
        private const int PATTERN_NO_THURSDAY       = 5;    // 5：木曜日
        private const int PATTERN_NO_FRIDAY         = 6;    // 6：金曜日
        private const int PATTERN_NO_SATURDAY       = 7;    // 7：土曜日
        private const int PATTERN_NO_HOLIDAY        = 8;    // 8：祝日
        private const int PATTERN_NO_SPECIFICDAY_A  = 9;    // 9：特Ａ
        private const int PATTERN_NO_SPECIFICDAY_B  = 10;   // 10：特Ｂ
        private const int PATTERN_NO_SPECIFICDAY_C  = 11;   // 11：特Ｃ
        private const int PATTERN_NO_SPECIFICDAY_D  = 12;   // 12：特Ｄ
        private const int PATTERN_NO_SPECIFICDAY_E  = 13;   // 13：特Ｅ
        private const int PATTERN_NO_SPECIFICDAY_F  = 14;   // 14：特Ｆ
        private const int PATTERN_NO_SPECIFICDAY_G  = 15;   // 15：特Ｇ
        private const int PATTERN_NO_SPECIFICDAY_H  = 16;   // 16：特Ｈ
        private const int PATTERN_NO_SPECIFICDAY_I  = 17;   // 17：特Ｉ
        private const int PATTERN_NO_SPECIFICDAY_J  = 18;   // 18：特Ｊ
        private const int PATTERN_NO_SPECIFICDAY_K  = 19;   // 19：特Ｋ
        private const int PATTERN_NO_SPECIFICDAY_L  = 20;   // 20：特Ｌ
        /// <summary>
        /// Default names, one per pattern number above. MakeListDayPattern falls back to these when
        /// a source name is empty or already equals the default.
        /// </summary>
        private const string PATTERN_NAME_STOP          = "停止";
        private const string PATTERN_NAME_SUNDAY        = "日曜日";
        private const string PATTERN_NAME_MONDAY        = "月曜日";
        private const string PATTERN_NAME_TUESDAY       = "火曜日";
        private const string PATTERN_NAME_WEDNESDAY     = "水曜日";
        private const string PATTERN_NAME_THURSDAY      = "木曜日";
        private const string PATTERN_NAME_FRIDAY        = "金曜日";
        private const string PATTERN_NAME_SATURDAY      = "土曜日";
        private const string PATTERN_NAME_HOLIDAY       = "祝日";
        private const string PATTERN_NAME_SPECIFICDAY_A = "特Ａ";
        private const string PATTERN_NAME_SPECIFICDAY_B = "特Ｂ";
        private const string PATTERN_NAME_SPECIFICDAY_C = "特Ｃ";
        private const string PATTERN_NAME_SPECIFICDAY_D = "特Ｄ";
        private const string PATTERN_NAME_SPECIFICDAY_E = "特Ｅ";
        private const string PATTERN_NAME_SPECIFICDAY_F = "特Ｆ";
        private const string PATTERN_NAME_SPECIFICDAY_G = "特Ｇ";
        private const string PATTERN_NAME_SPECIFICDAY_H = "特Ｈ";
        private const string PATTERN_NAME_SPECIFICDAY_I = "特Ｉ";
        private const string PATTERN_NAME_SPECIFICDAY_J = "特Ｊ";
        private const string PATTERN_NAME_SPECIFICDAY_K = "特Ｋ";
        private const string PATTERN_NAME_SPECIFICDAY_L = "特Ｌ";

        /// <summary>
        /// Index equals PatternNo for every entry from 0 to 20. Lookups still go through Where on
        /// PatternNo, so a number outside that range yields a null name rather than an index error.
        /// </summary>
        public PATTERN_INFO[] RoutinePattern = new PATTERN_INFO[]
        {
            new PATTERN_INFO(PATTERN_NO_STOP,           PATTERN_NAME_STOP),
            new PATTERN_INFO(PATTERN_NO_SUNDAY,         PATTERN_NAME_SUNDAY),
            new PATTERN_INFO(PATTERN_NO_MONDAY,         PATTERN_NAME_MONDAY),
            new PATTERN_INFO(PATTERN_NO_TUESDAY,        PATTERN_NAME_TUESDAY),
            new PATTERN_INFO(PATTERN_NO_WEDNESDAY,      PATTERN_NAME_WEDNESDAY),
            new PATTERN_INFO(PATTERN_NO_THURSDAY,       PATTERN_NAME_THURSDAY),
            new PATTERN_INFO(PATTERN_NO_FRIDAY,         PATTERN_NAME_FRIDAY),
            new PATTERN_INFO(PATTERN_NO_SATURDAY,       PATTERN_NAME_SATURDAY),
            new PATTERN_INFO(PATTERN_NO_HOLIDAY,        PATTERN_NAME_HOLIDAY),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_A,  PATTERN_NAME_SPECIFICDAY_A),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_B,  PATTERN_NAME_SPECIFICDAY_B),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_C,  PATTERN_NAME_SPECIFICDAY_C),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_D,  PATTERN_NAME_SPECIFICDAY_D),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_E,  PATTERN_NAME_SPECIFICDAY_E),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_F,  PATTERN_NAME_SPECIFICDAY_F),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_G,  PATTERN_NAME_SPECIFICDAY_G),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_H,  PATTERN_NAME_SPECIFICDAY_H),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_I,  PATTERN_NAME_SPECIFICDAY_I),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_J,  PATTERN_NAME_SPECIFICDAY_J),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_K,  PATTERN_NAME_SPECIFICDAY_K),
            new PATTERN_INFO(PATTERN_NO_SPECIFICDAY_L,  PATTERN_NAME_SPECIFICDAY_L),
        };
        //----- 20210902 通話時間変更（火・日付インポート対応）対応 -----

        private List<tblBase> listBase = new List<tblBase>();
        /// <summary>
        /// Source rows from the ATP file, one list per table, all starting empty. listBase and
        /// listCw are filled only by ReadMDBAll. listDs is later padded and re-sorted in place by
        /// ConvertDbWriteDayStep.
        /// </summary>
        private List<tblCardWrite> listCw = new List<tblCardWrite>();
        private List<tblDayPattern> listDp = new List<tblDayPattern>();
        private List<tblDayStep> listDs = new List<tblDayStep>();
        private List<tblMessage> listMessage = new List<tblMessage>();
        private List<tblSetting> listSetting = new List<tblSetting>();
        private List<tblSyukujitu> listSyukujitu = new List<tblSyukujitu>();
        private List<tblYear> listYear = new List<tblYear>();

        #region ATPファイルからテーブルの読み込み
        /// <summary>
        /// ATPファイルを全テーブルを全て読み込む
        /// </summary>
        public bool ReadMDBAll()
        {
            bool ret = true;

            // The reader is disposed by the using block and also closed in finally, so Close runs
            // on every path, including the early returns below.
            using (CAccessLogic mdbCtrl = new CAccessLogic())
            {
                try
                {
                    // When Open fails, ErrMsg gets its text only from the reader's ErrMessage,
                    // which finally appends.
                    ret = mdbCtrl.Open();
                    if (!ret)
                    {
                        return ret;
                    }

                    // Tables are read in this fixed order, and the first false return skips the
                    // rest. Lists already filled keep their rows.
                    ret = mdbCtrl.ReadMdbBase(ref this.listBase);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbCardWrite(ref this.listCw);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbDayPattern(ref this.listDp);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbDayStep(ref this.listDs);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbMessage(ref this.listMessage);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbSetting(ref this.listSetting);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbSyukujitu(ref this.listSyukujitu);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbYear(ref this.listYear);
                    if (!ret)
                    {
                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and turned into a false return. The finally block then
                    // appends the reader's ErrMessage, so ErrMsg can carry both texts.
                    this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                    ret = false;
                    CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                }
                finally
                {
                    // This also runs after the early returns. On those paths ErrMsg was not reset
                    // first, so any earlier text stays in front of the appended reader message.
                    if (!ret)
                    {
                        this.ErrMsg += mdbCtrl.ErrMessage;
                    }
                    mdbCtrl.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// ATPファイルから確認ダイアログ表示用のテーブルの読み込み
        /// </summary>
        public bool ReadMDConvertValue()
        {
            // Reads the six tables the MakeList methods consume: day pattern, day step, message,
            // setting, holiday and year. It skips the base and card-write tables, so it is enough
            // to prepare ConvertDbWriteAll.
            bool ret = true;

            using (CAccessLogic mdbCtrl = new CAccessLogic())
            {
                try
                {
                    ret = mdbCtrl.Open();
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbDayPattern(ref this.listDp);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbDayStep(ref this.listDs);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbMessage(ref this.listMessage);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbSetting(ref this.listSetting);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbSyukujitu(ref this.listSyukujitu);
                    if (!ret)
                    {
                        return ret;
                    }

                    ret = mdbCtrl.ReadMdbYear(ref this.listYear);
                    if (!ret)
                    {
                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                    ret = false;
                    CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                }
                finally
                {
                    if (!ret)
                    {
                        this.ErrMsg += mdbCtrl.ErrMessage;
                    }
                    // Close runs even after an early return from the try block.
                    mdbCtrl.Close();
                }
            }
            return ret;
        }
        #endregion

        #region ATPファイルのテーブルをDBに書込む
        /// <summary>
        /// 全テーブルをDBに書込む
        /// </summary>
        /// <returns></returns>
        public bool ConvertDbWriteAll()
        {
            // Writers run in this order and stop at the first false. DayStep must precede Message
            // because it pads listDs and sets StepAddFlag, which MakeListMessage reads for channel
            // 0's use flag. DayPattern runs before the padding, and its step flags come out the
            // same because padding only adds rows to patterns that already have steps.
            bool ret = true;

            try
            {
                ret = ConvertDbWriteLine();
                if(!ret)
                {
                    return ret;
                }

                ret = ConvertDbWriteDayPattern();
                if (!ret)
                {
                    return ret;
                }

                ret = ConvertDbWriteDayStep();
                if (!ret)
                {
                    return ret;
                }

                ret = ConvertDbWriteMessage();
                if (!ret)
                {
                    return ret;
                }

                ret = ConvertDbWriteHolyday();
                if (!ret)
                {
                    return ret;
                }

                ret = ConvertDbWriteYear();
                if (!ret)
                {
                    return ret;
                }

                ret = ConvertDbWriteSetting();
                if (!ret)
                {
                    return ret;
                }
            }

            catch (Exception ex)
            {
                // Catches what escapes a writer's own handling. One example is an exception from
                // the listDs padding in ConvertDbWriteDayStep, which runs outside that method's
                // try block.
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                ret = false;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// 回線環境を読み込みDBに書込む
        /// </summary>
        /// <returns></returns>
        public bool ConvertDbWriteLine()
        {
            bool ret = true;
            // Reads the current line rows, edits them in place and writes the same list back, so
            // columns MakeListLine does not touch keep their stored values.
            List<TAB_LINE> lineRecords = new List<TAB_LINE>();

            try
            {
                using (CDbTable_Line dbTableLine = new CDbTable_Line())
                {
                    ret = dbTableLine.ReadTable(ref lineRecords);
                    if(!ret)
                    {
                        this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): ReadDbFailed";
                        return ret;
                    }

                    // MakeListLine sets ErrMsg itself, so only the DB read and write failures set
                    // it here.
                    ret = MakeListLine(ref lineRecords);
                    if(!ret)
                    {
                        return ret;
                    }

                    // WriteTable receives the full list read above, including any rows beyond the
                    // first, which MakeListLine leaves unchanged.
                    ret = dbTableLine.WriteTable(lineRecords);
                    if(!ret)
                    {
                        this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): WriteDbFailed";
                        return ret;
                    }
                }
            }

            catch (Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                ret = false;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// メッセージを読込みDBに書込む
        /// </summary>
        /// <returns></returns>
        public bool ConvertDbWriteMessage()
        {
            bool ret = true;

            try
            {
                Debug.WriteLine("ConvertDbWriteMessage()_1");
                List<TAB_MESSAGE> mesRecords = new List<TAB_MESSAGE>();

                // MakeListMessage sets ErrMsg on its own failure, so this path returns without
                // touching it.
                ret = MakeListMessage(ref mesRecords);
                if(!ret)
                {
                    return ret;
                }

                using (CDbTable_Message dbMes = new CDbTable_Message())
                {
                    // The update returns nothing; a failure shows in its ErrorMessage.
                    dbMes.UpdateChannelNameAndUseFlag(mesRecords);
                    if (!string.IsNullOrEmpty(dbMes.ErrorMessage))
                    {
                        this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): WriteDbFailed";
                        return false;
                    }

                    Debug.WriteLine("ConvertDbWriteMessage()_2");
                }
            }

            catch (Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                ret = false;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// 日配置を読込みDBに書込む
        /// </summary>
        /// <returns></returns>
        public bool ConvertDbWriteDayPattern()
        {
            // Every day-pattern record is built before the table object is created, so a build
            // failure returns without any write.
            bool ret = true;

            try
            {
                List<TAB_DAYPATTERN> dpRecords = new List<TAB_DAYPATTERN>();
                ret = MakeListDayPattern(ref dpRecords);
                if(!ret)
                {
                    return ret;
                }

                using (CDbTable_DayPattern dbDp = new CDbTable_DayPattern())
                {
                    // All records go to WriteDayPatternTbl in one call.
                    ret = dbDp.WriteDayPatternTbl(dpRecords);
                    if(!ret)
                    {
                        this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): WriteDbFailed";
                        return ret;
                    }
                }
            }

            catch (Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                ret = false;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// ステップを読込みDBに書込む
        /// </summary>
        /// <returns></returns>
        public bool ConvertDbWriteDayStep()
        {
            bool ret = true;
            // The SQLite connection is shared with CDbTable_DayStep through its constructor and
            // opened explicitly below. Close in finally runs even when Open failed.
            CSqLite cSqlite = new CSqLite();
            CDbTable_DayStep dbDs = new CDbTable_DayStep(cSqlite);

            #region Compensation step listDs
            // Padding pass: every pattern with at least one step gets a 00:00 step if it lacks
            // one. For example, pattern 3 with steps at 08:30 and 17:00 gains a 00:00 step with
            // message 0, giving 00:00, 08:30, 17:00 after sorting. Patterns with no steps get
            // none.
            int[] PatternNos = listDs.Select(data => data.fldPatternNo).Distinct().ToArray();

            for (int idx = 0; idx < PatternNos.Length; idx++)
            {
                if (listDs.Any(data => data.fldPatternNo == PatternNos[idx] && data.fldHour == 0 && data.fldMinute == 0) == false)
                {
                    // The added step plays message 0, which is one of the two ways MakeListMessage
                    // marks channel 0 as used.
                    tblDayStep tempData = new tblDayStep();
                    tempData.fldPatternNo = PatternNos[idx];
                    tempData.fldHour      = 0;
                    tempData.fldMinute    = 0;
                    tempData.fldMessage   = 0;

                    listDs.Add(tempData);

                    // MakeListMessage reads StepAddFlag for channel 0. Nothing in this class
                    // resets it, so once set it stays true for the life of the instance.
                    StepAddFlag = true;
                }
            }

            // Sorting by pattern, hour and minute puts any added 00:00 step first in its pattern,
            // so inserts go in time order. The sorted list replaces listDs, so later readers see
            // the padded data.
            listDs = listDs.OrderBy(data => data.fldPatternNo).ThenBy(data => data.fldHour).ThenBy(data => data.fldMinute).ToList();
            #endregion

            // DBを開く
            try
            {
                ret = cSqlite.Open(false, true);
                if (!ret)
                {
                    this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): DbOpenFailed";
                    return ret;
                }

                // Each step, including any added above, is inserted in sorted order.
                foreach (tblDayStep ds in this.listDs)
                {
                    // The group is always 1. InsertStep returns nothing; a failure shows in its
                    // ErrorMessage and stops the pass.
                    dbDs.InsertStep(1, ds.fldPatternNo, ds.fldHour, ds.fldMinute, ds.fldMessage);
                    if (!string.IsNullOrEmpty(dbDs.ErrorMessage))
                    {
                        this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): WriteDbFailed";
                        return false;
                    }
                }
            }

            catch (Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                ret = false;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }

            finally
            {
                // A close failure is only logged as a warning and does not change the result.
                if (!cSqlite.Close(true))
                {
                    CLogFile.Warning(MethodBase.GetCurrentMethod().Name + "(): DbCloseFailed");
                }
            }
            return ret;
        }

        /// <summary>
        /// 祝日を読込みDBに書込む
        /// </summary>
        /// <returns></returns>
        public bool ConvertDbWriteHolyday()
        {
            bool ret = true;
            CSqLite cSqlite = new CSqLite();
            // Holiday records are built before the database is opened, so a build failure returns
            // without writing; Close in finally still runs.
            CDbTable_Holiday dbHoly = new CDbTable_Holiday(cSqlite);

            // DBを開く
            try
            {
                List<TAB_HOLIDAY> hdayRecords = new List<TAB_HOLIDAY>();
                // MakeListHolyday sets ErrMsg on its own failure.
                ret = MakeListHolyday(ref hdayRecords);
                if(!ret)
                {
                    return ret;
                }

                ret = cSqlite.Open(false, true);
                if (!ret)
                {
                    this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): DbOpenFailed";
                    return ret;
                }

                // AllDelete is called once, before any record from this run is added.
                dbHoly.AllDelete();
                foreach(TAB_HOLIDAY tHoly in hdayRecords)
                {
                    dbHoly.Add(tHoly);
                }
            }

            catch (Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                ret = false;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }

            finally
            {
                if (!cSqlite.Close(true))
                {
                    CLogFile.Warning(MethodBase.GetCurrentMethod().Name + "(): DbCloseFailed");
                }
            }
            return ret;
        }

        /// <summary>
        /// 年間スケジュールを読込みDBに書込む
        /// </summary>
        /// <returns></returns>
        public bool ConvertDbWriteYear()
        {
            bool ret = true;

            try
            {
                List<TAB_YEAR> yRecords = new List<TAB_YEAR>();
                // The year list is built completely before the year table object is created, and
                // Add receives it as one list.
                ret = MakeListYear(ref yRecords);
                if(!ret)
                {
                    return ret;
                }

                using (CDbTable_Year dbYear = new CDbTable_Year())
                {
                    dbYear.Add(yRecords);
                }
            }

            catch (Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                ret = false;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// システム設定を読込みDBに書込む
        /// </summary>
        /// <returns></returns>
        public bool ConvertDbWriteSetting()
        {
            bool ret = true;
            CSqLite cSqlite = new CSqLite();
            // Settings use the same open-in-try, close-in-finally pattern as the step and holiday
            // writers.
            CDbTable_Setting dbSet = new CDbTable_Setting(cSqlite);

            // DBを開く
            try
            {
                List<TAB_SETTING> setRecords = new List<TAB_SETTING>();
                ret = MakeListSetting(ref setRecords);
                if(!ret)
                {
                    return ret;
                }

                ret = cSqlite.Open(false, true);
                if (!ret)
                {
                    this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): DbOpenFailed";
                    return ret;
                }

                // Keys are written one at a time in the order MakeListSetting produced them. The
                // first failed write stops the loop, leaving earlier keys already written, and
                // ErrMsg names the key and value that failed.
                foreach(TAB_SETTING tSet in setRecords)
                {
                    ret = dbSet.WriteSystemSetting(tSet.Section, tSet.KeyName, tSet.KeyValue);
                    if(!ret)
                    {
                        this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): WriteFailed -> " +
                                      "Target:" + tSet.KeyName + " -> " + tSet.KeyValue;
                        return ret;
                    }
                }
            }

            catch (Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                ret = false;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }

            finally
            {
                if (!cSqlite.Close(true))
                {
                    CLogFile.Warning(MethodBase.GetCurrentMethod().Name + "(): DbCloseFailed");
                }
            }
            return ret;
        }
        #endregion

        #region DBに書込むテーブルのリストを整形
        /// <summary>
        /// 回線テーブルリスト作成
        /// </summary>
        /// <param name="lineRecords"></param>
        /// <returns></returns>
        private bool MakeListLine(ref List<TAB_LINE> lineRecords)
        {
            int wInt = 0;

            try
            {
                #region 着信回数
                // Only the first line record is edited, here and below. Bell count is clamped to 1
                // to 9: a stored 12 becomes 9, 0 becomes 1 and 5 stays 5.
                wInt = Function.ParseInt(listSetting.Find(x => x.fldItem == "ベル着信回数").fldValue);
                if(wInt > 9)
                {
                    lineRecords.FirstOrDefault().BellCount = 9;
                }
                else if(wInt < 1)
                {
                    lineRecords.FirstOrDefault().BellCount = 1;
                }
                else
                {
                    lineRecords.FirstOrDefault().BellCount = wInt;
                }
                #endregion

                #region 1.5ｓｽﾃｯﾌﾟベル時着信回数表示
                // The mapping is inverted: a stored 1 gives NumberDisplay 0, while 0 and every
                // other value give 1.
                wInt = Function.ParseInt(listSetting.Find(x => x.fldItem == "０．５秒ベル").fldValue);
                if (wInt == 0)
                {
                    lineRecords.FirstOrDefault().NumberDisplay = 1;
                }
                else  if (wInt == 1)
                {
                    lineRecords.FirstOrDefault().NumberDisplay = 0;
                }
                else
                {
                    lineRecords.FirstOrDefault().NumberDisplay = 1;
                }
                #endregion

                #region 切断信号（CPC信号）の監視
                // A stored 0 turns CPC off and leaves CpcDeley at its value from the database. A 1
                // turns it on with a delay of 6, and any other value turns it on with 600.
                wInt = Function.ParseInt(listSetting.Find(x => x.fldItem == "切断信号（CPC信号）の検出時間").fldValue);
                if (wInt == 0)
                {
                    lineRecords.FirstOrDefault().Cpc = 0;
                }
                else if (wInt == 1)
                {
                    lineRecords.FirstOrDefault().Cpc = 1;
                    lineRecords.FirstOrDefault().CpcDeley = 6;
                }
                else
                {
                    lineRecords.FirstOrDefault().Cpc = 1;
                    lineRecords.FirstOrDefault().CpcDeley = 600;
                }
                #endregion

                #region ダイヤル起動防止
                // Only 0 clears the check; every other value, negatives included, sets it to 1.
                wInt = Function.ParseInt(listSetting.Find(x => x.fldItem == "ダイヤル起動防止").fldValue);

                if (wInt == 0)
                {
                    lineRecords.FirstOrDefault().DpMisStartCheck = 0;
                }
                else
                {
                    lineRecords.FirstOrDefault().DpMisStartCheck = 1;
                }
                #endregion
            }
            catch(Exception ex)
            {
                // The first record may already hold fields set before the failure.
                // ConvertDbWriteLine returns before WriteTable when this method returns false, so
                // those edits are not written.
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// メッセージテーブルリスト作成
        /// </summary>
        /// <param name="mesRecords"></param>
        /// <returns></returns>
        private bool MakeListMessage(ref List<TAB_MESSAGE> mesRecords)
        {
            try
            {
                // One TAB_MESSAGE per source message row, in source order; the channel number goes
                // through ToChannelNum.
                foreach(tblMessage mes in this.listMessage)
                {
                    TAB_MESSAGE wMes = new TAB_MESSAGE();

                    #region チャンネル番号
                    //----- 20210902 通話時間変更（火・日付インポート対応）対応 -----
                    wMes.ChannelNum = ToChannelNum(mes.fldCh);
                    //----- 20210902 通話時間変更（火・日付インポート対応）対応 -----
                    #endregion

                    #region チャンネル名
                    if (string.IsNullOrEmpty(mes.fldComment))
                    {
                        // Null or empty comments become an empty name, and longer ones are cut to
                        // CDefines.MessageNameLength characters.
                        wMes.ChannelName = string.Empty;
                    }
                    else if (mes.fldComment.Length > CDefines.MessageNameLength)
                    {
                        wMes.ChannelName = mes.fldComment.Substring(0, CDefines.MessageNameLength);
                    }
                    else
                    {
                        wMes.ChannelName = mes.fldComment;
                    }
                    #endregion

                    #region 使用フラグ
                    // Channel 0 ignores the source fldUse. It is used when any step plays message
                    // 0, or when StepAddFlag was set by the padding pass; otherwise it is unused.
                    // Added steps carry message 0, so after padding in the same run the first test
                    // already holds.
                    if (mes.fldCh == 0)
                    {
                        if (listDs.Any(data => data.fldMessage == 0))
                        {
                            wMes.UseFlag = 1;
                        }
                        //----- 20210827 「切断信号（CPC信号）の検出時間」追加対応 -----
                        else if (StepAddFlag == true)
                        {
                            wMes.UseFlag = 1;
                        }
                        //----- 20210827 「切断信号（CPC信号）の検出時間」追加対応 -----
                        else
                        {
                            wMes.UseFlag = 0;
                        }
                    }
                    else
                    {
                        // Every other channel copies fldUse as 1 or 0.
                        wMes.UseFlag = mes.fldUse ? 1 : 0;
                    }
                    #endregion

                    mesRecords.Add(wMes);
                }
            }
            catch(Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "():" + ex.Message;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 変換元のチャンネル番号から変換先のチャンネル番号を取得 (音声ファイルの変換も同じ割当て)
        /// </summary>
        internal static int ToChannelNum(int fldCh)
        {
            // Only source channels 10, 11 and 12 move, to 21, 22 and 23. For example, fldCh 11
            // returns 22 and fldCh 9 returns 9. The tests compare against the pattern-number
            // constants, whose values serve here as channel numbers.
            if      (fldCh == PATTERN_NO_SPECIFICDAY_B) return 21;
            else if (fldCh == PATTERN_NO_SPECIFICDAY_C) return 22;
            else if (fldCh == PATTERN_NO_SPECIFICDAY_D) return 23;
            else                                        return fldCh;  // その他はそのまま
        }

        /// <summary>
        /// 日付パターンリスト作成
        /// </summary>
        /// <param name="dpRecords"></param>
        /// <returns></returns>
        private bool MakeListDayPattern(ref List<TAB_DAYPATTERN> dpRecords)
        {
            try
            {
                // One record per source day pattern. The group is always 1 and the PBS name always
                // empty.
                foreach (tblDayPattern dp in this.listDp)
                {
                    TAB_DAYPATTERN wDPat = new TAB_DAYPATTERN();

                    #region 日付パターングループ
                    wDPat.GroupId = 1;
                    #endregion

                    #region 日付パターン番号
                    wDPat.PatternId = dp.fldNo;
                    #endregion

                    #region 日付パターン名称
                    // An empty name, or one equal to the default for that number, takes the
                    // default from RoutinePattern, which is null for a number outside 0 to 20.
                    // Other names longer than 10 characters keep only their first 10, so a
                    // 12-character name loses its last two.
                    if ((string.IsNullOrEmpty(dp.fldName)) ||
                        (dp.fldName == this.RoutinePattern.Where(pt => pt.PatternNo == dp.fldNo).Select(pt => pt.PatternName).FirstOrDefault()))
                    {
                        wDPat.PatternName = this.RoutinePattern.Where(pt => pt.PatternNo == dp.fldNo).Select(pt => pt.PatternName).FirstOrDefault();
                    }
                    else if (dp.fldName.Length > 10)
                    {
                        wDPat.PatternName = dp.fldName.Substring(0, 10);
                    }
                    else
                    {
                        wDPat.PatternName = dp.fldName;
                    }
                    //----- 20210902 通話時間変更（火・日付インポート対応）対応 -----
                    #endregion

                    #region 日付パターン名（PBS）
                    wDPat.PatternNamePBS = string.Empty;
                    #endregion

                    #region タイムステップ使用フラグ
                    // StepFlag is 1 when listDs has any step for this pattern. Within
                    // ConvertDbWriteAll this runs before the padding pass, but padding only
                    // touches patterns that already have steps, so the flag is the same either
                    // way.
                    if (listDs.Any(data => data.fldPatternNo == dp.fldNo))
                    {
                        //----- 20210827 「切断信号（CPC信号）の検出時間」追加対応 -----
                        wDPat.StepFlag = 1;
                        //----- 20210827 「切断信号（CPC信号）の検出時間」追加対応 -----
                    }
                    else
                    {
                        wDPat.StepFlag = 0;
                    }
                    #endregion

                    #region 使用フラグ
                    //----- 20210827 「切断信号（CPC信号）の検出時間」追加対応 -----
                    switch (dp.fldNo)
                    {
                        //曜日
                        case PATTERN_NO_SUNDAY:
                        case PATTERN_NO_MONDAY:
                        case PATTERN_NO_TUESDAY:
                        case PATTERN_NO_WEDNESDAY:
                        case PATTERN_NO_THURSDAY:
                        case PATTERN_NO_FRIDAY:
                        case PATTERN_NO_SATURDAY:
                            // Weekday patterns 1 to 7 are always in use.
                            wDPat.UseFlag = 1;
                            break;

                        //祝日
                        case PATTERN_NO_HOLIDAY:
                            //バックアップフラグONの場合
                            if (this.listSyukujitu.Find(x => x.fldName == "登録保持用").fldSyukujitu == 255)
                            {
                                // Holiday pattern 8 is unused when the 登録保持用 holiday row has
                                // fldSyukujitu 255, and used otherwise. MakeListYear applies the
                                // same test to decide whether to emit the holiday schedule record.
                                wDPat.UseFlag = 0;
                            }
                            else
                            {
                                wDPat.UseFlag = 1;
                            }
                            break;

                        // Covers stop (0), the specific-day patterns 9 to 20 and any other number.
                        // These are used only when listYear has at least one date for this pattern
                        // that is today or later.
                        default:
                        //----- 20210827 「切断信号（CPC信号）の検出時間」追加対応 -----
                            tblYear[] listYearWhereArray = listYear.Where(data => data.fldPattern == dp.fldNo).ToArray();

                            if (listYearWhereArray.Length > 0)
                            {
                                bool checkFlg = true;
                                // The loop ends with the flag true as soon as one date is today or
                                // later; otherwise each past date sets it false. A pattern with
                                // one past and one future date gets flag 1, and one with only past
                                // dates gets 0.
                                for (int i = 0; i < listYearWhereArray.Length; i++)
                                {
                                    if (this.DateTimeCompareToday(listYearWhereArray[i].fldYear, listYearWhereArray[i].fldMonth, listYearWhereArray[i].fldDay) >= 0)
                                    {
                                        checkFlg = true;
                                        break;
                                    }
                                    else
                                    {
                                        checkFlg = false;
                                    }
                                }
                                if (checkFlg == true)
                                {
                                    wDPat.UseFlag = 1;
                                }
                                else
                                {
                                    wDPat.UseFlag = 0;
                                }
                            }
                            else
                            {
                                // A pattern with no year rows at all is unused.
                                wDPat.UseFlag = 0;
                            }
                            break;
                    }
                    #endregion
                    dpRecords.Add(wDPat);
                }
            }
            catch(Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 祝日テーブルリスト作成
        /// </summary>
        /// <param name="hdayRecords"></param>
        /// <returns></returns>
        private bool MakeListHolyday(ref List<TAB_HOLIDAY> hdayRecords)
        {
            try
            {
                #region 固定祝日
                // First pass writes one category-1 record per holiday row, skipping the 登録保持用 row.
                // It copies month, day and name and sets the three pattern fields to 0.
                foreach(tblSyukujitu sj in this.listSyukujitu)
                {
                    TAB_HOLIDAY tempData = new TAB_HOLIDAY();
                    if (sj.fldName != "登録保持用")
                    {
                        #region 祝日種別
                        tempData.Category = 1;
                        #endregion

                        #region 月
                        tempData.Month = sj.fldMonth;
                        #endregion

                        #region 日
                        tempData.Day = sj.fldDay;
                        #endregion

                        #region 名称
                        tempData.Name = sj.fldName;
                        #endregion

                        #region 祝日パターン
                        tempData.NationalHolidayPattern = 0;
                        #endregion

                        #region 月曜日パターン
                        tempData.MondayPattern = 0;
                        #endregion

                        #region 日曜日パターン
                        tempData.SundayPattern = 0;
                        #endregion

                        hdayRecords.Add(tempData);
                    }
                }
                #endregion

                #region 固定移動祝日
                // A second pass over the same rows uses category 2, so each holiday row yields two
                // records. Three holiday rows plus the 登録保持用 row give six records: the three
                // category-1 records, then the three category-2 records.
                foreach (tblSyukujitu sj in this.listSyukujitu)
                {
                    TAB_HOLIDAY tempData = new TAB_HOLIDAY();
                    if (sj.fldName != "登録保持用")
                    {
                        #region 祝日種別
                        tempData.Category = 2;
                        #endregion

                        #region 月
                        tempData.Month = sj.fldMonth;
                        #endregion

                        #region 日
                        tempData.Day = sj.fldDay;
                        #endregion

                        #region 名称
                        tempData.Name = sj.fldName;
                        #endregion

                        #region 祝日パターン
                        tempData.NationalHolidayPattern = 0;
                        #endregion

                        #region 月曜日パターン
                        tempData.MondayPattern = 0;
                        #endregion

                        #region 日曜日パターン
                        tempData.SundayPattern = 0;
                        #endregion

                        hdayRecords.Add(tempData);
                    }
                }
                #endregion
            }
            catch(Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 年間スケジュールリスト作成
        /// </summary>
        /// <param name="yRecords"></param>
        /// <returns></returns>
        private bool MakeListYear(ref List<TAB_YEAR> yRecords)
        {
            try
            {
                #region 曜日パターン
                // Seven weekly records, one per weekday. Week and PatternId both run from 1 to 7,
                // so weekday i plays pattern i, which by the constants runs from Sunday (1) to
                // Saturday (7).
                for (int i = 1; i < 8; i++)
                {
                    TAB_YEAR tempData = new TAB_YEAR();

                    tempData.GroupId = 1;
                    // Year, month, day and week number stay 0 for weekly records, so only Week
                    // selects the day.
                    tempData.ScheduleType = 0;
                    tempData.Priority = (int)Priority.SCHEDULE_WEEKLY;
                    tempData.Year = 0;
                    tempData.Month = 0;
                    tempData.Day = 0;
                    tempData.WeekNum = 0;
                    tempData.Week = i;
                    tempData.PatternId = i;
                    tempData.Comment = string.Empty;

                    yRecords.Add(tempData);
                }
                #endregion

                #region 祝日パターンと祝日パターン使用フラグ
                // The holiday schedule record, pointing at pattern 8, is added unless the 登録保持用
                // row has fldSyukujitu 255. This matches the holiday use flag in
                // MakeListDayPattern.
                if (this.listSyukujitu.Find(x => x.fldName == "登録保持用").fldSyukujitu != 255)
                {
                    TAB_YEAR tempData = new TAB_YEAR();
                
                    tempData.GroupId = 1;
                    // Type 1 with HOLIDAY priority, with no date or weekday fields set.
                    tempData.ScheduleType = 1;
                    tempData.Priority = (int)Priority.HOLIDAY;
                    tempData.Year = 0;
                    tempData.Month = 0;
                    tempData.Day = 0;
                    tempData.WeekNum = 0;
                    tempData.Week = 0;
                    tempData.PatternId = PATTERN_NO_HOLIDAY;
                    tempData.Comment = string.Empty;

                    yRecords.Add(tempData);
                }
                #endregion

                #region 指定日
                // Dated schedules: year rows dated before today are dropped, and the rest become
                // one-day records that keep the row's pattern.
                foreach (tblYear year in listYear)
                {
                    // This is the same today-or-later test as the default case in
                    // MakeListDayPattern. A pattern whose dates are all past is therefore both
                    // unused and left without any dated schedule.
                    if (this.DateTimeCompareToday(year.fldYear, year.fldMonth, year.fldDay) >= 0)
                    {
                        TAB_YEAR tempData = new TAB_YEAR();
                    
                        tempData.GroupId    = 1;
                        // Type 3 with SPECIFIC_DATE_ONE_DAY priority carries the full date, while
                        // WeekNum and Week stay 0.
                        tempData.ScheduleType = 3;
                        tempData.Priority   = (int)Priority.SPECIFIC_DATE_ONE_DAY;
                        tempData.Year       = year.fldYear;
                        tempData.Month      = year.fldMonth;
                        tempData.Day        = year.fldDay;
                        tempData.WeekNum    = 0;
                        tempData.Week       = 0;
                        tempData.PatternId  = year.fldPattern;
                        // The comment uses full-width digits via StrConv with VbStrConv.Wide, so
                        // month 4 and day 5 appear as ４ and ５ inside the 年月日 format.
                        tempData.Comment    = string.Format("{0}年{1}月{2}日",
                                                            Strings.StrConv(year.fldYear.ToString(), VbStrConv.Wide, 0),
                                                            Strings.StrConv(year.fldMonth.ToString(), VbStrConv.Wide, 0),
                                                            Strings.StrConv(year.fldDay.ToString(),  VbStrConv.Wide, 0));
                        
                        yRecords.Add(tempData);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "(): " + ex.Message;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// システム設定リスト作成
        /// </summary>
        /// <param name="setRecords"></param>
        /// <returns></returns>
        private bool MakeListSetting(ref List<TAB_SETTING> setRecords)
        {
            try
            {
                // Each source row is tested against every item name below, so one row can give
                // more than one record and a row matching none gives nothing. Every key goes to
                // section Base.
                foreach (tblSetting set in this.listSetting)
                {
                    #region パスワード
                    // The remote code is copied to PassNumber unless its value is exactly "----",
                    // in which case no record is made.
                    if (set.fldItem == "リモコンコード" && set.fldValue != "----")
                    {
                        TAB_SETTING tSet = new TAB_SETTING();

                        tSet.Section = "Base";
                        tSet.KeyName = "PassNumber";
                        tSet.KeyValue = set.fldValue;

                        setRecords.Add(tSet);
                    }
                    #endregion

                    #region 同報メッセージ送出回数
                    if (set.fldItem == "メッセージ送出回数")
                    {
                        TAB_SETTING tSet = new TAB_SETTING();

                        tSet.Section = "Base";
                        tSet.KeyName = "MessageTime";
                        tSet.KeyValue = set.fldValue;

                        setRecords.Add(tSet);
                    }
                    #endregion

                    #region 同報メッセージ送出間隔
                    // The repeat interval feeds two keys, MessageInterval here and
                    // PriMessageInterval below. In both, a value of "0" is written as "1", and any
                    // other text, "00" included, is copied as is.
                    if (set.fldItem == "メッセージ繰返し間隔時間")
                    {
                        TAB_SETTING tSet = new TAB_SETTING();

                        tSet.Section = "Base";
                        tSet.KeyName = "MessageInterval";
                        if (set.fldValue == "0")
                        {
                            tSet.KeyValue = "1";
                        }
                        else
                        {
                            tSet.KeyValue = set.fldValue;
                        }

                        setRecords.Add(tSet);
                    }
                    #endregion

                    #region 優先メッセージ送出間隔
                    if (set.fldItem == "メッセージ繰返し間隔時間")
                    {
                        TAB_SETTING tSet = new TAB_SETTING();

                        tSet.Section = "Base";
                        tSet.KeyName = "PriMessageInterval";
                        if (set.fldValue == "0")
                        {
                            tSet.KeyValue = "1";
                        }
                        else
                        {
                            tSet.KeyValue = set.fldValue;
                        }

                        setRecords.Add(tSet);
                    }
                    #endregion

                    #region 保留音送出間隔
                    // This item and the next two are copied unchanged, with no range check.
                    if (set.fldItem == "保留音繰返し間隔時間")
                    {
                        TAB_SETTING tSet = new TAB_SETTING();

                        tSet.Section = "Base";
                        tSet.KeyName = "HoldMsgInterval";
                        tSet.KeyValue = set.fldValue;

                        setRecords.Add(tSet);
                    }
                    #endregion

                    #region 保留音送出時間
                    if (set.fldItem == "回線応答最大時間")
                    {
                        TAB_SETTING tSet = new TAB_SETTING();

                        tSet.Section = "Base";
                        tSet.KeyName = "HoldMsgTime";
                        tSet.KeyValue = set.fldValue;

                        setRecords.Add(tSet);
                    }
                    #endregion

                    #region デフォルト応答時間
                    if (set.fldItem == "解除待機時応答")
                    {
                        TAB_SETTING tSet = new TAB_SETTING();

                        tSet.Section = "Base";
                        tSet.KeyName = "DefRespTime";
                        tSet.KeyValue = set.fldValue;

                        setRecords.Add(tSet);
                    }
                    #endregion
                }

                #region 振替休日
                // HolidayInLieu is always written exactly once: "0" when the 登録保持用 holiday row has
                // fldMonday 255, and "1" otherwise.
                if (this.listSyukujitu.Find(x => x.fldName == "登録保持用").fldMonday == 255)
                {
                    TAB_SETTING tSet = new TAB_SETTING();

                    tSet.Section = "Base";
                    tSet.KeyName = "HolidayInLieu";
                    tSet.KeyValue = "0";

                    setRecords.Add(tSet);
                }
                else
                {
                    TAB_SETTING tSet = new TAB_SETTING();

                    tSet.Section = "Base";
                    tSet.KeyName = "HolidayInLieu";
                    tSet.KeyValue = "1";

                    setRecords.Add(tSet);
                }
                #endregion
            }
            catch(Exception ex)
            {
                this.ErrMsg = MethodBase.GetCurrentMethod().Name + "():" + ex.Message;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                return false;
            }
            return true;
        }
        #endregion

        //----- 20210902 通話時間変更（火・日付インポート対応）対応 -----
        #region 年月日データから経過日数取得処理
        /// <summary>
        /// 年月日データから経過日数取得処理
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        private int DateTimeCompareToday(int year, int month, int day)
        {
            // Builds a year/month/day string, parses it with Function.ParseDateTime passing today
            // as the second argument, and compares the result with today.
            DateTime dtToday = DateTime.Today;
            DateTime dtDay = Function.ParseDateTime(string.Format("{0}/{1}/{2}", year, month, day), dtToday);

            return this.DateTimeCompare(dtDay, dtToday);
        }

        /// <summary>
        /// 経過日数を取得する
        /// </summary>
        /// <param name="srcDay">比較元日付</param>
        /// <param name="dstDay">比較先日付</param>
        /// <returns>経過日数</returns>
        private int DateTimeCompare(DateTime srcDay, DateTime dstDay)
        {
            // Returns DateTime.Compare's result, not a day count: negative when srcDay is earlier,
            // 0 when equal, positive when later. Callers only test for >= 0, meaning today or
            // later.
            return DateTime.Compare(srcDay, dstDay);
        }
        #endregion
        //----- 20210902 通話時間変更（火・日付インポート対応）対応 -----

        #region IDisposable Support
        private bool disposedValue = false;
        /// <summary>
        /// Only records that disposal happened. The lists are managed memory, and the connections
        /// are closed inside the methods that open them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                this.disposedValue = true;
            }
        }
        /// <summary>
        /// Explicit interface implementation, so Dispose is reached through IDisposable, as a using
        /// block does.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose(true);
        }
        #endregion

    }
}
