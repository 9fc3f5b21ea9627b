/*
 * Shows a small modal wait dialog while a caller-supplied action runs off the UI thread.
 * FrmDispAndProcStart stores the action and blocks in ShowDialog. Once the form is shown, the
 * action runs on the thread pool, and its completion closes the dialog on the UI thread, which
 * returns control to the caller.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AT_4000N_DC
{
    /// <summary>
    /// 変換中表示フォーム
    /// </summary>
    public partial class frmConverting : Form
    {
        private Action AsyncProc { get; set; }

        /// <summary>
        /// クラスのInitializer
        /// </summary>
        public frmConverting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// カウント表示処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrDispChange_Tick(object sender, EventArgs e)
        {
            // Every 500 ms timer tick cycles the dots: "." becomes "..", then "...", and then back
            // to ".".
            if (lblCnt.Text == "...")
            {
                lblCnt.Text = ".";
                return;
            }

            lblCnt.Text = lblCnt.Text + ".";
        }

        /// <summary>
        /// フォーム表示後のスレッド処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmConverting_Shown(object sender, EventArgs e)
        {
            // 渡された処理を別スレッドで実行し、完了後にメインスレッドでフォームを閉じる。
            _ = Task.Run(() => AsyncProc()).ContinueWith(
                (tsk) => { this.Invoke(new Action(Close)); }
            );    // スレッドに渡された処理を実行する。
        }

        public void FrmDispAndProcStart(Action tsk)
        {
            AsyncProc = tsk;
            // The action must be stored before ShowDialog because the Shown handler reads it, and
            // this call blocks until that handler's continuation closes the form.
            ShowDialog();
        }
    }
}
