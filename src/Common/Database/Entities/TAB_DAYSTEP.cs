/*
 * Maps rows of t_DayStep through LINQ to SQL mapping attributes. The key of group, pattern, start
 * hour and start minute allows one row per start time within a pattern of a group.
 */
using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    /// <summary>
    /// ７段番組テーブルクラス
    /// </summary>
    [Table(Name = "t_DayStep")]
    public class TAB_DAYSTEP
    {
        #region メンバプロパティ

        /// <summary>
        /// グループＩＤ。
        /// </summary>
        [Column(Name = "GroupId", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int GroupId { get; set; }

        [Column(Name = "PatternId", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int PatternId { get; set; }

        /// <summary>
        /// StartHour and StartMinute are part of the key, so two steps in one pattern cannot share
        /// a start time.
        /// </summary>
        [Column(Name = "StartHour", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int StartHour { get; set; }

        [Column(Name = "StartMinute", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int StartMinute { get; set; }

        /// <summary>
        /// The end time is not part of the key, and these attributes place no check on it against
        /// the start time.
        /// </summary>
        [Column(Name = "EndHour", DbType = "INT NOT NULL", CanBeNull = false)]
        public int EndHour { get; set; }

        [Column(Name = "EndMinute", DbType = "INT NOT NULL", CanBeNull = false)]
        public int EndMinute { get; set; }

        [Column(Name = "MessageChannelId", DbType = "INT NOT NULL", CanBeNull = false)]
        public int MessageChannelId { get; set; }

        #endregion メンバプロパティ
    }
}
