/*
 * Maps rows of t_Logger to TAB_LOGGER objects for LINQ to SQL; LoggerName, IPAddress and
 * PortNumber together form a composite primary key, so a row is matched on all three and the same
 * LoggerName may appear again with another address or port.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    [Table(Name = "t_Logger")]
    public class TAB_LOGGER
    {
        [Column(Name = "LoggerName",  DbType = "VarChar(20) NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public string         LoggerName        { get; set; }
        [Column(Name = "IPAddress",   DbType = "VarChar(20) NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public string         IPAddress         { get; set; }
        [Column(Name = "PortNumber",  DbType = "INT NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int            PortNumber        { get; set; }
    }
}
