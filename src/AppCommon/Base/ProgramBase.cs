/*
 * Holds fixed names for the application, file extensions, temporary files and databases, plus the
 * import and export folders that most derived file paths are built from. Both folders start as the
 * user's Documents folder and can be reassigned. The expression-bodied path properties recompute
 * on every read, so they follow the current folder values. The class also reads the Windows
 * product name from the registry to detect Windows 8.1. The mutex name carries the Global\ prefix,
 * which places it in the Windows namespace shared by all sessions.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AppCommon.Base
{
    /// <summary>
    /// プログラムに関わる 主に不変的な要素 を司る；Const
    /// </summary>
    public static class ProgramBase
    {
        #region Property：Const

        /// <summary>
        /// 多重起動判定用のMutex名
        /// </summary>
        public const string APP_MUTEX_MACHINE_NAME = @"Global\" + APP_NAME;

        /// <summary>
        /// プログラム名
        /// </summary>
        public const string APP_NAME = "AT-4000N-DC";

        /// <summary>
        /// タイトル
        /// </summary>
        public const string APP_TITLE = "AT スケジュールデータ変換ソフト（AT-D39S⇒AT-4000N）";

        /// <summary>
        /// 拡張子
        /// </summary>
        public const string EXTENSION_ATP_FILE = ".atp";
        public const string EXTENSION_DAT_FILE = ".dat";
        public const string EXTENSION_BIN_FILE = ".bin";
        public const string EXTENSION_WAV_FILE = ".wav";


        // 一時ファイル
        public const string TEMP_ATP_NAME = "temp.atp";
        /// <summary>
        /// TempAtpFile puts the first name in the export folder; the other two go in its MSG
        /// subfolder.
        /// </summary>
        public const string TEMP_BIN_NAME = "temp.bin";
        public const string TEMP_WAV_NAME = "temp.wav";

        /// <summary>
        /// AS用のDB名
        /// </summary>
        public const string AUDIOSYNTHETIC_FILE_SETTING_4000N = "at-4000n_voice.db";
        /// <summary>
        /// The same dictionary and sentence file names are used on both the import and export
        /// sides; only the settings database name differs between the two sides.
        /// </summary>
        public const string AUDIOSYNTHETIC_FILE_SETTING_39S = "at-d39s.db";
        public const string AUDIOSYNTHETIC_FILE_DICTIONARY = "VoiceCreateDic.csv";
        public const string AUDIOSYNTHETIC_FILE_SENTENCE = "VoiceSentence.xml";

        /// <summary>
        /// DBファイル名
        /// </summary>
        public const string DB_NAME = "at-4000n.db";

        public const string LOG_NAME = "log";

        public const int STRINGBUILDER_INITIAL_BUFFER_SIZE = 256;
        #endregion

        #region Property：値を返す呼出専用の外部へのインターフェースController

        /// <summary>
        /// テキストファイルの保存フォルダの初期表示
        /// </summary>
        public static string TextImportFolderInitialValue
        {
            // No initializer, so this is null until assigned, unlike the two folder properties
            // below.
            set;get;
        }

        /// <summary>
        /// テキストファイルの保存フォルダの初期表示
        /// </summary>
        public static string TextExportFolderInitialValue
        {
            set; get;
        }

        /// <summary>
        /// AS用のウィンドウに設定しているパスを取得 - ウィンドウに書き込まれるもの -
        /// </summary>
        public static string FolderPathImport
        {
            // The Documents path is read once, when the type is initialized, not on each access.
            set; get;
        } = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// AS用のウィンドウに設定しているパスを取得 - ウィンドウに書き込まれるもの -
        /// </summary>
        public static string FolderPathExport
        {
            set; get;
        } = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// With FolderPathExport set to C:\Out, this gives C:\Out\MSG, and TempBin becomes
        /// C:\Out\MSG\temp.bin.
        /// </summary>
        public static string ExportFolderAudioFile => FolderPathExport + "\\MSG";

        /// <summary>
        /// AS用のウィンドウに設定しているパス＋ファイル名を取得
        /// </summary>
        public static string SourceAtpFile
        {
            // A stored value, not derived from FolderPathImport, and null until set.
            set; get;
        }

        /// <summary>
        /// AS（AT-D39S全機能）用のDBファイル名
        /// </summary> 
        public static string SourceAsSetFile => FolderPathImport + "\\"+AUDIOSYNTHETIC_FILE_SETTING_39S;

        /// <summary>
        /// AS（AT-D39S全機能）用の辞書ファイル名
        /// </summary> 
        public static string SourceDicFile => FolderPathImport + "\\"+ AUDIOSYNTHETIC_FILE_DICTIONARY;
        
        /// <summary>
        /// AS（AT-D39S全機能）用の文章
        /// </summary> 
        public static string SourceSentenceFile => FolderPathImport + "\\" + AUDIOSYNTHETIC_FILE_SENTENCE;

        /// <summary>
        /// AT-4000N-Data用の保存DBファイル
        /// </summary>
        public static string OutputDbPath => FolderPathExport + "\\"+ DB_NAME;

        /// <summary>
        /// AS（AT-4000N用）のDBファイル
        /// </summary>
        public static string OutputAsDbFile => FolderPathExport + "\\" + AUDIOSYNTHETIC_FILE_SETTING_4000N;

        /// <summary>
        /// AS用の辞書ファイル名
        /// </summary> 
        public static string OutputDicFile => FolderPathExport + "\\"+ AUDIOSYNTHETIC_FILE_DICTIONARY;

        /// <summary>
        /// AS用の文章
        /// </summary> 
        public static string OutputSentenceFile => FolderPathExport + "\\" + AUDIOSYNTHETIC_FILE_SENTENCE;

        /// <summary>
        /// AT-4000N-Dataのアプリケーション起動時にあるDBファイル
        /// </summary>
        public static string SourceOriginDbFile => Application.StartupPath+"\\"+DB_NAME;

        /// <summary>
        /// 一時ATPファイル
        /// </summary>
        public static string TempAtpFile => FolderPathExport + "\\" + TEMP_ATP_NAME;

        /// <summary>
        /// 一時BINファイル
        /// </summary>
        public static string TempBin => ExportFolderAudioFile + "\\" + TEMP_BIN_NAME;

        /// <summary>
        /// 一時WAVファイル
        /// </summary>
        public static string TempWav => ExportFolderAudioFile + "\\" + TEMP_WAV_NAME;

        /// <summary>
        /// OSの名称を取得する
        /// </summary>
        public static string GetOsProductName => Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", "").ToString();

        /// <summary>
        /// Windows8.1か判断
        /// </summary>
        public static bool IsWin8_1
        {
            get
            {
                // A plain substring test anywhere in the product name. A name containing 8.1
                // returns true, while Windows 10 Pro returns false. The registry is read again on
                // every access.
                if (GetOsProductName.IndexOf("8.1") != -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #region Structure：初期起動条件

        /// <summary>
        /// A public static field shared by all code in the process; nothing in this class assigns
        /// it.
        /// </summary>
        public static StInitSelect _stInitSelect;
        #endregion
    }
}
