/*
 * Drives the conversion of an import folder into AT_4000N_DC outputs in three separate passes. The
 * first turns ATP data into a SQLite database, the second converts voice files into audio, and the
 * third handles the AudioSynthetic set, dictionary and sentence files. Each pass finds its inputs
 * under ProgramBase paths, copies a template database where needed, and hands the work to a helper
 * converter. Failures come back through a ref ErrMessage rather than as exceptions. The ATP pass
 * depends on GetAtpFile storing the chosen file in ProgramBase.SourceAtpFile before the header
 * check reads it, and failing passes delete the partial output they created.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.Security;
using System.Linq;

using Microsoft.VisualBasic.FileIO;
using AppCommon.Base;
using AppCommon.SoundLogic;
using Common.Base;
using Common.Database;

namespace AppCommon.Logic
{
    /// <summary>
    /// AT_4000N_DC_Convert 흐름 클래스.
    /// </summary>
    class CConvertLogic : IDisposable
    {
        #region 멤버 변수

        /// <summary>
        /// Only Dispose(bool) reads or writes this flag; no resource is released alongside it.
        /// </summary>
        private bool disposedValue = false;

        #endregion

        #region 멤버 메소드

        #region ConvertAtpFile

        /// <summary>
        /// Atp 변환 호출 함수
        /// </summary>
        /// <param name="errMsg">Atp 변환 에러 메세지(디테일 메세지)</param>
        /// <returns>성공실패여부</returns>
        /// 
        public AT_4000N_DC.Result ConvertAtpFile(ref ErrMessage errMsg)
        {
            // Returns None when the import folder holds no .atp file, and Success once the header
            // check, template copy, read and database write all succeed. Otherwise it returns
            // Fail, and errMsg carries the sub-code of the step that stopped.
            AT_4000N_DC.Result result = AT_4000N_DC.Result.None;
            //성공여부

            try
            {
                string[] files = new string[0];

                // Besides the result, GetAtpFile stores the single match in
                // ProgramBase.SourceAtpFile, which HeaderCheckAndMakeTempMDB reads next, so this
                // call must come first. Zero files gives None and nothing is written; two or more
                // gives Fail with errMsg already set.
                result = GetAtpFile(ProgramBase.FolderPathImport, ref files, ref errMsg);
                if (result == AT_4000N_DC.Result.Success)
                {
                    // Builds the temporary MDB at ProgramBase.TempAtpFile from the source file;
                    // errMsg is filled inside, so only the result is set here.
                    if (!HeaderCheckAndMakeTempMDB(ref errMsg))
                    {
                        result = AT_4000N_DC.Result.Fail;

                        return result;
                    }

                    string detailMsg = string.Empty;
                    // Overwrites ProgramBase.OutputDbPath with a fresh copy of the template
                    // database and sets its SQLite password, so the write below always starts from
                    // the template rather than an earlier output.
                    if (!CopyOriginalDb(ProgramBase.OutputDbPath, ref detailMsg))
                    {
                        result = AT_4000N_DC.Result.Fail;
                        errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ATP_COPY_FAIL_DB, detailMsg);

                        return result;
                    }

                    using (CConvertAtp convertAtp = new CConvertAtp())
                    {

                        #region ReadMDConvertValue

                        // The read step runs before the write step; a failure in either stops
                        // here, with the converter's own message as the detail text.
                        if (!convertAtp.ReadMDConvertValue())
                        {
                            result = AT_4000N_DC.Result.Fail;
                            errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ATP_READ_FAIL, convertAtp.ErrMsg);

                            return result;
                        }

                        #endregion

                        #region ConvertDbWrite

                        if (!convertAtp.ConvertDbWriteAll())
                        {
                            result = AT_4000N_DC.Result.Fail;
                            errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ATP_WRITE_FAIL, convertAtp.ErrMsg);

                            return result;
                        }

                        #endregion
                    }
                    //AtpDB기록 루틴
                }
                //atp폴더에 atp파일한개만 존재하면

            }
            catch (Exception ex)
            {
                result = AT_4000N_DC.Result.Fail;
                errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ATP_CONVERT_EXCEPT, MethodBase.GetCurrentMethod().Name + "() -> " + ex.Message);

                CLogFile.Error(ex.Message);
            }
            finally
            {
                // Runs on every return above, so a failed step never leaves a partial output
                // database. A Fail from GetAtpFile also reaches this delete, which does nothing
                // when the file does not exist.
                if (result == AT_4000N_DC.Result.Fail)
                {
                    Function.DeleteFile(ProgramBase.OutputDbPath);
                }

                // The temporary MDB is removed on every outcome, including None and Success.
                Function.DeleteFile(ProgramBase.TempAtpFile);
            }

            return result;
        }

        /// <summary>
        /// 폴더 경로 내에서 Atp 파일이 한 개 존재하는 지 여부 반환
        /// </summary>
        /// <param name="folder">폴더 경로</param>
        /// <param name="files">출력: atp 파일 리스트</param>
        /// <param name="errMsg">에러 메세지 출력</param>
        /// <returns>성공 유무</returns>
        private AT_4000N_DC.Result GetAtpFile(string folder, ref string[] files, ref ErrMessage errMsg)
        {
            // Maps the match count to a result: 1 gives Success, 0 gives None with errMsg
            // untouched, and 2 or more gives Fail.
            AT_4000N_DC.Result result = AT_4000N_DC.Result.None;

            try
            {
                // Searches only the top folder, not subfolders; a missing folder throws and is
                // reported as ATP_GET_EXCEPT.
                files = Directory.GetFiles(folder, "*.atp");

                if (files.Length == 1)
                {
                    // Shared state: later steps read the source path from ProgramBase rather than
                    // from files.
                    ProgramBase.SourceAtpFile = files[0];
                    result = AT_4000N_DC.Result.Success;
                }
                else if (files.Length == 0)
                {
                    result = AT_4000N_DC.Result.None;
                }
                else if (files.Length > 1)
                {
                    result = AT_4000N_DC.Result.Fail;
                    errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ATP_TWO_FILE, 
                        MethodBase.GetCurrentMethod().Name + "() Failed -> Reason: atpfile two more");
                }
            }
            catch (Exception ex)
            {
                result = AT_4000N_DC.Result.Fail;
                errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ATP_GET_EXCEPT, MethodBase.GetCurrentMethod().Name + "() Failed -> Reason: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// ATP 파일을 가져와서 헤더가 ht2 타입이면 하이퍼터미널의 파일 텍스트를 MDB로 변환하고 헤더를 검사함.
        /// </summary>
        /// <param name="errMsg">에러 메시지(Header is ht2 or Converting Failed) 반환</param>
        /// <returns>실행 성공 여부</returns>
        private bool HeaderCheckAndMakeTempMDB(ref ErrMessage errMsg)
        {
            // MakeMDBFile runs only after ReadHeader succeeds. Each failure gets its own sub-code,
            // ATP_HEADER_CHECK or ATP_COPY_FAIL_TEMP, with the logic object's message as detail.
            bool result = true;
            //성공여부
            string srcPath = ProgramBase.SourceAtpFile;
            //from 폴더
            string tempMdbFullPath = ProgramBase.TempAtpFile;

            //ConnectionString에 Data Source로 연결할 때 MDB로만 접속해야만 함
            //*.atp -> *.mdb	

            try
            {
                using( AT_4000N_DC.CAtpFileLogic atpFileLogic = new AT_4000N_DC.CAtpFileLogic() )
                {
                    result = atpFileLogic.ReadHeader( srcPath );
                    if (result)
                    {
                        result = atpFileLogic.MakeMDBFile( srcPath, tempMdbFullPath);
                        if (!result)
                        {
                            errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ATP_COPY_FAIL_TEMP, atpFileLogic.ErrMessage);
                        }
                    }
                    else
                    {
                        errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ATP_HEADER_CHECK, atpFileLogic.ErrMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ATP_COPY_EXCEPT_TEMP, MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message);

                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }

            return result;
        }

        #endregion

        #region ConvertAudioFile

        /// <summary>
        /// ATP -> AT_4000N_DC Audio변환 함수
        /// </summary>
        /// <param name="errMsg">에러 메세지</param>
        /// <returns>성공유무</returns>
        public bool ConvertAudioFile(ref ErrMessage errMsg)
        {
            // Returns true both when conversion succeeds and when no matching voice file exists;
            // false means errMsg has been set.
            bool result = true;
            //처리결과
            string[] voiceFiles = new string[0];

            try
            {
                result = GetAudioFiles(ProgramBase.FolderPathImport, ref voiceFiles, ref errMsg);
                if (!result)
                {
                    return result;
                }

                // An empty list is not an error: nothing is converted and the export folder is not
                // created.
                if (voiceFiles.Length == 0)
                {
                    return result;
                }

                if (!Directory.Exists(ProgramBase.ExportFolderAudioFile))
                {
                    Directory.CreateDirectory(ProgramBase.ExportFolderAudioFile);
                }

                using (CConvertAudio convertAudio = new CConvertAudio())
                {
                    // The channel read runs once before any file is converted; if it fails, no
                    // file is converted.
                    result = convertAudio.ReadChannel();
                    if (!result)
                    {
                        // errMsg is replaced by the converter's own message rather than set here.
                        errMsg = convertAudio.ErrMsg;
                        return result;
                    }

                    // Stops at the first file that fails, leaving earlier converted files in the
                    // export folder and reporting only that file's error.
                    for (int i = 0; i < voiceFiles.Length; i++)
                    {
                        result = convertAudio.ConvertingAudioFile(voiceFiles[i]);
                        if (!result)
                        {
                            errMsg = convertAudio.ErrMsg;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_CONVERT_EXCEPT, MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 변환시킬 AudioFile 파일리스트 구하기
        /// </summary>
        /// <param name="folder">AudioFile 포함 폴더</param>
        /// <param name="voiceFiles">출력: voice 파일 리스트</param>
        /// <param name="errMsg">에러 메세지 출력 변수</param>
        /// <returns>프로그램 성공여부</returns>
        private bool GetAudioFiles(string folder, ref string[] voiceFiles, ref ErrMessage errMsg)
        {
            // voiceFiles keeps the caller's value when neither pattern matches, so
            // ConvertAudioFile sees its empty array.
            bool result = true;
            //처리결과.
            string[] fileBins = new string[0] { };
            //*.bin리스트
            string[] fileWavs = new string[0] { };
            //*.wav리스트

            try
            {
                // Both patterns are tested against the full path and are case-sensitive. The
                // leading class requires a character other than a lowercase letter or digit just
                // before the name, such as the path separator. Example: C:\in\ch012.bin matches,
                // while C:\in\xch012.bin does not.
                const string BIN_PATTERN = @"[^0-9a-z]{1}(ch0)[01]{1}[0-9]{1}.(bin)$"; //bin파일 체크
                // WAV names need the Msg_ prefix with a capital M and a two-digit number from 00
                // to 19, e.g. Msg_07.wav.
                const string WAV_PATTERN = @"[^0-9a-z](Msg_)[01]{1}[0-9]{1}.(wav)$"; //wav파일 체크

                var binRegex = new Regex( BIN_PATTERN );
                var wavRegex = new Regex( WAV_PATTERN );

                fileBins = Directory.GetFiles( folder ).Where( file => binRegex.IsMatch( file ) ).ToArray();
                fileWavs = Directory.GetFiles( folder ).Where( file => wavRegex.IsMatch( file ) ).ToArray();

                // A folder holding both formats is refused outright rather than converting either
                // set.
                if (fileBins.Length != 0 && fileWavs.Length != 0)
                {
                    errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_TWO_EXTENSION, MethodBase.GetCurrentMethod().Name + "() -> Reason: AudioFile two type of exteision files exist");
                    result = false;
                }
                else if (fileBins.Length != 0)
                {
                    // Keeps channels 1 to 12. For ch012.bin, Substring(3, 2) is 12, below 13, and
                    // Substring(2, 3) is 012, which parses to 12, above 0. ch000.bin gives 0 and
                    // ch013.bin gives 13, so both are dropped, as is any name ParseInt turns into
                    // 0.
                    voiceFiles = fileBins.Where(x =>
                        Function.ParseInt(Path.GetFileName(x).Substring(3, 2)) < 13
                     && Function.ParseInt(Path.GetFileName(x).Substring(2, 3)) > 0).ToArray();
                }
                else if (fileWavs.Length != 0)
                {
                    // Applies the same 1 to 12 range to the two digits after Msg_: Msg_07.wav
                    // gives 7 and is kept, while Msg_00.wav and Msg_15.wav are dropped.
                    voiceFiles = fileWavs.Where(x =>
                         Function.ParseInt(Path.GetFileName(x).Substring(4, 2)) < 13
                      && Function.ParseInt(Path.GetFileName(x).Substring(4, 2)) > 0).ToArray();
                }
            }
            catch (Exception ex)
            {
                result = false;
                errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.AUDIO_GET_EXCEPT, MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message);
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message);
            }

            return result;
        }

        #endregion

        #region ConvertAudioSyntheticFile

        /// <summary>
        /// AudioSynthetic 파일 변환 함수(DB,Dic,Sentence)
        /// </summary>
        /// <param name="errMsg">에러 메세지</param>
        /// <returns>진행 성공 여부</returns>
        public AT_4000N_DC.Result ConvertAudioSyntheticFile(ref ErrMessage errMsg)
        {
            // Returns None when no AudioSynthetic input exists. Returns Fail when a dictionary or
            // sentence file exists without the set file, or when any step fails. Returns Success
            // only after the database, dictionary and sentence steps all succeed.
            AT_4000N_DC.Result result = AT_4000N_DC.Result.None;
            //처리결과변수

            try
            {
                // Decides the path from which source files exist; AsFilesExistCheck gives Success,
                // Fail or None.
                result = AsFilesExistCheck();

                switch (result)
                {
                    case AT_4000N_DC.Result.Success:
                        {
                            string detailMsg = string.Empty;
                            // The AudioSynthetic database starts as a password-set copy of the
                            // same template used for the ATP output.
                            if (CopyOriginalDb(ProgramBase.OutputAsDbFile, ref detailMsg))
                            {
                                //recSet으로 변환시키는 db 생성
                                using (CConvertAsDb convertAsDb = new CConvertAsDb())
                                {
                                    if (!convertAsDb.ConvertingDb())
                                    {
                                        result = AT_4000N_DC.Result.Fail;
                                        errMsg = convertAsDb.ErrMsg;
                                    }
                                }
                                // Leaves the switch whether or not ConvertingDb succeeded; result
                                // stays Success only if it did.
                                break;
                            }
                            else
                            {
                                result = AT_4000N_DC.Result.Fail;
                                errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ASYN_COPY_FAIL_DB, detailMsg);
                            }
                        }
                        
                        break;
                   
                    case AT_4000N_DC.Result.None:
                        break;
                    
                    // A Fail from the existence check lands here and result stays Fail, so the
                    // finally block deletes any existing OutputAsDbFile.
                    case AT_4000N_DC.Result.Fail:
                    default:
                        {
                            errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ASYN_NOT_EXIST_DB, "Reason: Not Exist AudioSynthetic DB");
                            break;
                        }
                }
            }
            catch(Exception ex)
            {
                result = AT_4000N_DC.Result.Fail;
                errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ASYN_CONVERT_DB_EXCEPT, MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message);
            }
            finally
            {//이 블록은 항시 실행및 리턴문 전에 실행

                if (result == AT_4000N_DC.Result.Fail)
                {
                    Function.DeleteFile(ProgramBase.OutputAsDbFile);
                }
            }

            // Dictionary and sentence files are copied only after the database step succeeds.
            // These calls run outside the try and rely on each method's own exception handling.
            if (result != AT_4000N_DC.Result.Success)
            {
                return result;
            }

            // A failure in either copy returns Fail after the finally above has already run, so
            // the converted database stays in place.
            if (!ConvertDicFile(ref errMsg))
            {
                return AT_4000N_DC.Result.Fail;
            }

            if (!ConvertSentenceFile(ref errMsg))
            {
                return AT_4000N_DC.Result.Fail;
            }

            return result;
        }

        /// <summary>
        /// AudioSynthetic파일 존재여부 검사
        /// </summary>
        /// <returns>성공/실패/패스</returns>
        private AT_4000N_DC.Result AsFilesExistCheck()
        {
            // Checks in order: the set file alone decides Success; without it, a dictionary or
            // sentence file gives Fail; if neither exists, the result is None.
            AT_4000N_DC.Result result = AT_4000N_DC.Result.None;
            //처리결과

            if (File.Exists(ProgramBase.SourceAsSetFile))
            {
                result = AT_4000N_DC.Result.Success;
            }
            else if (File.Exists(ProgramBase.SourceDicFile)
                    || File.Exists(ProgramBase.SourceSentenceFile))
            //AS_SET파일 없는데 AS_DIC or AS_SENT 중 하나가 존재할 상황은 존재하지 않음.
            {
                result = AT_4000N_DC.Result.Fail;
            }
            else
            {
                result = AT_4000N_DC.Result.None;
            }

            return result;
        }

        /// <summary>
        /// AudioSynthetic Database사전 파일을 변환시키는 함수
        /// </summary>
        /// <param name="errMsg">에러 메세지</param>
        /// <returns>성공유무</returns>
        public bool ConvertDicFile(ref ErrMessage errMsg)
        {
            // A missing dictionary file is not an error and leaves result true; the copy
            // overwrites any existing output.
            bool result = true;
            //처리 결과 변수

            try
            {
                if (File.Exists(ProgramBase.SourceDicFile))
                {
                    FileSystem.CopyFile(ProgramBase.SourceDicFile, ProgramBase.OutputDicFile, true);
                }
            }
            catch (Exception ex)
            {
                result = false;
                errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ASYN_COPY_FAIL_DIC, MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message);
                // Removes any partly copied output so that a failed copy leaves no dictionary file
                // behind.
                Function.DeleteFile(ProgramBase.OutputDicFile); 
            }

            return result;
        }
        #endregion

        #region ConvertSentenceFile

        /// <summary>
        /// AudioSynthetic Sentence파일 변환
        /// </summary>
        /// <param name="errMsg">에러 메세지 출력용 변수</param>
        /// <returns>성공유무</returns>
        private bool ConvertSentenceFile(ref ErrMessage errMsg)
        {
            // As in ConvertDicFile, a missing source returns true without writing anything.
            bool result = true;
            try
            {
                if (File.Exists(ProgramBase.SourceSentenceFile))
                {
                    FileSystem.CopyFile(ProgramBase.SourceSentenceFile, ProgramBase.OutputSentenceFile, true);

                    using (CSentenceFileLogic sentence = new CSentenceFileLogic())
                    {
                        // Rewrites the header of the copy at OutputSentenceFile, never the source
                        // file.
                        result = sentence.HeaderReplaceSentenceFile(ProgramBase.OutputSentenceFile);
                        if (!result)
                        {
                            errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ASYN_REPLACE_FAIL_TEMPLATE, MethodBase.GetCurrentMethod().Name + "() -> Reason: Template Replace Failed");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                errMsg.Set(CMessageDlg.MsgName.ConvertFailed, CMessageDlg.MsgSubCode.ASYN_EXCEPT_FAIL_SENTENCE, MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message);
                Function.DeleteFile(ProgramBase.OutputSentenceFile);
            }
            finally
            {
                // Covers a header-replace failure, which throws nothing. After an exception the
                // file is deleted twice, which DeleteFile tolerates because it checks for the file
                // first.
                if (!result)
                {
                    Function.DeleteFile(ProgramBase.OutputSentenceFile);
                }
            }

            return result;
        }
        #endregion

        #region 공통함수
        /// <summary>
        /// 원본 파일을 변환시킬 파일로 카피함 + Sqlite 패스워드 셋팅
        /// </summary>
        /// <param name="dstDbPath">카피목적지 경로</param>
        /// <param name="detailMsg">에러 발생시 오류 내용</param>
        /// <returns>성공여부</returns>
        private bool CopyOriginalDb(string dstDbPath, ref string detailMsg)
        {
            // Shared by the ATP and AudioSynthetic passes. detailMsg is written only on failure,
            // and each caller wraps it in its own sub-code.
            bool result = true;

            try
            {
                // The third argument true overwrites an existing destination instead of throwing.
                FileSystem.CopyFile(ProgramBase.SourceOriginDbFile, dstDbPath, true);

                using (CSqLite sql = new CSqLite())
                {
                    result = sql.SqlitePassSet(dstDbPath);

                    if (!result)
                    {
                        detailMsg = MethodBase.GetCurrentMethod().Name + "() -> Reason: PasswordSetFailed";
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                detailMsg = MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message);
            }
            
            return result;
        }

        /// <summary>
        /// Dispose()
        /// </summary>
        /// <param name="disposing">플래그, 메모리 해제 여부</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only flips the flag; the class holds no resources, so disposing does nothing beyond
            // that.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion

        #region IDisposable 멤버

        /// <summary>
        /// Explicit implementation: Dispose can be called only through an IDisposable reference, as
        /// the using statements in callers do.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
        }
        #endregion
        #endregion
    }
}
