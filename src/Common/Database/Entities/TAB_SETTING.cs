/*
 * Maps t_Setting rows to TAB_SETTING objects for LINQ to SQL, storing each setting as a string
 * current value and a string default value under a composite key of Section and KeyName, so the
 * same KeyName can recur under different sections.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    [Table(Name = "t_Setting")]
    public class TAB_SETTING
    {
        [Column(Name = "Section",      DbType = "VarChar(20) NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public string  Section                    { get; set; }
        [Column(Name = "KeyName",      DbType = "VarChar(20) NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public string  KeyName                    { get; set; }
        [Column(Name = "KeyValue",     DbType = "VarChar(256) NOT NULL", CanBeNull = false)]
        public string  KeyValue                   { get; set; }
        [Column(Name = "DefaultValue", DbType = "VarChar(256) NOT NULL", CanBeNull = false)]
        public string  DefaultValue               { get; set; }
    }
}
