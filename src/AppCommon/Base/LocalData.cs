/*
 * Collects application-wide record limits, channel and log codes, and mutable settings such as the
 * database name, data folder, title text and print margins, and builds folder and file paths from
 * them. Path properties are recomputed on every read from Windows special folders, the private
 * folder-name constants, and the settable DataFolderPath and DatabaseName, so assigning those
 * later changes every path derived from them. PcLogPath prefers the saved LogFolderPath setting
 * and otherwise falls back to the default log folder. Two template properties return strings that
 * still hold a {0} placeholder for the caller to fill with string.Format.
 */
using System;
using System.Windows.Forms;
using System.IO.IsolatedStorage;
using AT_4000N_DC.Properties;

using Common.Base;                  // ログ出力を有効にする

namespace AppCommon.Base
{
    /// <summary>
    /// サービス間で共通的に使用する定数を定義します。
    /// </summary>
    public class LocalData
    {

        #region 定数
        // エンコード方式
        public const string ENCODING_SHIFT_JIS = "Shift_JIS";
        public const string ENCODING_UTF8 = "utf-8";

        /// <summary>
        /// Fixed capacity limits for person, one-touch and group records.
        /// </summary>
        public const int MAX_PERSON_COUNT = 2000;   // 個人(人)データ数
        public const int MAX_ONE_TOUCH_COUNT = 60;  // ワンタッチデータ数
        public const int MAX_GROUP_COUNT = 300;     // グループデータ数
                                                        // グループメンバーデータ数はここでは定義しない(グループごとに持つ場合がある)
        public const int MAX_MAIL_DATA_COUNT = 50;  // メールデータ数


        /// <summary>
        /// Per-kind message capacity limits; most kinds allow exactly one entry.
        /// </summary>
        public const int MAX_PRE_MESSAGE_COUNT = 3;
        public const int MAX_INFO_MESSAGE_COUNT = 60;
        public const int MAX_GUIDE_COUNT = 10;
        public const int MAX_COMMON_MESSAGE_COUNT = 1;
        public const int MAX_TELEGUIDE_MESSAGE_COUNT = 1;
        public const int MAX_ANSWER_MESSAGE_COUNT = 4;
        public const int MAX_ONE_TOUCH_REC_MESSAGE_COUNT = 1;
        public const int MAX_TEST_MESSAGE_COUNT = 1;
        public const int MAX_TEL_GUIDE_MESSAGE_COUNT = 1;


        /// <summary>
        /// Channel type codes run from 0 to 4, with CHANNEL_TYPE_STOP as 0.
        /// </summary>
        public const int CHANNEL_TYPE_STOP = 0;
        public const int CHANNEL_TYPE_PRE = 1;
        public const int CHANNEL_TYPE_GREETING = 2;
        public const int CHANNEL_TYPE_END = 3;
        public const int CHANNEL_TYPE_HOLD = 4;

        /// <summary>
        /// These codes use only bits 8 to 11 and leave the low eight bits zero: INFO is 256,
        /// WARNING 512, CAUTION 768, NETWORK 1024, OPERAT 1280 and DEBUG 2304. Some codes share
        /// bits; for example, CAUTION holds both the INFO and WARNING bits.
        /// </summary>
        public const int LOG_CODE_INFO                  = 0b000100000000;
        public const int LOG_CODE_WARNING               = 0b001000000000;
        public const int LOG_CODE_CAUTION               = 0b001100000000;
        public const int LOG_CODE_NETWORK               = 0b010000000000;
        public const int LOG_CODE_OPERAT                = 0b010100000000;
        public const int LOG_CODE_DEBUG                 = 0b100100000000;




        #endregion

        #region プロパティ
        /// <summary>
        /// データベースファイル名を取得/設定します。
        /// </summary>
        public static string DatabaseName { get; set; } = "at-4000n.db";

        /// <summary>
        /// ファイルの保存フォルダの初期表示
        /// </summary>
        public static string InitialFileSaveFolderPath
        {
            // Built on every access. Example: "<MyDocuments>\FENTEBEX\AT-4000N-DC".
            get
            {
                return string.Format("{0}\\{1}\\{2}",
                    Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                    CORPORATE_NAME,
                    DIR_APP);
            }
        }

        #region 機器情報
        /// <summary>
        /// マシン名を取得/設定する
        /// </summary>
        public static string MachineName { get; set; }

        /// <summary>
        /// プログラム名を取得/設定する
        /// </summary>
        public static string AppName { get; set; }

        /// <summary>
        /// ウィンドウのタイトルバーに表示するタイトルを取得/設定する
        /// </summary>
        public static string AppTitle { get; set; }
        #endregion
        
        /// <summary>
        /// データベース初期配置フォルダパスを取得します。
        /// </summary>
        public static string InitialDatabaseFolderPath
        {
            // Gives "<ApplicationData>\FENTEBEX\AT-4000N-DC".
            get { return string.Format(@"{0}\{1}", AppDataPath, DIR_APP); }
        }

        /// <summary>
        /// インストールフォルダパスを取得します。
        /// </summary>
        public static string InstallFolderPath
        {
            // Gives "<ProgramFiles>\FENTEBEX\AT-4000N-DC".
            get { return string.Format("{0}\\{1}\\{2}", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), CORPORATE_NAME, DIR_APP); }
        }

        /// <summary>
        /// データファイル配置フォルダパスを取得/設定します。
        /// </summary>
        public static string DataFolderPath { get; set; } = string.Empty;


        /// <summary>
        /// ログ出力情報。
        /// </summary>
        public static string LogName { get; set; }

        /// <summary>
        /// ログファイル格納フォルダパスを取得します。
        /// </summary>
        public static string InitialLogFolderPath
        {
            // Gives "<ApplicationData>\FENTEBEX\AT-4000N-DC\Log". It is the fallback used by
            // PcLogPath.
            get { return string.Format(@"{0}\{1}\{2}",AppDataPath, DIR_APP, DIR_LOG); }
        }

        /// <summary>
        /// ログ出力レベル情報を取得/設定します。
        /// </summary>
        public static LogLevel DebugLevel { get; set; }

        /// <summary>
        /// データベースファイル格納フォルダパスを取得します。
        /// </summary>
        public static string DatabaseFilePath
        {
                // Reads DataFolderPath and DatabaseName at call time, so the result follows later
                // assignments. DatabaseTempFilePath below builds the identical string.
                get { return string.Format(@"{0}\{1}", DataFolderPath, DatabaseName); }
        }
        /// <summary>
        /// 音声ファイル格納フォルダパスを取得します。
        /// </summary>
        public static string DatabaseFilePath_VoiceSynthetic
        {
            // Uses the same folder as the main database file, but with the voice database file
            // name taken from ProgramBase.
            get { return string.Format(@"{0}\{1}", DataFolderPath, ProgramBase.AUDIOSYNTHETIC_FILE_SETTING_4000N); }
        }

        /// <summary>
        /// データベースファイル格納フォルダパスを取得します。
        /// </summary>
        public static string DatabaseFilePathTemplate
        {
                // Yields "{0}\Reg\at-4000n.db" with the default DatabaseName.
                // string.Format(template, @"D:\Data") then gives D:\Data\Reg\at-4000n.db.
                get { return @"{0}\" + string.Format(@"{0}\{1}", DIR_SETTING, DatabaseName); }
        }

        /// <summary>
        /// データベース一時ファイル格納フォルダパスを取得します。
        /// </summary>
        public static string DatabaseTempFilePath
        {
            get { return string.Format(@"{0}\{1}", DataFolderPath, DatabaseName); }
        }

        /// <summary>
        /// システム設定ファイル格納フォルダパスを取得します。
        /// </summary>
        public static string RegPath
        {
            // The settings folder DIR_SETTING under the current DataFolderPath; for example,
            // D:\Data gives D:\Data\Reg.
            get { return string.Format(@"{0}\{1}", DataFolderPath, DIR_SETTING); }
        }

        /// <summary>
        /// システム設定ファイル格納フォルダパスを取得します。
        /// </summary>
        public static string RegPathTemplate
        {   
            // Yields "{0}\Reg", to be filled with a root folder the same way as
            // DatabaseFilePathTemplate.
            get { return @"{0}" + string.Format(@"\{0}", DIR_SETTING); }
        }

        /// <summary>
        /// ログファイル格納フォルダパスを取得します。
        /// </summary>
        public static string PcLogPath
        {
            get
            {
                // IsNullOrEmpty treats both an unset and an empty saved setting as absent, so
                // either case falls back to the default log folder.
                if (string.IsNullOrEmpty(Settings.Default.LogFolderPath))
                {
                    return InitialLogFolderPath;
                }

                return Settings.Default.LogFolderPath;
            }
        }

        /// <summary>
        /// キー入力情報（メールアドレス）
        /// </summary>
        public static string MailAddrInputLimit
        {
            // No initializer, so this stays null until some caller assigns it; the same holds for
            // StandardInputLimit.
            get;
            set;
        }

        /// <summary>
        /// キー入力情報（一般）
        /// </summary>
        public static string StandardInputLimit
        {
            get;
            set;
        }

        /// <summary>
        /// The print layout values and PrinterNo all start at 0 until assigned.
        /// </summary>
        public static int SetMarginLeft { get; set; } = 0;

        public static int SetMarginTop { get; set; } = 0;

        public static int SetMarginRight { get; set; } = 0;

        public static int SetMarginBottom { get; set; } = 0;

        public static int SetWidthLine { get; set; } = 0;

        public static int PrinterNo { get; set; } = 0;

        #endregion

        #region プライベート定数
         // 設定ファイルの格納フォルダパス
        private static readonly string AppDataPath = string.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), CORPORATE_NAME);
        
        /// <summary>
        /// Because CORPORATE_NAME is a const, its value is fixed at compile time. The AppDataPath
        /// initializer above can therefore use it even though static readonly fields are
        /// initialized in text order and this line comes later.
        /// </summary>
        private const string CORPORATE_NAME = "FENTEBEX";
        private const string DIR_SETTING = "Reg";
        private const string DIR_WORK = "Work";
        private const string DIR_LOG = "Log";
        private const string DIR_TEMP = "Temp";
        /// <summary>
        /// The same folder name is used under ApplicationData, MyDocuments and ProgramFiles.
        /// </summary>
        private const string DIR_APP = "AT-4000N-DC";
        #endregion


    }
}
