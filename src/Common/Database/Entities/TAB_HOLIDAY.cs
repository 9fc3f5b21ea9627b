using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    /// <summary>
    /// 祝日テーブルクラス
    /// </summary>
    [Table(Name = "t_Holiday")]
    public class TAB_HOLIDAY
    {
        #region メンバプロパティ

        /// <summary>
        /// 月日指定区分。
        /// </summary>
        [Column(Name = "Category", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int Category { get; set; }

        /// <summary>
        /// 月。
        /// </summary>
        [Column(Name = "Month", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int Month { get; set; }

        /// <summary>
        /// 日。
        /// </summary>
        [Column(Name = "Day", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int Day { get; set; }

        /// <summary>
        /// 祝日名。
        /// </summary>
        [Column(Name = "Name", DbType = "VarChar NOT NULL", CanBeNull = false)]
        public string Name { get; set; }

        /// <summary>
        /// 祝日時パターン番号。
        /// </summary>
        [Column(Name = "NationalHolidayPattern", DbType = "INT NOT NULL", CanBeNull = false)]
        public int NationalHolidayPattern { get; set; }

        /// <summary>
        /// 月曜日時パターン番号。
        /// </summary>
        [Column(Name = "MondayPattern", DbType = "INT NOT NULL", CanBeNull = false)]
        public int MondayPattern { get; set; }

        /// <summary>
        /// 日曜日時パターン番号。
        /// </summary>
        [Column(Name = "SundayPattern", DbType = "INT NOT NULL", CanBeNull = false)]
        public int SundayPattern { get; set; }

        #endregion メンバプロパティ
    }
}
