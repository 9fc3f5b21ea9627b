namespace AppCommon.Database
{
    /// <summary>
    /// データベース定義
    /// </summary>
    public class CSqLiteDefine
    {
        #region 接続

        /// <summary>
        /// 接続文字列（パスワードなし）
        /// </summary>
        public const string CONNECT_STRING_NONPASS = "Data Source={0}";

        /// <summary>
        /// 接続文字列
        /// </summary>
        public const string CONNECT_STRING = "Data Source={0};password={1}";

        /// <summary>
        /// データベース名
        /// </summary>
        public const string DATABASE_NAME = "at-4000n.db";

        /// <summary>
        /// 音声合成用データベース名
        /// </summary>
        public const string DATABASE_NAME_VOICESYNTHETIC = "at-4000n_voice.db";

        /// <summary>
        /// データベースパスワード
        /// </summary>
        public const string DATABASE_PASS = "<database-password>";

        /// <summary>
        /// 外部キー有効化コマンド
        /// </summary>
        public const string FORREIGN_KEY_COMMAND = "PRAGMA foreign_keys = ON;";

        #endregion

        #region テーブル群

        #region 個別

        /// <summary>
        /// 回線テーブル
        /// </summary> 
        public const string TAB_LINE = "t_Line";

        /// <summary>
        /// 個人情報テーブル
        /// </summary> 
        public const string TAB_PERSON = "t_Person";

        /// <summary>
        /// グループ情報テーブル
        /// </summary> 
        public const string TAB_GROUP = "t_Group";

        /// <summary>
        /// グループ個人リレーション情報テーブル
        /// </summary> 
        public const string TAB_GROUP_PERSON = "t_GroupPerson";

        /// <summary>
        /// ワンタッチ情報テーブル
        /// </summary> 
        public const string TAB_ONETOUCH = "t_OneTouch";

        /// <summary>
        /// ワンタッチ情報（グループシリーズ）テーブル
        /// </summary> 
        public const string TAB_ONETOUCH_GROUP = "t_OneTouchGroup";

        /// <summary>
        /// ワンタッチ情報（個人シリーズ）テーブル
        /// </summary> 
        public const string TAB_ONETOUCH_PERSON = "t_OneTouchPerson";

        /// <summary>
        /// メッセージ情報テーブル
        /// </summary> 
        public const string TAB_MESSAGE = "t_Message";

        /// <summary>
        /// 曜日パターン情報テーブル
        /// </summary> 
        public const string TAB_DAY_PATTERN = "t_DayPattern";

        /// <summary>
        /// 曜日ステップ情報テーブル
        /// </summary> 
        public const string TAB_DAY_STEP = "t_DayStep";

        /// <summary>
        /// 祝日情報テーブル
        /// </summary> 
        public const string TAB_HOLIDAY = "t_Holiday";

        /// <summary>
        /// 年間情報テーブル
        /// </summary> 
        public const string TAB_YEAR = "t_Year";

        /// <summary>
        /// カレンダーテーブル
        /// </summary> 
        public const string TAB_CALENDAR = "t_Calendar";

        /// <summary>
        /// メール情報テーブル
        /// </summary> 
        public const string TAB_MAIL = "t_Mail";

        /// <summary>
        /// 設定テーブル
        /// </summary> 
        public const string TAB_SETTING = "t_Setting";

        /// <summary>
        /// ロガー情報テーブル
        /// </summary> 
        public const string TAB_LOGGER = "t_Logger";
        #endregion
        #endregion

        #region カラム群

        #region 回線
        /// <summary>
        /// 回線ID
        /// </summary>
        public const string COL_LINE_ID = "LineId";

        /// <summary>
        /// 使用フラグ
        /// </summary>
        public const string COL_USE_FLAG = "UseFlag";

        /// <summary>
        /// グループ番号
        /// </summary> 
        public const string COL_GROUP_ID = "GroupId";

        /// <summary>
        /// 呼出回数
        /// </summary>
        public const string COL_BELL_COUNT = "BellCount";

        /// <summary>
        /// トールセーバ
        /// </summary>
        public const string COL_TOLL_SAVER = "TollSaver";

        /// <summary>
        /// ダイヤルトーン待（パラレル転送）転送先の呼出音確認
        /// </summary>
        public const string COL_PARA_TEL = "ParaTel";

        /// <summary>
        /// ダイヤルトーン待（パラレル転送）遅延
        /// </summary>
        public const string COL_PARA_TEL_DELEY = "ParaTelDeley";

        /// <summary>
        /// 話中検出回数
        /// </summary>
        public const string COL_BUSY_JUDG_COUNT = "BusyJudgCount";

        /// <summary>
        /// 話中検出方式
        /// </summary>
        public const string COL_BUSY_DETECT_METHOD = "BusyDetectMethod";

        /// <summary>
        /// 呼出検出鳴時間
        /// </summary>
        public const string COL_BELL_ON_TIME = "BellOnTime";

        /// <summary>
        /// 呼出検出休時間
        /// </summary>
        public const string COL_BELL_OFF_TIME = "BellOffTime";

        /// <summary>
        /// 呼出検出継続時間
        /// </summary>
        public const string COL_BELL_NO_FIX_TIME = "BellNoFixTime";

        /// <summary>
        /// メッセージ遅延時間
        /// </summary>
        public const string COL_MESSAGE_DELEY = "MessageDeley";

        /// <summary>
        /// メッセージ遅延時間
        /// </summary>
        public const string COL_MESSAGE_DELEY_TIME = "MessageDeleyTime";

        /// <summary>
        /// 番号表示
        /// </summary>
        public const string COL_NUMBER_DISPLAY = "NumberDisplay";

        /// <summary>
        /// 半優先応答
        /// </summary>
        public const string COL_PRIMARY_RESPONSE = "PrimaryResponse";

        /// <summary>
        /// 話中音検出
        /// </summary>
        public const string COL_BUSY_TONE_CHECK = "BusyToneCheck";

        /// <summary>
        /// リバース検出
        /// </summary>
        public const string COL_REVERSE_CHECK = "ReverseCheck";

        /// <summary>
        /// サイレント時間
        /// </summary>
        public const string COL_SILENT_TIME = "SilentTime";

        /// <summary>
        /// 課金パルス受信
        /// </summary>
        public const string COL_CPC = "Cpc";

        /// <summary>
        /// 課金パルス遅延時間
        /// </summary>
        public const string COL_CPC_DELEY = "CpcDeley";

        /// <summary>
        /// 接続種別
        /// </summary>
        public const string COL_CONNECTION_TYPE = "ConnectionType";

        /// <summary>
        /// ビジー検出ON時間
        /// </summary>
        public const string COL_BUSY_ON_DELEY = "BusyOnDeley";

        /// <summary>
        /// ビジー検出OFF時間
        /// </summary>
        public const string COL_BUSY_OFF_DELEY = "BusyOffDeley";

        /// <summary>
        /// 通話終了検出時間
        /// </summary>
        public const string COL_TALK_END_DELEY = "TalkEndDeley";

        /// <summary>
        /// 回線レベル
        /// </summary> 
        public const string COL_LINE_LEVEL = "LineLevel";

        /// <summary>
        /// 呼出レベルCHECK 
        /// </summary> 
        public const string COL_BELL_LEVEL_CHECK = "BellLevelCheck";

        /// <summary>
        /// Dt受信チェック 
        /// </summary> 
        public const string COL_DT_CHECK = "DtCheck";

        /// <summary>
        /// Dt ON時間 
        /// </summary> 
        public const string COL_DT_ON_TIME = "DtOnTime";

        /// <summary>
        /// Dt OFF時間 
        /// </summary> 
        public const string COL_DT_OFF_TIME = "DtOffTime";

        /// <summary>
        /// Dposmis送出開始チェック
        /// </summary> 
        public const string COL_DP_MIS_START_CHECK = "DpMisStartCheck";

        #endregion

        #region 個人(人)・グループ情報
        /// <summary>
        /// ID番号
        /// </summary> 
        public const string COL_ID_NUM = "IdNum";

        /// <summary>
        /// ID番号表示
        /// </summary> 
        public const string COL_ID_NUM_DISP = "IdNumDisp";

        /// <summary>
        /// 一時停止チェック
        /// </summary> 
        public const string COL_NOTICE_STOP = "NoticeStop";

        /// <summary>
        /// 名前
        /// </summary> 
        public const string COL_NAME = "Name";

        /// <summary>
        /// 識別
        /// </summary>
        public const string COL_IDENT = "Ident";

        /// <summary>
        /// 電話番号１
        /// </summary> 
        public const string COL_TELNUM1 = "TelNum1";

        /// <summary>
        /// 電話番号１接続種別
        /// </summary> 
        public const string COL_TEL1TYPE = "Tel1Type";

        /// <summary>
        /// 電話番号２
        /// </summary> 
        public const string COL_TELNUM2 = "TelNum2";

        /// <summary>
        /// 電話番号２接続種別
        /// </summary> 
        public const string COL_TEL2TYPE = "Tel2Type";

        /// <summary>
        /// メール送信先１
        /// </summary> 
        public const string COL_MAIL1 = "Mail1";

        /// <summary>
        /// メール送信先２
        /// </summary> 
        public const string COL_MAIL2 = "Mail2";

        /// <summary>
        /// メモ
        /// </summary> 
        public const string COL_MEMO = "Memo";
        #endregion

        #region グループ分
        /// <summary>
        /// グループ番号
        /// </summary> 
        public const string COL_GROUP_NUM = "GroupNum";

        /// <summary>
        /// グループ名称
        /// </summary> 
        public const string COL_GROUP_NAME = "GroupName";

        /// <summary>
        /// 順序番号
        /// </summary> 
        public const string COL_SEQ_NUM = "SeqNum";

        /// <summary>
        /// 優先度
        /// </summary> 
        public const string COL_PRIORITY = "Priority";
        #endregion

        #region ワンタッチ系
        /// <summary>
        /// ワンタッチ番号
        /// </summary> 
        public const string COL_ONE_TOUCH_NUM = "OneTouchNum";

        /// <summary>
        /// ワンタッチ名称
        /// </summary> 
        public const string COL_ONE_TOUCH_NAME = "OneTouchName";
        #endregion

        #region メッセージ系


        /// <summary>
        /// 事前メッセージ番号
        /// </summary> 
        public const string COL_PRE_MESSAGE_NUM = "PreMessageNum";

        /// <summary>
        /// 案内番号
        /// </summary> 
        public const string COL_INFO_MESSAGE_NUM = "InfoMessageNum";

        /// <summary>
        /// メッセージ番号
        /// </summary> 
        public const string COL_MESSAGE_NUM = "MessageNum";

        #endregion

        #region メッセージ

        /// <summary>
        /// 音声No.
        /// </summary> 
        public const string COL_CHANNEl_NUM = "ChannelNum";

        /// <summary>
        /// メッセージ種別
        /// </summary> 
        public const string COL_CHANNEl_TYPE = "ChannelType";

        /// <summary>
        /// メッセージ名称
        /// </summary> 
        public const string COL_CHANNEL_NAME = "ChannelName";

        /// <summary>
        /// デフォルト音声名
        /// </summary> 
        public const string COL_DEFAULT_CHANNEL_NAME = "DefaultChannelName";

        /// <summary>
        /// Waveファイル名
        /// </summary> 
        public const string COL_WAVE_FILE = "WaveFile";

        /// <summary>
        /// メッセージ長(ms)
        /// </summary> 
        public const string COL_RECORD_LENGTH = "RecordLength";

        /// <summary>
        /// 値ビューカラー
        /// </summary> 
        public const string COL_VIEW_COLOR = "ViewColor";

        /// <summary>
        /// 固定優先フラグ
        /// </summary> 
        public const string COL_OBNOVIK_FLAG = "ObnovikFlag";

        /// <summary>
        /// 存在フラグ
        /// </summary>
        public const string COL_EXIST_FLAG = "ExistFlag";

        /// <summary>
        /// フォーマット
        /// </summary> 
        public const string COL_FORMAT = "Format";

        /// <summary>
        /// 合成音
        /// </summary> 
        public const string COL_SPEECH_TEXT = "SpeechText";
        #endregion

        #region 日時系
        /// <summary>
        /// パターンID
        /// </summary> 
        public const string COL_PATTERN_ID = "PatternId";

        /// <summary>
        /// パターン名
        /// </summary> 
        public const string COL_PATTERN_NAME = "PatternName";
        
        /// <summary>
        /// パターン名
        /// </summary> 
        public const string COL_PATTERN_NAME_PBS = "PatternNamePBS";

        /// <summary>
        /// ステップフラグ
        /// </summary> 
        public const string COL_STEP_FLAG = "StepFlag";
        /// <summary>
        /// 開始時間（時）
        /// </summary> 
        public const string COL_START_HOUR = "StartHour";

        /// <summary>
        /// 開始時間（分）
        /// </summary> 
        public const string COL_START_MINUTE = "StartMinute";

        /// <summary>
        /// 終了時間（時）
        /// </summary> 
        public const string COL_END_HOUR = "EndHour";

        /// <summary>
        /// 終了時間（分）
        /// </summary> 
        public const string COL_END_MINUTE = "EndMinute";

        /// <summary>
        /// メッセージ種別（フリガナ）
        /// </summary> 
        public const string COL_MESSAGE_CHANNEL_ID = "MessageChannelId";

        /// <summary>
        /// カテゴリー
        /// </summary> 
        public const string COL_CATEGORY = "Category";

        /// <summary>
        /// 月
        /// </summary> 
        public const string COL_MONTH = "Month";

        /// <summary>
        /// 日
        /// </summary> 
        public const string COL_DAY = "Day";

        /// <summary>
        /// 国民祝日動作パターンID
        /// </summary>
        public const string COL_NATIONAL_HOLIDAY_PATTERN = "NationalHolidayPattern";

        /// <summary>
        /// 月曜日動作パターンID
        /// </summary>
        public const string COL_MONDAY_PATTERN = "MondayPattern";

        /// <summary>
        /// 日曜日動作パターンID
        /// </summary>
        public const string COL_SUNDAY_PATTERN = "SundayPattern";

        /// <summary>
        /// 実行条件
        /// </summary> 
        public const string COL_SCHEDULE_TYPE = "ScheduleType";

        /// <summary>
        /// 年
        /// </summary> 
        public const string COL_YEAR = "Year";

        /// <summary>
        /// 週番号
        /// </summary> 
        public const string COL_WEEK_NUM = "WeekNum";

        /// <summary>
        /// 曜日
        /// </summary> 
        public const string COL_WEEK = "Week";

        /// <summary>
        /// 備考
        /// </summary> 
        public const string COL_COMMENT = "Comment";

        /// <summary>
        /// 祝日フラグ
        /// </summary>
        public const string COL_HOLIDAY_FLAG = "HolidayFlag";

        #endregion

        #region メールデータ

        /// <summary>
        /// メール番号
        /// </summary>
        public const string COL_MAIL_NUM = "MailNum";

        /// <summary>
        /// メール名称
        /// </summary>
        public const string COL_MAIL_NAME = "MailName";

        /// <summary>
        /// 件名
        /// </summary> 
        public const string COL_SUBJECT = "Subject";

        /// <summary>
        /// メール本文
        /// </summary>
        public const string COL_MAIL_CONTENT = "MailContent";

        /// <summary>
        /// 通知時間
        /// </summary>
        public const string COL_NOTICE_TIIME = "NoticeTime";

        #endregion

        #region 設定

        /// <summary>
        /// Section
        /// </summary>
        public const string COL_SECTION = "Section";

        /// <summary>
        /// KeyName
        /// </summary> 
        public const string COL_KEYNAME = "KeyName";

        /// <summary>
        /// Value
        /// </summary> 
        public const string COL_KEYVALUE = "KeyValue";

        /// <summary>
        /// 初期値
        /// </summary> 
        public const string COL_DEFVALUE = "DefaultValue";
        #endregion

        #region ユーザー テーブル

        /// <summary>
        /// 番号
        /// </summary>
        public const string COL_USER_TYPE = "UserType";

        /// <summary>
        /// パスワード
        /// </summary>
        public const string COL_PASSWORD = "Password";

        /// <summary>
        /// 有効期限   
        /// </summary> 
        public const string COL_PASSWPRD_EXPORATION = "PasswordExpiration";

        /// <summary>
        /// 権限情報   (codeを明確にしたくて文字列リテラル化)
        /// </summary>
        public const string COL_AUTHORITY_01 = "Authority_01";
        /// <summary>
        /// Each constant is the literal column name, with a two-digit suffix from 01 to 20.
        /// Renaming one changes the column the SQL refers to, so existing databases would no longer
        /// match.
        /// </summary>
        public const string COL_AUTHORITY_02 = "Authority_02";
        public const string COL_AUTHORITY_03 = "Authority_03";
        public const string COL_AUTHORITY_04 = "Authority_04";
        public const string COL_AUTHORITY_05 = "Authority_05";
        public const string COL_AUTHORITY_06 = "Authority_06";
        public const string COL_AUTHORITY_07 = "Authority_07";
        public const string COL_AUTHORITY_08 = "Authority_08";
        public const string COL_AUTHORITY_09 = "Authority_09";
        public const string COL_AUTHORITY_10 = "Authority_10";
        public const string COL_AUTHORITY_11 = "Authority_11";
        public const string COL_AUTHORITY_12 = "Authority_12";
        public const string COL_AUTHORITY_13 = "Authority_13";
        public const string COL_AUTHORITY_14 = "Authority_14";
        public const string COL_AUTHORITY_15 = "Authority_15";
        public const string COL_AUTHORITY_16 = "Authority_16";
        public const string COL_AUTHORITY_17 = "Authority_17";
        public const string COL_AUTHORITY_18 = "Authority_18";
        public const string COL_AUTHORITY_19 = "Authority_19";
        public const string COL_AUTHORITY_20 = "Authority_20";

        #endregion


        #region ロガーテーブル

        /// <summary>
        /// ロガー名称
        /// </summary>
        public const string COL_LOGGER_NAME = "LoggerName";

        /// <summary>
        /// IPアドレス
        /// </summary>
        public const string COL_IP_ADDRESS = "IPAddress";

        /// <summary>
        /// ポート番号
        /// </summary>
        public const string COL_PORT_NUMBER = "PortNumber";

        #endregion

        #endregion

        #region データサイズ

        /// <summary>
        /// Same length as SIZE_TELNUM (30). The sizes in this region are limits for stored text
        /// columns.
        /// </summary>
        public const int SIZE_TRUNK_CALL_NUM = 30;
        /// <summary>
        /// 個人情報テーブル用
        /// </summary>

        /// <summary>
        /// ID番号データサイズ
        /// </summary> 
        public const int SIZE_ID_NUM_DISP = 9;

        /// <summary>
        /// 名称データサイズ
        /// </summary> 
        public const int SIZE_NAME = 30;

        /// <summary>
        /// 識別サイズ
        /// </summary> 
        public const int SIZE_IDENT = 20;

        /// <summary>
        /// 電話番号サイズ
        /// </summary> 
        public const int SIZE_TELNUM = 30;

        /// <summary>
        /// メールアドレスサイズ
        /// </summary> 
        public const int SIZE_MAIL = 128;

        /// <summary>
        /// メモサイズ 
        /// </summary> 
        public const int SIZE_MEMO = (1024 / 4);


        /// <summary>
        /// メール情報テーブル用
        /// </summary>

        /// <summary>
        /// グループ名データサイズ
        /// </summary> 
        public const int SIZE_GROUP_NAME = 30;

        /// <summary>
        /// ワンタッチ情報テーブル用
        /// </summary>

        /// <summary>
        /// ワンタッチ名データサイズ
        /// </summary> 
        public const int SIZE_ONE_TOUCH_NAME = 30;

        /// <summary>
        /// メッセージ情報テーブル用
        /// </summary>
        public const int SIZE_MESSAGE_CHANNEL_NAME = 20;
        
        /// <summary>
        /// メッセージ情報テーブル用
        /// </summary>
        public const int SIZE_MESSAGE_CHANNEL_NAME_PBS = 20;        
        
        /// <summary>
        /// WaveFile データサイズ
        /// </summary> 
        public const int SIZE_WAVE_FILE = 10;

        /// <summary>
        /// メール情報テーブル用
        /// </summary>

        /// <summary>
        /// メール名称データサイズ
        /// </summary>
        public const int SIZE_MAIL_NAME = 20;

        /// <summary>
        /// 件名データサイズ
        /// </summary> 
        public const int SIZE_SUBJECT = 30;

        /// <summary>
        /// メール本文
        /// </summary> 
        public const int SIZE_MAIL_CONTENT = (255 * 2);
        #endregion

        #region 初期値群:メッセージ

        /// <summary>
        /// 音声No
        /// </summary> 
        public const int DEFAULT_MESSAGE_CHANNELID = 0;

        /// <summary>
        ///名称
        /// </summary> 
        /// <remarks>項目「値」に入る文字列</remarks>
        public const string DEFAULT_MESSAGE_CHANNELNAME = "";

        /// <summary>
        /// “名称”がWAV.データの場合はファイル名、
        /// TTSデータの場合はスペース区切りの構成要素群
        /// </summary>
        public const string DEFAULT_MESSAGE_WAVEFILE = "";

        /// <summary>
        /// メッセージ長
        /// </summary>
        public const int DEFAULT_MESSAGE_DATALEN = 0;

        /// <summary>
        /// パターン毎に固有な色要素(値を描く文字色)
        /// </summary> 
        public const int DEFAULT_MESSAGE_VIEWCOLOR = 16777215;

        /// <summary>
        /// 値を優先する
        /// </summary> 
        public const int DEFAULT_MESSAGE_HOYAFLAG = UseFlagValue.False;

        /// <summary>
        /// メッセージ使用フラグ
        /// </summary>
        public const int DEFAULT_MESSAGE_USEFLAG = UseFlagValue.False;

        /// <summary>
        /// バイナリ登録済みフラグ
        /// </summary> 
        public const int DEFAULT_MESSAGE_EXISTFLAG = ExistFlagValue.False;

        /// <summary>
        /// 音声ファイルのフォーマット
        /// </summary> 
        public const int DEFAULT_MESSAGE_FORMAT = 0;
        #endregion

        #region 列挙体：使用フラグ

        /// <summary>
        /// フラグのなりうる値
        /// </summary>
        /// <remarks>テーブルのカラムの型にbit値が無かったので,byte値を使用する</remarks>
        public class UseFlagValue
        {
            /// <summary>
            /// 無効
            /// </summary>
            public const int False = 0;
            /// <summary>
            /// 有効
            /// </summary>
            public const int True = 1;
        }

        #endregion

        #region 列挙体：存在フラグ群

        /// <summary>
        /// フラグのなりうる値
        /// </summary>
        /// <remarks>テーブルのカラムの型にbit値が無かったので,byte値を使用する</remarks>
        public class ExistFlagValue
        {
            /// <summary>
            /// バイナリが存在しない
            /// </summary>
            public const int False = 0;
            /// <summary>
            /// バイナリが存在する
            /// </summary>
            public const int True = 1;
        }

        #endregion
    }
}
