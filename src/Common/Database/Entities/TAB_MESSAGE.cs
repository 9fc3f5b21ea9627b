/*
 * Maps each t_Message row to a TAB_MESSAGE object for LINQ to SQL, keyed by MessageNum alone; the
 * other columns are non-nullable INT or VarChar values that the class stores without any logic.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    [Table(Name = "t_Message")]
    public class TAB_MESSAGE
    {
        [Column(Name = "MessageNum", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    MessageNum                  { get; set; }
        /// <summary>
        /// ChannelNum is not part of the key, so nothing in this mapping keeps two messages from
        /// sharing a ChannelNum.
        /// </summary>
        [Column(Name = "ChannelNum", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ChannelNum                  { get; set; }
        [Column(Name = "ChannelType", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ChannelType                 { get; set; } //0:録音,1:TTS
        [Column(Name = "ChannelName", DbType = "VarChar(20) NOT NULL", CanBeNull = false)]
        public string ChannelName                 { get; set; }
        [Column(Name = "DefaultChannelName", DbType = "VarChar(20) NOT NULL", CanBeNull = false)]
        public string DefaultChannelName          { get; set; }
        /// <summary>
        /// WaveFile is declared VarChar(10), so the database column holds at most 10 characters
        /// even though the string property takes any length.
        /// </summary>
        [Column(Name = "WaveFile", DbType = "VarChar(10) NOT NULL", CanBeNull = false)]
        public string WaveFile                    { get; set; }
        [Column(Name = "RecordLength", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    RecordLength                { get; set; }
        [Column(Name = "ViewColor", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ViewColor                   { get; set; }
        [Column(Name = "ObnovikFlag", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ObnovikFlag                    { get; set; }
        [Column(Name = "UseFlag", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    UseFlag                     { get; set; } //0:未使用,1:使用
        [Column(Name = "ExistFlag", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    ExistFlag                   { get; set; } //0:メッセージなし,1:メッセージあり
        [Column(Name = "Format", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    Format                      { get; set; }
        /// <summary>
        /// SpeechText is the widest column at VarChar(2500); as with every string column here,
        /// CanBeNull = false and NOT NULL mean a new object whose string property is still null
        /// does not satisfy the column, so a string, possibly empty, has to be assigned before
        /// insert.
        /// </summary>
        [Column(Name = "SpeechText", DbType = "VarChar(2500) NOT NULL", CanBeNull = false)]
        public string SpeechText                  { get; set; }
    }
}
