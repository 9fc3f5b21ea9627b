using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    /// <summary>
    /// カレンダーテーブルクラス
    /// </summary>
    [Table(Name = "t_Calendar")]
    public class TAB_CALENDAR
    {
        #region メンバプロパティ

        /// <summary>
        /// グループＩＤ。
        /// </summary>
        [Column(Name = "GroupId", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int GroupId { get; set; }

        /// <summary>
        /// 年。(2000 - 2099)
        /// </summary>
        [Column(Name = "Year", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int Year { get; set; }

        /// <summary>
        /// 月。(1 - 12)
        /// </summary>
        [Column(Name = "Month", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int Month { get; set; }

        /// <summary>
        /// 日。(1 - 31)
        /// </summary>
        [Column(Name = "Day", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int Day { get; set; }

        /// <summary>
        /// 週番号。(1 - 6)
        /// </summary>
        [Column(Name = "WeekNum", DbType = "INT NOT NULL", CanBeNull = false)]
        public int WeekNum { get; set; }

        /// <summary>
        /// 曜日。(1:月 2:火 3:水 4:木 5:金 6:土 7:日)
        /// </summary>
        [Column(Name = "Week", DbType = "INT NOT NULL", CanBeNull = false)]
        public int Week { get; set; }

        /// <summary>
        /// 予定タイプ。(0:パターン 1:スペシャル)
        /// </summary>
        [Column(Name = "ScheduleType", DbType = "INT NOT NULL", CanBeNull = false)]
        public int ScheduleType { get; set; }

        /// <summary>
        /// スペシャル読み込み優先度。(0:カレンダー上書き 1:スペシャル上書き)
        /// </summary>
        [Column(Name = "Priority", DbType = "INT NOT NULL", CanBeNull = false)]
        public int Priority { get; set; }

        /// <summary>
        /// 祝日設定時対象フラグ。(0:通常日 1:祝日 2:日 3:月 4:土)
        /// </summary>
        [Column(Name = "HolidayFlag", DbType = "INT NOT NULL", CanBeNull = false)]
        public int HolidayFlag { get; set; }

        /// <summary>
        /// ＰＢＳ用パターン番号。
        /// </summary>
        [Column(Name = "PatternId", DbType = "INT NOT NULL", CanBeNull = false)]
        public int PatternId { get; set; }

        /// <summary>
        /// コメント。
        /// </summary>
        [Column(Name = "Comment", DbType = "VarChar NOT NULL", CanBeNull = false)]
        public string Comment { get; set; }

        #endregion メンバプロパティ
    }
}
