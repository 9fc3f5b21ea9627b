namespace AT_4000N_DC
{
    /// <summary>
    /// 変換結果. None: the source folder held nothing to convert.
    /// </summary>
    public enum Result
    {
        Success,
        Fail,
        None,
    }

    /// <summary>
    /// フォルダ選択の対象
    /// </summary>
    public enum SelectFolderType
    {
        Import,
        Export,
    }
}
