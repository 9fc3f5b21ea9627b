/*
 * Maps each t_Mail row to a TAB_MAIL object through LINQ to SQL, keyed by MailNum alone.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    [Table(Name = "t_Mail")]
    public class TAB_MAIL
    {
        [Column(Name = "MailNum", DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int    MailNum                     { get; set; }
        [Column(Name = "MailName", DbType = "VarChar(30) NOT NULL", CanBeNull = false)]
        public string MailName                    { get; set; }
        [Column(Name = "Subject", DbType = "VarChar(30) NOT NULL", CanBeNull = false)]
        public string Subject                     { get; set; }
        /// <summary>
        /// MailContent is declared VarChar(510), much wider than the 30-character MailName and
        /// Subject columns; the string property has no length limit of its own, so any limit on
        /// longer text comes from the database column.
        /// </summary>
        [Column(Name = "MailContent", DbType = "VarChar(510) NOT NULL", CanBeNull = false)]
        public string MailContent                 { get; set; }
        [Column(Name = "NoticeTime", DbType = "INT NOT NULL", CanBeNull = false)]
        public int    NoticeTime                  { get; set; }
    }
}
