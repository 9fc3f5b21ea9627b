/*
 * Maps t_Year rows to TAB_YEAR objects for LINQ to SQL, where each row ties a GroupId, a Priority
 * and the Year, Month, Day, WeekNum and Week selectors to a PatternId.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    [Table(Name = "t_Year")]
    public class TAB_YEAR
    {
        [Column(Name = "GroupId", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    GroupId                     { get; set; }
        /// <summary>
        /// ScheduleType sits outside the primary key, so two rows that differ only in ScheduleType
        /// have the same key and cannot both be stored.
        /// </summary>
        [Column(Name = "ScheduleType", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ScheduleType                { get; set; } //1:曜日グループ,2:月日グループ ,3:週グループ
        /// <summary>
        /// The key spans seven columns, and LINQ to SQL matches on all of them for updates and
        /// deletes; changing any key property on a tracked object is a key change, which LINQ to
        /// SQL rejects on submit.
        /// </summary>
        [Column(Name = "Priority", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    Priority                    { get; set; }
        [Column(Name = "Year", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    Year                        { get; set; }
        [Column(Name = "Month", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    Month                       { get; set; }
        [Column(Name = "Day", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    Day                         { get; set; }
        [Column(Name = "WeekNum", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    WeekNum                     { get; set; }
        [Column(Name = "Week", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    Week                        { get; set; }
        [Column(Name = "PatternId", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    PatternId                   { get; set; }
        [Column(Name = "Comment", DbType = "VarChar NOT NULL", CanBeNull = false)]
        public string Comment                     { get; set; }
    }
}
