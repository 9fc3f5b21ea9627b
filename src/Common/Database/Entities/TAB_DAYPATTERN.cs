using System.Data.Linq.Mapping;

namespace Common.Database.Entities
{
    /// <summary>
    /// ７段パターンテーブルクラス
    /// </summary>
    [Table(Name = "t_DayPattern")]
    public class TAB_DAYPATTERN
    {
        #region メンバプロパティ

        /// <summary>
        /// グループＩＤ。
        /// </summary>
        [Column(Name = "GroupId", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int GroupId { get; set; }

        /// <summary>
        /// パターン番号。
        /// </summary>
        [Column(Name = "PatternId", IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int PatternId { get; set; }

        /// <summary>
        /// パターン名。
        /// </summary>
        [Column(Name = "PatternName", DbType = "VarChar NOT NULL", CanBeNull = false)]
        public string PatternName { get; set; }

        /// <summary>
        /// PBS用パターン名。
        /// </summary>
        [Column(Name = "PatternNamePBS", DbType = "VarChar NOT NULL", CanBeNull = false)]
        public string PatternNamePBS { get; set; }

        /// <summary>
        /// パターン種別。(0:パターン 1:スペシャル)
        /// </summary>
        [Column(Name = "StepFlag", DbType = "INT NOT NULL", CanBeNull = false)]
        public int StepFlag { get; set; }

        /// <summary>
        /// 使用/未使用。(0:未使用 1~:使用)
        /// </summary>
        [Column(Name = "UseFlag", DbType = "INT NOT NULL", CanBeNull = false)]
        public int UseFlag { get; set; }

        #endregion メンバプロパティ
    }
}
