namespace AppCommon
{
    /// <summary>
    /// 動作モード
    /// </summary>
    public enum ActionMode
    {
        AT_Basic,
        AT_Network,
    }

    /// <summary>
    /// 初期起動条件
    /// </summary>
    public struct StInitSelect
    {
        /// <summary>動作モード</summary>
        public ActionMode ActMode;
    }

    /// <summary>
    /// フラグ値 (stored as int)
    /// </summary>
    public enum Flag
    {
        OFF = 0,
        ON = 1,
    }

    /// <summary>
    /// 祝日種別. t_Holiday.Category holds it as an int; CConvertAtp writes categories 1 and 2.
    /// </summary>
    public enum HolidayCategory
    {
    }

    /// <summary>
    /// 優先度 (t_Year.Priority): CConvertAtp writes 1 for weekdays, 3 for the holiday row and 6
    /// for a single date; CDbTable_Year walks them from 6 down to 1.
    /// </summary>
    public enum Priority
    {
        SCHEDULE_WEEKLY = 1,
        SCHEDULE_MONTHLY = 2,
        HOLIDAY = 3,
        SPECIFIC_DATE_MONTHLY = 4,
        SPECIFIC_DATE_YEARLY = 5,
        SPECIFIC_DATE_ONE_DAY = 6,
    }

    /// <summary>
    /// 年間リストの表示条件
    /// </summary>
    public enum YearCondition
    {
        ALL,
        SCHEDULE_WEEKLY,
        SCHEDULE_MONTHLY,
        HOLIDAY,
        SPECIFIC_DATE,
    }

    /// <summary>
    /// 曜日 (t_Year.Week numbers them 1 = Sunday .. 7 = Saturday)
    /// </summary>
    public enum DayOfWeekOrg
    {
        SUNDAY = 1,
        MONDAY = 2,
        TUESDAY = 3,
        WEDNESDAY = 4,
        THURSDAY = 5,
        FRIDAY = 6,
        SATURDAY = 7,
        WEEKDAY = 8,
        WEEKDAY_AND_SATURDAY = 9,
    }

    /// <summary>
    /// 共通処理
    /// </summary>
    public static class CCommonLogic
    {
        /// <summary>
        /// チャンネルIDからメッセージ番号を取得. The start channel ids and message numbers in
        /// CDefines coincide (停止 0, 案内 1, あいさつ 21, 外部取込 350), so a channel id is its
        /// message number.
        /// </summary>
        public static int GetMessageId(int channelId, ActionMode mode)
        {
            return channelId;
        }
    }
}
