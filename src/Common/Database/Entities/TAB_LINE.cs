/*
 * Maps each row of the t_Line table to one TAB_LINE object through LINQ to SQL attribute mapping,
 * so a DataContext can query, insert and update line settings as typed objects. The class holds no
 * logic: the Table attribute ties it to the table, and each Column attribute ties one property to
 * the column of the same name. Every column is a non-nullable INT, so the object carries only
 * integers, and a new instance left unfilled writes 0 to each column.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    /// <summary>
    /// LINQ to SQL reads this attribute to get the table name, which is why the class name TAB_LINE
    /// can differ from t_Line; a change here must match the database, or queries fail when they
    /// run.
    /// </summary>
    [Table(Name = "t_Line")]
    public class TAB_LINE
    {
        /// <summary>
        /// LineId is the only primary key, so LINQ to SQL identifies, updates and deletes a row by
        /// this value alone; within one DataContext a query returns the same tracked instance for a
        /// given LineId, and inserting a second object with an existing LineId fails.
        /// </summary>
        [Column(Name = "LineId", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    LineId                      { get; set; }
        /// <summary>
        /// The DbType text describes the column for schema creation through
        /// DataContext.CreateDatabase and does not convert or check values, so the int property
        /// itself accepts any value in int's range.
        /// </summary>
        [Column(Name = "UseFlag", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    UseFlag                     { get; set; }
        [Column(Name = "GroupId", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    GroupId                     { get; set; }
        [Column(Name = "BellCount", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BellCount                   { get; set; }
        [Column(Name = "TollSaver", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    TollSaver                   { get; set; }
        [Column(Name = "ParaTel", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ParaTel                     { get; set; }
        [Column(Name = "ParaTelDeley", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ParaTelDeley                { get; set; }
        [Column(Name = "BusyJudgCount", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BusyJudgCount               { get; set; }
        [Column(Name = "BusyDetectMethod", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BusyDetectMethod            { get; set; }
        [Column(Name = "BellOnTime", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BellOnTime                  { get; set; }
        [Column(Name = "BellOffTime", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BellOffTime                 { get; set; }
        [Column(Name = "BellNoFixTime", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BellNoFixTime               { get; set; }
        [Column(Name = "MessageDeley", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    MessageDeley                { get; set; }
        [Column(Name = "MessageDeleyTime", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    MessageDeleyTime            { get; set; }
        [Column(Name = "NumberDisplay", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    NumberDisplay               { get; set; }
        [Column(Name = "PrimaryResponse", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    PrimaryResponse             { get; set; }
        [Column(Name = "BusyToneCheck", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BusyToneCheck               { get; set; }
        [Column(Name = "ReverseCheck", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ReverseCheck                { get; set; }
        [Column(Name = "SilentTime", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    SilentTime                  { get; set; }
        [Column(Name = "Cpc", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    Cpc                         { get; set; }
        [Column(Name = "CpcDeley", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    CpcDeley                    { get; set; }
        [Column(Name = "ConnectionType", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ConnectionType              { get; set; }
        [Column(Name = "BusyOnDeley", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BusyOnDeley                 { get; set; }
        [Column(Name = "BusyOffDeley", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BusyOffDeley                { get; set; }
        [Column(Name = "TalkEndDeley", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    TalkEndDeley                { get; set; }
        [Column(Name = "LineLevel", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    LineLevel                   { get; set; }
        [Column(Name = "BellLevelCheck", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    BellLevelCheck              { get; set; }
        [Column(Name = "DtCheck", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    DtCheck                     { get; set; }
        [Column(Name = "DtOnTime", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    DtOnTime                    { get; set; }
        [Column(Name = "DtOffTime", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    DtOffTime                   { get; set; }
        /// <summary>
        /// DpMisStartCheck is the last mapped column; a column added to t_Line needs a matching
        /// property with a Column attribute here, or LINQ to SQL ignores it on reads and leaves it
        /// out of its inserts.
        /// </summary>
        [Column(Name = "DpMisStartCheck", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    DpMisStartCheck             { get; set; }
    }
}
