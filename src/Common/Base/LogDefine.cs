namespace Common.Base
{
    /// <summary>
    /// ログ種別。CLogFile stores it in StEventLog.Type as a short and prints it through
    /// LogTypeConv.
    /// </summary>
    public enum LogType : short
    {
        INFO,
        RECOVERY,
        CAUTION,
        WARNING,
        ERROR,
        DEBUG,
        UNKNOWN,
    }

    /// <summary>
    /// ログ出力レベル。CLogFile.WriteTextLog compares it with LocalData.DebugLevel as 0, 1 and 2.
    /// </summary>
    public enum LogLevel
    {
        LEVEL0 = 0,
        LEVEL1 = 1,
        LEVEL2 = 2,
        LEVEL3 = 3,
    }
}
