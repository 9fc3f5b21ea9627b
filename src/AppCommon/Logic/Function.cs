/*
 * Static helpers shared by the conversion logic: a folder permission check against Windows ACLs,
 * parsing that falls back to defaults, and a file delete that logs errors instead of throwing.
 * Failures are logged through CLogFile and returned as values rather than raised, so callers can
 * use these helpers inside finally and catch blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Claims;
using System.Security.Principal;
using AppCommon.Base;
using Common.Base;

namespace AppCommon.Logic
{
    internal class Function  
    {
        #region 멤버변수
        /// <summary>
        /// Fallback value that ParseInt returns for any text that is not a valid Int32.
        /// </summary>
        private const int ZERO = 0;
        #endregion

        #region 멤버 메쏘드

        /// <summary>
        /// 해당 폴더 안에 파일을 생성할 수 있는 권한이 있는지 체크
        /// </summary>
        /// <param name="folderPath">체크 대상 파일 경로</param>
        /// <param name="errMessage">에러 메세지</param>
        /// <returns>체크 성공 여부</returns>
        public static bool IsFolderAcessPermissionCheck(string folderPath, ref string errMessage)
        {
            // Returns true unless the check itself fails or it finds a Deny rule that applies to
            // the current user; no Allow rule is required.
            errMessage = string.Empty;
            bool rslt = true;

            try
            {
                string target = folderPath;

                // Walks up to the nearest existing ancestor, so a folder not yet created is judged
                // by its parent; going past the root gives null and fails.
                while (!Directory.Exists(target))
                {
                    target = Path.GetDirectoryName(target);
                    if (target == null)
                    {
                        errMessage = MethodBase.GetCurrentMethod().Name + "():FolderPathError";
                        return false;
                    }
                }

                WindowsPrincipal identity = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                // Reads both inherited and explicit rules, with identities resolved to SIDs so
                // they can be compared as strings.
                AuthorizationRuleCollection theirs = Directory.GetAccessControl(target).GetAccessRules(true, true, typeof(SecurityIdentifier));
                List<string> mine = new List<string>();

                // Claim values of the current Windows identity include the SIDs of the user and
                // its groups, which are what the rules are matched against.
                foreach (Claim claim in identity.Claims)
                {
                    mine.Add(claim.Value);
                }

                foreach (FileSystemAccessRule ace in theirs)
                {
                    SecurityIdentifier sid = (SecurityIdentifier)ace.IdentityReference;

                    if (sid == null)
                    {
                        continue;
                    }

                    if (!mine.Contains(sid.ToString()))
                    {
                        continue;
                    }

                    // Skips rules whose rights share no bit with FullControl.
                    if (0 == (FileSystemRights.FullControl & ace.FileSystemRights))
                    {
                        continue;
                    }

                    // The first matching Deny rule ends the scan with false; matching Allow rules
                    // are passed over.
                    if (AccessControlType.Deny == ace.AccessControlType)
                    {
                        rslt = false;
                        errMessage = MethodBase.GetCurrentMethod().Name + "():NoAccessRigths";
                        break;
                    }
                }
            }
            catch (PlatformNotSupportedException)
            {
                // A platform without ACLs (Mono) has no Deny rule, so the folder passes.
            }
            catch (Exception ex)
            {
                errMessage = MethodBase.GetCurrentMethod().Name + "():" + ex.Message;
                rslt = false;
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }

            return rslt; 
        }

        /// <summary>
        /// 데이터 형변환(String -> Int)
        /// </summary>
        /// <param name="str">처리 대상 문자열</param>
        /// <returns>Int로 반환했을 때의 결과</returns>
        public static int ParseInt(string str)
        {
            int i;

            // Overflow, null or non-numeric text returns 0, so a parsed "0" and a failed parse
            // give the same result.
            if (Int32.TryParse(str, out i))
            {
                return i;
            }
            else
            {
                return ZERO;
            }
        }

        /// <summary>
        /// Int to String
        /// </summary>
        /// <param name="num">Target num</param>
        /// <returns>String data</returns>
        public static string ToString(int num)
        {

            // Returns an empty string only if the conversion throws, after logging a warning.
            string result = string.Empty;

            try
            {
                result = num.ToString();   
            }
            catch (Exception ex)
            {
                CLogFile.Warning(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }

            return result;
        }
        /// <summary>
        /// Parsing the DateTime
        /// </summary>
        /// <param name="str">인수</param>
        /// <param name="defDate">기본일자</param>
        /// <returns>형변환된 날짜</returns>
        public static DateTime ParseDateTime(string str, DateTime defDate)
        {
            DateTime dt;

            // Null or unparsable text returns defDate unchanged.
            if (DateTime.TryParse(str, out dt))
            {
                return dt;
            }
            else
            {
                return defDate;
            }
        }

        /// <summary>
        /// 파일 제거 겸용
        /// </summary>
        /// <param name="file">제거할 파일명</param>
        public static void DeleteFile(string file)
        {
            try
            {
                // Null, empty or missing paths are ignored and any delete error is only logged, so
                // finally blocks can call this without masking their outcome.
                if (!string.IsNullOrEmpty(file) )
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }   
                }

            }
            catch (Exception ex)
            {
                CLogFile.Warning(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }
        }
        #endregion
    }
}
