/*
 * Holds one error as a message name, a sub code and free-text detail in public fields; Set
 * overwrites all three together and does not check them.
 */
namespace AppCommon.Logic
{
    //==============================================================
    /// エラーメッセージ格納クラス
    /// <summary>
    /// エラーメッセージを格納
    /// </summary>
    public class ErrMessage
    {
        public CMessageDlg.MsgName MsgName;//メッセージ名
        public CMessageDlg.MsgSubCode SubCode; // ver.3.2.0.1
        public string DetailMsg; //追加情報
        public void Set(CMessageDlg.MsgName msgName, CMessageDlg.MsgSubCode subCode, string detailMsg)
        {
            MsgName = msgName;
            SubCode = subCode;
            DetailMsg = detailMsg;
        }
    }
}//namespace
