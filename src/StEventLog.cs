/*
 * Holds one log entry as a value type. CLogFile fills in the type, codes, timestamp, message and
 * notes, writes user, source and host as columns, and reads none of the other fields.
 */
using System;

public struct StEventLog
{
    public ulong ID;

    public System.DateTime LogDateTime;
    public short Type;
    public short SubType;
    public short Show;

    public short Operation;

    public int Code;
    public int SubCode;
    public short LogRead;
    public short SendMail;
    public short Mail_RetryCount;
    public int ID_Group;

    /// <summary>
    /// ログコード
    /// </summary>
    public int LogCode;

    /// <summary>
    /// ログソース
    /// </summary>
    public string Source;

    /// <summary>ユーザー名</summary>
    public string UserName;

    /// <summary>ホストネーム</summary>
    public string HostName;

    /// <summary>メッセージ</summary>
    public string Message;

    /// <summary>備考 </summary> 
    public string Notes;

    /// <summary>
    /// SetFixedValue
    /// </summary>
    /// <remarks></remarks>
    public void SetFixedValue()
    {
        // Only the timestamp is set; every other field keeps its current value.
        LogDateTime = DateTime.Now;
    }
}
