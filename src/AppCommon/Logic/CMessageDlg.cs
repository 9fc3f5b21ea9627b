/*
 * Shows a message box and writes a log entry for each named application message, with one static
 * table holding every message's text, icon, buttons, code, log suffix and log level. A public
 * ShowMessageDialog overload fills in the application title and turns any extra text into an
 * argument array, then the private core looks the name up in the table. The core fills
 * placeholders, picks a log type from the icon and writes the log. It then shows a box only for
 * sub-codes above FAIL. If the log write fails, it may show a second, follow-up message about the
 * log failure.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Common.Base;
using AppCommon.Base;

namespace AppCommon.Logic
{
    /// <summary>
    /// Only static members: the message table, the open-dialog counter and the ShowMessageDialog
    /// overloads.
    /// </summary>
    public class CMessageDlg
    {

        public const int CODE_STATUS_OK = 0x0;

        /// <summary>
        /// Used as a 16-bit mask on the sub-code before it is compared with FAIL to decide whether
        /// a dialog is shown.
        /// </summary>
        public const int CODE_STATUS_NG = 0xFFFF;


        /// <summary>
        /// Key for the message table. The dialog looks up the first table entry whose Name matches,
        /// so a name with no entry falls back to default field values.
        /// </summary>
        public enum MsgName
        {
            /// <summary>アプリケーション起動</summary>
            AppStart,

            /// <summary>アプリケーション終了</summary>
            AppEnd,

            /// <summary>既に起動している場合</summary>
            ArreadtStart,

            /// <summary>二重起動している場合</summary>
            AnothreUserStart,

            /// <summary>未知のエラー</summary>
            UnknownError,

            /// <summary>変換開始</summary>
            ConvertStart,

            /// <summary>変換終了</summary>
            ConvertComplete,

            /// <summary>変換失敗</summary>
            ConvertFailed,

            /// <summary>変換元フォルダ未設定</summary>
            ImportFolderNotSet,
            /// <summary>変換先フォルダ未設定</summary>
            ExportFolderNotSet,

            /// <summary>変換元フォルダ未存在</summary>
            ImportFolderNotExist,
            /// <summary>変換先フォルダ未存在</summary>
            ExportFolderNotExist,

            /// <summary>変換元フォルダアクセス権限無し</summary>
            ImportFolderNotAccessRights,
            /// <summary>変換先フォルダアクセス権限無し</summary>
            ExportFolderNotAccessRights,

            /// <summary>設定ファイルの書き込み失敗メッセージ</summary>
            ConfigFileWriteFailed,

            /// <summary>ログの書き込み失敗でアプリ終了</summary>
            LogWriteFailureAppEnd,

            /// <summary>ログの書き込み失敗</summary>
            LogWriteFailure,

            /// <summary>変換対象が存在しません</summary>
            ConvertTargetNotExist,
        }

        /// <summary>
        /// Passed to every call beside the MsgName. It decides whether a box appears (INFO and FAIL
        /// only log) and is written to the log. In Hand-icon dialogs it is shown in hex after the
        /// table code.
        /// </summary>
        public enum MsgSubCode
        {
            /// <summary>
            /// Value 0: after masking it is not above FAIL, so the message is logged but no box is
            /// shown.
            /// </summary>
            INFO = 0x0,
            /// <summary>
            /// Value 1 equals the threshold, so it is also logged only. Every higher value shows a
            /// box.
            /// </summary>
            FAIL = 0x1,
            ATP_TWO_FILE = 0x11,
            ATP_GET_EXCEPT = 0x12,
            ATP_HEADER_CHECK = 0x13,
            ATP_COPY_FAIL_TEMP = 0x14,
            ATP_COPY_EXCEPT_TEMP = 0x15,
            ATP_COPY_FAIL_DB = 0x16,
            ATP_READ_FAIL = 0x17,
            ATP_WRITE_FAIL = 0x18,
            ATP_CONVERT_EXCEPT = 0x19,
            AUDIO_TWO_EXTENSION = 0x21,
            AUDIO_GET_EXCEPT = 0x22,
            AUDIO_READ_DB_FAIL = 0x23,
            AUDIO_NOT_EXIST = 0x24,
            AUDIO_MAKE_FAIL_TEMP = 0x25,
            AUDIO_HEADER_CHECK_FAIL = 0x26,
            AUDIO_ABNORMAL_FORMAT = 0x27,
            AUDIO_SET_FAIL_OUTPUT = 0x28,
            AUDIO_CONVERT_FAIL = 0x29,
            AUDIO_DB_WRITW_FAIL = 0x2A,
            AUDIO_CONVERT_EXCEPT = 0x2B,

            ASYN_NOT_EXIST_DB = 0x31,
            ASYN_COPY_FAIL_DB = 0x32,
            ASYN_READ_FAIL_DB = 0x33,
            ASYN_WRITE_FAIL_DB = 0x34,
            ASYN_CONVERT_DB_EXCEPT = 0x35,

            ASYN_COPY_FAIL_DIC = 0x36,
            ASYN_EXCEPT_FAIL_SENTENCE = 0x37,
            ASYN_REPLACE_FAIL_TEMPLATE = 0x38,


            CONVERTING_EXCEPT = 0x41,

            /// <summary>
            /// Sub-code used by the follow-up calls that report a failed log write; 0x51 is above
            /// FAIL, so those always show a box.
            /// </summary>
            SYS_FILE = 0x51,

            APP_START = 0x91,
            UNKNOWN = 0x98,

            EXCEPT = 0x99,
            /// <summary>
            /// 0x100 still passes the 0xFFFF mask and is above FAIL, so it shows a box.
            /// </summary>
            NONE = 0x100,

        }



        // 表示するメッセージ情報
        public struct MESSAGE_INFO
        {

            /// <summary>名前</summary>
            public MsgName Name;

            /// <summary>メッセージ</summary>
            public string Mes;

            /// <summary>メッセージアイコン</summary>
            public MessageBoxIcon Icon;

            /// <summary>メッセージボタン</summary>
            public MessageBoxButtons Btn;

            /// <summary>メッセージ初期値</summary>
            public MessageBoxDefaultButton DefaultBtn;

            /// <summary>エラーコード</summary>
            public int Code;

            /// <summary>ログメッセージ</summary>
            public string LogMes;

            /// <summary>ログレベル</summary>
            public LogLevel Lvl;


            /// <summary>
            /// Copies every argument into the field of the same meaning. The table relies on this
            /// positional order.
            /// </summary>
            public MESSAGE_INFO(MsgName name, string mes, MessageBoxIcon icon, MessageBoxButtons btn, MessageBoxDefaultButton defaultBtn, int code, string logMes, LogLevel lvl)
            {
                Name = name;
                Mes = mes;
                Icon = icon;
                Btn = btn;
                DefaultBtn = defaultBtn;
                Code = code;
                LogMes = logMes;
                Lvl = lvl;
            }
        }


        /// <summary>
        /// メッセージ情報テーブル
        /// </summary>
        private static MESSAGE_INFO[] _MesInfo =
        {
            new MESSAGE_INFO(MsgName.AppStart, "アプリケーション起動", MessageBoxIcon.None, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0001, "○", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.AppEnd, "アプリケーション終了", MessageBoxIcon.None, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0002, "○", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.ArreadtStart, "既に起動しています。", MessageBoxIcon.None, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0003, "○", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.AnothreUserStart, "別のユーザーで実行されている可能性があります。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0004, "○", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.UnknownError, "不明なエラーが発生しました。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0005, "○", LogLevel.LEVEL0),

            new MESSAGE_INFO(MsgName.ConvertStart, "変換開始", MessageBoxIcon.None, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0006, "○", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.ConvertComplete, "変換が完了しました。", MessageBoxIcon.None, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0007, "○", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.ConvertFailed, "変換できなかったファイルがあるため、変換を中断しました。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0008, "○", LogLevel.LEVEL0),

            new MESSAGE_INFO(MsgName.ImportFolderNotSet, "変換元フォルダが選択されていません。\r\nフォルダを選択して再度実行してください。", MessageBoxIcon.None, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0009, "○", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.ExportFolderNotSet, "変換先フォルダが選択されていません。\r\nフォルダを選択して再度実行してください。", MessageBoxIcon.None, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0010, "○", LogLevel.LEVEL0),

            new MESSAGE_INFO(MsgName.ImportFolderNotExist, "変換元フォルダが見つかりません。\r\n選択されているフォルダを確認してください。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0011, "○", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.ExportFolderNotExist, "変換先フォルダが見つかりません。\r\n選択されているフォルダを確認してください。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0012, "○", LogLevel.LEVEL0),

            new MESSAGE_INFO(MsgName.ImportFolderNotAccessRights, "変換元フォルダにアクセス権限がありません。\r\n選択されているフォルダを確認してください。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0013, "○", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.ExportFolderNotAccessRights, "変換先フォルダにアクセス権限がありません。\r\n選択されているフォルダを確認してください。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0014, "○", LogLevel.LEVEL0),

            new MESSAGE_INFO(MsgName.ConfigFileWriteFailed, "設定ファイルの書き込みができません。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0015, "○", LogLevel.LEVEL0),
           
            new MESSAGE_INFO(MsgName.LogWriteFailureAppEnd, "ログファイルの書き込みができません。\r\nアプリケーションを終了します。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0016, "-", LogLevel.LEVEL0),
            new MESSAGE_INFO(MsgName.LogWriteFailure, "ログファイルの書き込みができません。", MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0017, "-", LogLevel.LEVEL0),


            new MESSAGE_INFO(MsgName.ConvertTargetNotExist, "変換元フォルダに変換対象がありませんでした。", MessageBoxIcon.None, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0x0018, "○", LogLevel.LEVEL0),
        };





        /// <summary>メッセージボックス表示数</summary>
        public static int MsgBoxCnt { get; private set; }

        /// <summary>
        /// システムメッセージ ダイアログ表示
        /// </summary>
        /// <param name="name">メッセージ名</param>
        /// <param name="subCode">敏速コード</param>
        /// <param name="detailMes">詳細表示メッセージ</param>
        /// <param name="argMes">追加メッセージ</param>
        /// <returns>ダイアログリザルト</returns>
        public static DialogResult ShowMessageDialog(IWin32Window obj, MsgName name, MsgSubCode subCode, string detailMes = "", string argMes = "")
        {
            // Title is always the application title. A null, empty or whitespace-only argMes ends
            // up as an empty argument array, so no placeholder formatting is done.
            return ShowMessageDialog(obj, name, subCode, LocalData.AppTitle, detailMes, argMes);
        }



        private static DialogResult ShowMessageDialog(IWin32Window obj, MsgName name, MsgSubCode subCode, string title, string detailMes, string argMes)
        {
            // Wraps one non-blank extra string into a one-element array and forwards
            // LocalData.AppTitle as the title.
            return ShowMessageDialog(obj, name, subCode, LocalData.AppTitle, detailMes, String.IsNullOrWhiteSpace(argMes) ? new string[] { } : new string[] { argMes });
        }

        /// <summary>
        /// システムメッセージ ダイアログ表示
        /// </summary>
        /// <param name="name">メッセージ名</param>
        /// <param name="subCode">敏速コード</param>
        /// <param name="detailMes">詳細表示メッセージ</param>
        /// <param name="argMes">追加(配列)メッセージ</param>
        /// <returns>ダイアログリザルト</returns>
        public static DialogResult ShowMessageDialog(IWin32Window obj, MsgName name, MsgSubCode subCode, string detailMes, string[] argMes)
        {
            // argMes must not be null, because the core reads argMes.Length before anything else.
            return ShowMessageDialog(obj, name, subCode, LocalData.AppTitle, detailMes, argMes);

        }


        private static DialogResult ShowMessageDialog(IWin32Window obj, MsgName name, MsgSubCode subCode, string title, string detailMes, string[] argMes)
        {
            // Stays OK when no box is shown (sub-code INFO or FAIL), unless the log-failure branch
            // below returns Abort.
            DialogResult result = DialogResult.OK;

            LogType classification = LogType.UNKNOWN;
            string logAllMessage = String.Empty;
            string msg = String.Empty;

            // メッセージ情報
            MessageBoxIcon icon = _MesInfo.Where(x => x.Name == name).Select(x => x.Icon).FirstOrDefault();
            // Each field is found by its own scan of the table. For a name with no entry, these
            // give the enum defaults (OK, Button1), a null message and log suffix, code 0 and the
            // default log level.
            MessageBoxButtons buttons = _MesInfo.Where(x => x.Name == name).Select(x => x.Btn).FirstOrDefault();
            MessageBoxDefaultButton defaultButton = _MesInfo.Where(x => x.Name == name).Select(x => x.DefaultBtn).FirstOrDefault();
            string message = _MesInfo.Where(x => x.Name == name).Select(x => x.Mes).FirstOrDefault();
            Int32 code = _MesInfo.Where(x => x.Name == name).Select(x => x.Code).FirstOrDefault();
            string logMes = _MesInfo.Where(x => x.Name == name).Select(x => x.LogMes).FirstOrDefault();
            LogLevel lvl = _MesInfo.Where(x => x.Name == name).Select(x => x.Lvl).FirstOrDefault();


            // 追加文字列 対応
            if (argMes.Length > 0)
            {
                // Pads the arguments with literal placeholders for the next ten indices, so
                // placeholders without an argument survive formatting. Example: argMes {"A"} gives
                // {"A","{1}",…,"{10}"}, and "x{0}y{1}" becomes "xAy{1}".
                var messageArg = argMes.Concat<string>(Enumerable.Range(argMes.Length, 10).Select(x => "{" + x + "}")).ToArray();

                message = String.Format(message, messageArg);
            }

            // The log text is the formatted message with the entry's log suffix appended directly,
            // with no separator.
            logAllMessage = String.Format("{0}{1}", message, logMes);


            // ログ
            switch (icon)
            {
                // MessageBoxIcon.Hand shares its value with Error and Stop, so those icons also
                // land here. The box text gets the table code and sub-code as eight hex digits:
                // code 0x0011 with SYS_FILE (0x51) shows "(00110051)".
                case MessageBoxIcon.Hand:
                    classification = LogType.CAUTION;
                    msg = String.Format("{0}\r\n({1:X4}{2:X4})", message, code, (int)subCode);
                    break;
                // Exclamation has the same value as Warning, so both are logged as WARNING.
                case MessageBoxIcon.Exclamation:
                    classification = LogType.WARNING;
                    msg = String.Format("{0}", message);
                    break;
                // Asterisk has the same value as Information. The table itself uses only None and
                // Hand, so these entries log as INFO.
                case MessageBoxIcon.None:
                case MessageBoxIcon.Question:
                case MessageBoxIcon.Asterisk:
                    classification = LogType.INFO;
                    msg = String.Format("{0}", message);
                    break;
                // Any other icon value is logged as UNKNOWN and shown without codes.
                default:
                    classification = LogType.UNKNOWN;
                    msg = String.Format("{0}", message);
                    break;
            }

            // Starts true so that a skipped log write never triggers the log-failure follow-up
            // below.
            var check = true;
            // ログ出力 対象外
            if (code != 0x0500)
            {
                // check is an out flag set by the logger, and the code below treats false as a
                // failed write. detailMes and the sub-code go only to the log, never into the box
                // text.
                CLogFile.WriteTextLog(classification, code, lvl, logAllMessage, out check, (int)subCode, detailMes);
            }

            // メッセージ出力 
            if (((int)subCode & CODE_STATUS_NG) > (int)MsgSubCode.FAIL)
            {
                try
                {
                    // MsgBoxCnt counts boxes currently open, including nested ones from the
                    // follow-up calls. The finally block brings it back down even if Show throws.
                    MsgBoxCnt++;

                    // A null owner shows an unowned box. The log-failure follow-ups always pass
                    // null.
                    if (obj == null)
                    {
                        result = MessageBox.Show(msg, title, buttons, icon, defaultButton);
                    }
                    else
                    {
                        result = MessageBox.Show(obj, msg, title, buttons, icon, defaultButton);
                    }
                }
                finally
                {
                    MsgBoxCnt--;
                }

            }


            // Runs after the original box has closed, so the user sees the first message before
            // the log-failure notice.
            if (!check)
            {
                // A failed log write at application start shows the "log failure, application
                // ends" message and returns Abort, whatever button was pressed first.
                if (name == MsgName.AppStart)
                {
                    // ログファイル書込み失敗
                    ShowMessageDialog(null, MsgName.LogWriteFailureAppEnd, MsgSubCode.SYS_FILE);
                    // If that follow-up's own log write also fails, its call takes the next branch
                    // and returns Abort without calling again, so the recursion stops after one
                    // level.
                    return DialogResult.Abort;
                }
                else if (name == MsgName.LogWriteFailureAppEnd || name == MsgName.LogWriteFailure)
                {
                    // ログファイル書込み失敗
                    return DialogResult.Abort;
                }
                else if (name == MsgName.ConvertComplete || name == MsgName.ConvertFailed ||
                         name == MsgName.ImportFolderNotSet || name == MsgName.ExportFolderNotSet ||
                         name == MsgName.ImportFolderNotExist || name == MsgName.ExportFolderNotExist ||
                         name == MsgName.ImportFolderNotAccessRights || name == MsgName.ExportFolderNotAccessRights || 
                         name == MsgName.ConfigFileWriteFailed ||
                         name == MsgName.ConvertTargetNotExist || name == MsgName.UnknownError)
                {
                    // ログファイル書込み失敗
                    ShowMessageDialog(null, MsgName.LogWriteFailure, MsgSubCode.SYS_FILE);
                }



            }

            // Names not listed in the failure branches (AppEnd, ArreadtStart, AnothreUserStart,
            // ConvertStart) get no follow-up on a failed log write. The listed names return the
            // first dialog's result after the LogWriteFailure notice.
            return result;
        }
    }

}
