using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    /// <summary>
    /// グループテーブルクラス
    /// </summary>
    [Table(Name = "t_Group")]
    public class TAB_GROUP
    {
        #region メンバプロパティ

        /// <summary>
        /// グループＩＤ。
        /// </summary>
        [Column(Name = "GroupId", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int GroupId { get; set; }

        /// <summary>
        /// グループ名。
        /// </summary>
        [Column(Name = "GroupName", DbType = "VarChar(30) NOT NULL", CanBeNull = false)]
        public string GroupName { get; set; }

        /// <summary>
        /// メッセージチャンネルＩＤ。
        /// </summary>
        [Column(Name = "MessageChannelId", DbType = "INT NOT NULL", CanBeNull = false)]
        public int MessageChannelId { get; set; }

        #endregion メンバプロパティ
    }
}
