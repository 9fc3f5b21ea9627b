/*
 * Holds the shared constants and lookup tables for the schedule screens: limits for years, steps
 * and patterns, a background color, and dictionaries that turn weekday, week-number, priority and
 * year-filter values into Japanese display text. Most dictionaries start empty and are filled by
 * the static constructor, but the two year-list display dictionaries are filled inline. Static
 * field initializers run before the static constructor body, so every dictionary exists before the
 * constructor adds to it. The first access to a non-const member triggers this setup once.
 */
using System.Collections.Generic;
using System.Drawing;

namespace AppCommon.Base
{
    public static class Const
    {
        #region 初期値等群

        /// <summary> 変動日の背景色 </summary>
        public static Color VariableDateBackColor = Color.FromArgb(248, 248, 182);
        /// <summary> CSVエクスポートの対象とする日付の定数 - 時刻フォーマット - </summary>
        public const string TIME_FORMAT = "00:00";
        /// <summary> CSVエクスポートの対象とする日付の定数 - 登録可能なステップ数 - </summary>
        public const int STEP_CNT = 25;
        /// <summary> CSVエクスポートの対象とする日付の定数 - リストボックスの行数 - </summary>
        public const int PATTERNLIST_ROW_CNT = 1440;

        #region メッセージ値

        /// <summary>
        /// 停止を表す定数
        /// </summary>
        public const int MESSAGE_NUM_STOP = 0;

        /// <summary>
        /// 未変更を表す定数
        /// </summary>
        public const int MESSAGE_NUM_UNSET = -1;

        #endregion

        #region 年関係

        /// <summary>
        /// 登録可能年の最小値
        /// </summary>
        public const int YEAR_MIN = 1900;
        /// <summary>
        /// 登録可能年の最大値
        /// </summary>
        public const int YEAR_MAX = 2099;

        /// <summary> CSVエクスポートの対象とする日付の定数 - 年間データの変動日開始日 - </summary>
        public const int DAY_VARIABLE_START = 41;
        /// <summary> CSVエクスポートの対象とする日付の定数 - 年間データの変動日終了日 - </summary>
        public const int DAY_VARIABLE_LAST = 87;
        /// <summary> CSVエクスポートの対象とする日付の定数 - 年間データの春分日 - </summary>
        public const int DAY_EQUINOX = 35;
        /// <summary> CSVエクスポートの対象とする日付の定数 - 年間データの国民祝日 - </summary>
        public const int DAY_NATIONAL_HOLIDAY = 36;
        /// <summary> CSVエクスポートの対象とする日付の定数 - 年間データの月（国民祝日などの判別用） - </summary>
        public const int MONTH_NATIONAL_HOLIDAY = 13;
        /// <summary> 登録可能な年数 </summary>
        public const int REGISTRABLE_YEAR_COUNT = 20;

        #endregion

        #region 曜日関係

        /// <summary> CSVエクスポートの対象とする日付の定数 - パターンの数 - </summary>
        public const int PATTERN_CNT = 20;

        /// <summary>
        /// 曜日と表示文言の辞書
        /// </summary>
        public static Dictionary<DayOfWeekOrg, string> DayOfWeekDictionary = new Dictionary<DayOfWeekOrg, string>();

        /// <summary>
        /// 週番号の辞書
        /// </summary>
        public static Dictionary<int, string> WeekNumDictionary = new Dictionary<int, string>();

        #endregion

        #region パターンリスト関係

        /// <summary>
        /// パターンリストに表示する特殊日付区分の定義
        /// </summary>
        public static Dictionary<Priority, string> SpecificDateTypeDictionary = new Dictionary<Priority, string>();

        /// <summary>
        /// パターンリストに表示する種別の定義
        /// </summary>
        public static Dictionary<Priority, string> ScheduleTypeDictionary = new Dictionary<Priority, string>();

        #endregion

        #region 年間リスト関係
        /// <summary>
        /// 年間表示パターンと表示文言の辞書
        /// </summary>
        public static Dictionary<YearCondition, string> YearConditionDictionary = new Dictionary<YearCondition, string>();

        /// <summary>
        /// 年間リストに表示する種別の定義
        /// </summary>
        public static Dictionary<Priority, string> DisplayScheduleTypeDictionary
            = new Dictionary<Priority, string>()
            {
                {Priority.SCHEDULE_WEEKLY, "毎週　{0}曜日"},
                {Priority.SCHEDULE_MONTHLY, "第{0}　{1}曜日"},
                {Priority.HOLIDAY, "祝日"},
                {Priority.SPECIFIC_DATE_MONTHLY, "毎月　{0}日"},
                {Priority.SPECIFIC_DATE_YEARLY, "毎年　{0}月{1}日"},
                {Priority.SPECIFIC_DATE_ONE_DAY, "{0}年{1}月{2}日"}
            };

        /// <summary>
        /// 年間リストに表示する曜日文言の定義
        /// </summary>
        public static Dictionary<int, string> DisplayDayOfWeekDictionary
            = new Dictionary<int, string>()
            {
                {1, "日"},
                {2, "月"},
                {3, "火"},
                {4, "水"},
                {5, "木"},
                {6, "金"},
                {7, "土"}
            };

        #endregion

        #endregion

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so each key may be added
        /// only once per dictionary. An exception here would surface as TypeInitializationException
        /// on first use of the class.
        /// </summary>
        static Const()
        {
            // 曜日と表示文言の辞書
            DayOfWeekDictionary.Add(DayOfWeekOrg.SUNDAY, "日曜日");
            DayOfWeekDictionary.Add(DayOfWeekOrg.MONDAY, "月曜日");
            DayOfWeekDictionary.Add(DayOfWeekOrg.TUESDAY, "火曜日");
            DayOfWeekDictionary.Add(DayOfWeekOrg.WEDNESDAY, "水曜日");
            DayOfWeekDictionary.Add(DayOfWeekOrg.THURSDAY, "木曜日");
            DayOfWeekDictionary.Add(DayOfWeekOrg.FRIDAY, "金曜日");
            DayOfWeekDictionary.Add(DayOfWeekOrg.SATURDAY, "土曜日");
            DayOfWeekDictionary.Add(DayOfWeekOrg.WEEKDAY, "月曜日～金曜日");
            // Besides the seven single days, two combined values map to range text: Monday to
            // Friday, and Monday to Saturday.
            DayOfWeekDictionary.Add(DayOfWeekOrg.WEEKDAY_AND_SATURDAY, "月曜日～土曜日");

            // 週番号の辞書
            WeekNumDictionary.Add(1, "第１");
            WeekNumDictionary.Add(2, "第２");
            WeekNumDictionary.Add(3, "第３");
            WeekNumDictionary.Add(4, "第４");
            // Only week numbers 1 to 5 have entries, so indexing with 0 or 6 throws
            // KeyNotFoundException, while TryGetValue returns false.
            WeekNumDictionary.Add(5, "第５");

            #region パターンリスト関係

            // パターンリストに表示する特殊日付区分の辞書
            SpecificDateTypeDictionary.Add(Priority.SPECIFIC_DATE_ONE_DAY, "選択範囲");
            SpecificDateTypeDictionary.Add(Priority.SPECIFIC_DATE_YEARLY, "毎年");
            // Only the three SPECIFIC_DATE values have text here; other Priority values are
            // absent.
            SpecificDateTypeDictionary.Add(Priority.SPECIFIC_DATE_MONTHLY, "毎月");

            // パターンリストに表示する種別の辞書
            ScheduleTypeDictionary.Add(Priority.SCHEDULE_WEEKLY, "曜日");
            ScheduleTypeDictionary.Add(Priority.SCHEDULE_MONTHLY, "変動日");
            ScheduleTypeDictionary.Add(Priority.HOLIDAY, "祝日");
            // SPECIFIC_DATE_MONTHLY is labelled 特定日 here but 毎月 in SpecificDateTypeDictionary, and
            // the other two SPECIFIC_DATE values have no entry in this dictionary.
            ScheduleTypeDictionary.Add(Priority.SPECIFIC_DATE_MONTHLY, "特定日");

            #endregion

            #region 年間リスト関係

            // 年間リストに表示する種別の辞書
            YearConditionDictionary.Add(YearCondition.ALL, "全てを表示");
            YearConditionDictionary.Add(YearCondition.SCHEDULE_WEEKLY, "曜日を表示");
            YearConditionDictionary.Add(YearCondition.SCHEDULE_MONTHLY, "変動日を表示");
            YearConditionDictionary.Add(YearCondition.HOLIDAY, "祝日を表示");
            // Five filter choices: ALL plus one per kind. Unlike the Priority-keyed dictionaries,
            // specific dates use the single SPECIFIC_DATE value.
            YearConditionDictionary.Add(YearCondition.SPECIFIC_DATE, "特定日を表示");

            #endregion
        }

        /// <summary> パターンID - 停止 - </summary>
        public const int DAY_PATTERN_ID_STOP = 0;

        /// <summary> パターン名 - 停止 - </summary>
        public const string DAY_PATTERN_MESSAGE_STOP = "停止";
    }
}
