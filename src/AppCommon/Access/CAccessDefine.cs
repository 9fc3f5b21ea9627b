/*
 * Defines plain record shapes, one struct per tbl-prefixed name, plus a set of fixed label
 * strings, with no behaviour at all. The structs hold only public int, string and bool fields and
 * have no constructors or checks. Any field left unassigned keeps its default: 0, null or false.
 * Because they are value types, assigning one copies every field.
 */
namespace AppCommon.Access
{
    public class CAccessDefine
    {
        public struct tblBase
        {
            public int fldWeek;
            public int fldPattern;
        }
        /// <summary>
        /// fldWriteMode is a bare int and fldWriteData a free string, so nothing here limits which
        /// modes exist or what format the data takes.
        /// </summary>
        public struct tblCardWrite
        {
            public int fldBlockNo;
            public string fldBlockName;
            public string fldComment;
            public int fldWriteMode;
            public string fldWriteData;
        }
        public struct tblDayPattern
        {
            public int fldNo;
            public string fldName;
            public bool fldStep;
            public bool fldUse;
            public bool fldError;
        }
        /// <summary>
        /// fldHour and fldMinute are separate ints with no range check, so 25:61 can be stored.
        /// Nothing here requires fldPatternNo to match any tblDayPattern.fldNo.
        /// </summary>
        public struct tblDayStep
        {
            public int fldPatternNo;
            public int fldHour;
            public int fldMinute;
            public int fldMessage;
        }
        public struct tblMessage
        {
            public int fldCh;
            public string fldComment;
            public bool fldUse;
            public bool fldAnsRec;
        }
        public struct tblSetting
        {
            public int fldType;
            public int fldOrder;
            public int fldNo;
            public string fldItem;
            public string fldValue;
            public string fldAddress;
        }
        public struct tblSyukujitu
        {
            public int fldMonth;
            public int fldDay;
            public string fldName;
            public int fldSyukujitu;
            public int fldMonday;
        }
        /// <summary>
        /// The date is split into three ints, and nothing checks that they form a real date, so
        /// month 2 with day 30 is accepted.
        /// </summary>
        public struct tblYear
        {
            public int fldYear;
            public int fldMonth;
            public int fldDay;
            public int fldPattern;
            public string fldComment;
        }

        /// <summary>
        /// These are const, so their text is compiled into every assembly that references them, and
        /// changing one means rebuilding those callers.
        /// </summary>
        public const string FLDITEM_REGIST_RETENTION = "登録保持用";
        public const string FLDITEM_REMOTE_CONTROLLER_CODE = "リモコンコード";
        public const string FLDITEM_BELL_INCOMING_CALL_COUNT = "ベル着信回数";
        public const string FLDITEM_MANUAL_RESPONSE_MESSAGE = "マニュアル応答メッセージ";
        public const string FLDITEM_MESSAGE_SEND_COUNT = "メッセージ送出回数";
        public const string FLDITEM_MESSAGE_REPEAT_INTERVAL_TIME = "メッセージ繰返し間隔時間";
        public const string FLDITEM_HOLDTONE_REPEAT_INTERVAL_TIME = "保留音繰返し間隔時間";
        public const string FLDITEM_LINE_RESPONSE_MAX_TIME = "回線応答最大時間";
        public const string FLDITEM_COMMA_FIVE_SECOND_BELL = "０．５秒ベル";
        public const string FLDITEM_RELEASE_WAITING_RESPONSE = "解除待機時応答";
        public const string FLDITEM_CPC_SIGNAL_DETECTION_TIME = "切断信号（CPC信号）の検出時間";
        public const string FLDITEM_DIAL_STARTUP_PREVENTION = "ダイヤル起動防止";
        public const string FLDITEM_RESPONSEMODE_ADVANCE = "応答モードの繰上げ";
        public const string FLDITEM_BUSS_SIGNAL_DETECTION_TIME = "話中音の検出時間";
        public const string FLDITEM_BUSS_SIGNAL_FREQUENCY = "話中音の周波数";
    }
}
