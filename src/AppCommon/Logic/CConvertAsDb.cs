/*
 * Copies six speech settings from a source SQLite settings database into an output database,
 * clamping each one into a fixed range on the way. ConvertingDb drives everything through this one
 * connection object in a fixed order: open the source without a password, read the rows, close it,
 * clamp the values with ValueCheckAndChange, then open the output database, write the rows and
 * close it. Because both databases share one connection, each Close must run before the next Open.
 * Failures are reported through the boolean result, with details stored in ErrMsg.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Common.Base;
using Common.Database;
using Common.Database.Entities;
using static AppCommon.Logic.CMessageDlg;

namespace AppCommon.Logic
{
    internal class CConvertAsDb : CSqLite
    {
        /// <summary>
        /// After ConvertingDb returns false, this holds the message name, a sub-code showing
        /// whether reading, writing or the conversion as a whole failed, and a text naming the
        /// method, the reason and the target database.
        /// </summary>
        public ErrMessage ErrMsg;

        /// <summary>
        /// Clamping bounds for ValueCheckAndChange. Both ends are inclusive: a value equal to a
        /// bound is kept. Each of the three pauses uses the same range, 10 to 10000.
        /// </summary>
        private const int SPEED_MAX_VALUE   = 400;
        private const int SPEED_MIN_VALUE   = 50;
        private const int VOLUME_MAX_VALUE  = 250;
        private const int VOLUME_MIN_VALUE  = 50;
        private const int PITCH_MAX_VALUE   = 200;
        private const int PITCH_MIN_VALUE   = 50;
        private const int PAUSE_SHORT_MAX_VALUE = 10000;
        private const int PAUSE_SHORT_MIN_VALUE = 10;
        private const int PAUSE_MID_MAX_VALUE   = 10000;
        private const int PAUSE_MID_MIN_VALUE   = 10;
        private const int PAUSE_LONG_MAX_VALUE  = 10000;
        private const int PAUSE_LONG_MIN_VALUE  = 10;



        public CConvertAsDb()
        {
            ErrMsg = new ErrMessage();
        }

        /// <summary>
        /// Builds a bare "Data Source=" connection string for the given file, so no password is
        /// supplied. The source settings file is opened this way.
        /// </summary>
        public bool NoPassOpen(string dbFile)
        {
            return Open("Data Source=" + dbFile, true);
        }

        /// <summary>
        /// Opens the output database at the fixed output path with the password that CopyOriginalDb
        /// gave it.
        /// </summary>
        public bool OpenAsDb()
        {
            return OpenSrc(AppCommon.Base.ProgramBase.OutputAsDbFile, true);
        }

        /// <summary>
        /// Returns true only when both the read and the write succeed. A failed Close is only
        /// logged as a warning and does not change the result.
        /// </summary>
        public bool ConvertingDb()
        {
            bool bRet = true;

            try
            {
                // Section and KeyName choose which rows are read and written. Each KeyValue starts
                // empty and holds whatever ReadSystemSetting leaves in it.
                List<TAB_SETTING> setTbl =
                new List<TAB_SETTING>() {
                    new TAB_SETTING() { Section = "Obnovik", KeyName = "Speed"       , KeyValue = String.Empty},
                    new TAB_SETTING() { Section = "Obnovik", KeyName = "Volume"      , KeyValue = String.Empty },
                    new TAB_SETTING() { Section = "Obnovik", KeyName = "Pitch"       , KeyValue = String.Empty },
                    new TAB_SETTING() { Section = "Obnovik", KeyName = "PouseLong"   , KeyValue = String.Empty },
                    new TAB_SETTING() { Section = "Obnovik", KeyName = "PouseMiddle" , KeyValue = String.Empty },
                    new TAB_SETTING() { Section = "Obnovik", KeyName = "PouseShort"  , KeyValue = String.Empty }
                };

                try
                {
                    bRet = NoPassOpen(AppCommon.Base.ProgramBase.SourceAsSetFile);
                    if (bRet == true)
                    {
                        // The table helper is given this instance, so it reads through the
                        // connection that NoPassOpen just opened. The using block disposes it
                        // before the finally block closes the connection.
                        using (CDbTable_Setting sqLite_setting = new CDbTable_Setting(this))
                        {
                            bRet = sqLite_setting.ReadSystemSetting(ref setTbl, false);
                            if(bRet == false)
                            {
                                ErrMsg.Set(MsgName.ConvertFailed, MsgSubCode.ASYN_READ_FAIL_DB, MethodBase.GetCurrentMethod().Name + "() -> Reason: DBReadFailed -> Target: SourceDB");
                            }
                        }
                    }
                    else
                    {
                        ErrMsg.Set(MsgName.ConvertFailed, MsgSubCode.ASYN_READ_FAIL_DB, MethodBase.GetCurrentMethod().Name + "() -> Reason: DBOpenFailed -> Target: SourceDB");
                    }

                }
                catch (Exception ex)
                {
                    bRet = false;
                    ErrMsg.Set(MsgName.ConvertFailed, MsgSubCode.ASYN_READ_FAIL_DB, MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message + " -> Target: SourceDB");
                    Common.Base.CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                }
                finally
                {
                    // Runs even when the open failed or an exception was thrown, which releases
                    // the source connection before the same object opens the output database.
                    if (Close(true) == false)
                    {
                        Common.Base.CLogFile.Warning(MethodBase.GetCurrentMethod().Name + "(): Reason: DBCloseFailed -> Target: SourceDB");
                    }
                }

                // If reading failed, nothing is clamped or written, and the output database is
                // never opened.
                if(bRet == false)
                {
                    return bRet;
                }
                // Runs after the source has been closed and before the output is opened. It
                // changes the KeyValue strings in place, so the clamped values are the ones
                // written.
                ValueCheckAndChange(ref setTbl);
                try
                {
                    bRet = OpenAsDb();
                    if (bRet == true)
                    {
                        using (CDbTable_Setting sqLite_setting = new CDbTable_Setting(this))
                        {
                            // Writes the same six rows, with the same section and key names, into
                            // the output database.
                            bRet = sqLite_setting.WriteSystemSetting(setTbl);
                            if(bRet == false)
                            {
                                ErrMsg.Set(MsgName.ConvertFailed, MsgSubCode.ASYN_WRITE_FAIL_DB, MethodBase.GetCurrentMethod().Name + "() -> Reason: DBWriteFailed ->  Target: OutputDB");
                            }
                        }
                    }
                    else
                    {
                        ErrMsg.Set(MsgName.ConvertFailed, MsgSubCode.ASYN_WRITE_FAIL_DB, MethodBase.GetCurrentMethod().Name + "() -> Reason: DBOpenFailed ->  Target: OutputDB");
                    }

                }
                catch (Exception ex)
                {
                    bRet = false;
                    ErrMsg.Set(MsgName.ConvertFailed, MsgSubCode.ASYN_WRITE_FAIL_DB, MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message + " ->  Target: OutputDB");
                    Common.Base.CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
                }
                finally
                {
                    // Closes the output database so the connection is not left open after the
                    // method returns.
                    if (Close(true) == false)
                    {
                        Common.Base.CLogFile.Warning(MethodBase.GetCurrentMethod().Name + "(): Reason -> DBCloseFailed Target -> OutputDB");
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions thrown outside the two inner try blocks. The whole conversion
                // is marked failed with the general convert-exception sub-code.
                bRet = false;
                ErrMsg.Set(MsgName.ConvertFailed, MsgSubCode.ASYN_CONVERT_DB_EXCEPT, MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message + " ->  Target: OutputDB");
                Common.Base.CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }

            return bRet;
        }


        /// <summary>
        /// Each key is clamped separately: a value above its maximum is replaced by the maximum, a
        /// value below its minimum by the minimum, and any other value is left unchanged. Any
        /// exception ends the clamping at that point and is only logged as a warning, so the keys
        /// already handled stay clamped, later keys keep their values, and the caller still goes on
        /// to write.
        /// </summary>
        private void ValueCheckAndChange(ref List<TAB_SETTING> setTbl )
        {
            string strTemp = String.Empty;

            try
            {

                // List.Find returns null when no entry has this KeyName. Reading KeyValue then
                // throws, and the catch below handles it.
                strTemp = setTbl.Find(x => x.KeyName == "Speed").KeyValue;
                // For example, a Speed of "500" becomes "400", "30" becomes "50", and "120" is
                // left as "120".
                if (Function.ParseInt(strTemp) > SPEED_MAX_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "Speed").KeyValue = Function.ToString(SPEED_MAX_VALUE);
                }
                else if (Function.ParseInt(strTemp) < SPEED_MIN_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "Speed").KeyValue = Function.ToString(SPEED_MIN_VALUE);
                }

                strTemp = setTbl.Find(x => x.KeyName == "Volume").KeyValue;
                if (Function.ParseInt(strTemp) > VOLUME_MAX_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "Volume").KeyValue = Function.ToString(VOLUME_MAX_VALUE);
                }
                else if (Function.ParseInt(strTemp) < VOLUME_MIN_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "Volume").KeyValue = Function.ToString(VOLUME_MIN_VALUE);
                }

                // The same check with the Pitch bounds: "250" becomes "200" and "40" becomes "50".
                strTemp = setTbl.Find(x => x.KeyName == "Pitch").KeyValue;
                if (Function.ParseInt(strTemp) > PITCH_MAX_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "Pitch").KeyValue = Function.ToString(PITCH_MAX_VALUE);
                }
                else if (Function.ParseInt(strTemp) < PITCH_MIN_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "Pitch").KeyValue = Function.ToString(PITCH_MIN_VALUE);
                }

                // The pause keys are spelled "Pouse…" here, exactly as in the list built by
                // ConvertingDb. A different spelling would make Find return null. For example, a
                // PouseShort of "5" becomes "10" and "20000" becomes "10000".
                strTemp = setTbl.Find(x => x.KeyName == "PouseShort").KeyValue;
                if (Function.ParseInt(strTemp) > PAUSE_SHORT_MAX_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "PouseShort").KeyValue = Function.ToString(PAUSE_SHORT_MAX_VALUE);
                }
                else if (Function.ParseInt(strTemp) < PAUSE_SHORT_MIN_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "PouseShort").KeyValue = Function.ToString(PAUSE_SHORT_MIN_VALUE);
                }

                strTemp = setTbl.Find(x => x.KeyName == "PouseMiddle").KeyValue;
                if (Function.ParseInt(strTemp) > PAUSE_MID_MAX_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "PouseMiddle").KeyValue = Function.ToString(PAUSE_MID_MAX_VALUE);
                }
                else if (Function.ParseInt(strTemp) < PAUSE_MID_MIN_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "PouseMiddle").KeyValue = Function.ToString(PAUSE_MID_MIN_VALUE);
                }

                strTemp = setTbl.Find(x => x.KeyName == "PouseLong").KeyValue;
                if (Function.ParseInt(strTemp) > PAUSE_LONG_MAX_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "PouseLong").KeyValue = Function.ToString(PAUSE_LONG_MAX_VALUE);
                }
                else if (Function.ParseInt(strTemp) < PAUSE_LONG_MIN_VALUE)
                {
                    setTbl.Find(x => x.KeyName == "PouseLong").KeyValue = Function.ToString(PAUSE_LONG_MIN_VALUE);
                }
            }
            catch (Exception ex)
            {
                // The error is only logged as a warning, so a clamping failure does not by itself
                // make ConvertingDb fail.
                CLogFile.Warning(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }
        }

    }
}
