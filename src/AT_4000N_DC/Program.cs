/*
 * Entry point of the converter. It sets the log and application names, lets only one copy run at a
 * time by holding a named global mutex, and shows a start dialog that can cancel startup. It then
 * initialises the SQLite helper, rewrites the settings file, and runs frmMain until the window
 * closes. The finally block releases the mutex and shows the end dialog on every exit path,
 * including the early returns.
 */
using Common.Base;
using AppCommon.Base;
using AppCommon.Logic;
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;


namespace AT_4000N_DC
{
    static class Program
    {
        /// <summary>
        /// 二重起動チェック用
        /// </summary>
        private static Mutex Mtx;

        /// <summary>
        /// メイン処理.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // ログフォルダ名・アプリケーション名・アプリケーションタイトルを設定
                LocalData.LogName = "log";
                // LocalData values are set first because the message dialogs and logging that
                // follow may read them.
                LocalData.AppName = "AT-4000N-DC";
                LocalData.AppTitle = "AT スケジュールデータ変換ソフト（AT-D39S⇒AT-4000N）";

                LocalData.DebugLevel = LogLevel.LEVEL0;

                // The Global\ prefix makes the mutex shared across all sessions on the machine, so
                // a copy run by another signed-in user also blocks startup. Opening a mutex
                // created under other access rights throws UnauthorizedAccessException.
                try
                {
                    // 二重起動チェック
                    Mtx = new Mutex(false, "Global\\AT-4000N-DC");
                }
                catch (UnauthorizedAccessException ex)
                {
                    CMessageDlg.ShowMessageDialog(null, CMessageDlg.MsgName.AnothreUserStart,
                        CMessageDlg.MsgSubCode.APP_START, ex.Message);
                    return;
                }
                catch (Exception ex)
                {
                    CMessageDlg.ShowMessageDialog(null, CMessageDlg.MsgName.UnknownError,
                        CMessageDlg.MsgSubCode.APP_START, ex.Message);
                    return;
                }

                // WaitOne(0) returns immediately. It gives false when another process already owns
                // the mutex, which means another instance is running.
                if (!Mtx.WaitOne(0, false))
                {
                    // アプリケーションがすでに起動している場合、終了させる
                    Mtx.Close();
                    CMessageDlg.ShowMessageDialog(null, CMessageDlg.MsgName.ArreadtStart,
                        CMessageDlg.MsgSubCode.APP_START);
                    return;
                }

                // 起動メッセージダイアログ表示
                if (CMessageDlg.ShowMessageDialog(null, CMessageDlg.MsgName.AppStart,
                    CMessageDlg.MsgSubCode.INFO,
                    Path.GetFileName(Assembly.GetExecutingAssembly().Location)) ==
                    DialogResult.Abort)
                {
                    // Returning here still runs the finally block, so the end dialog appears even
                    // when startup was aborted.
                    return;
                }


                // データベースオブジェクトの初期化
                Common.Database.CSqLiteCommandConnectionHelper.Initialise();

				// Assigning each setting to itself makes Save write every value, not only changed
				// ones. A write failure is shown to the user, but startup still continues.
				try
				{
					// 直前の値を格納
					foreach (SettingsProperty settingsProp in Properties.Settings.Default.Properties)
					{
						Properties.Settings.Default[settingsProp.Name] =
							Properties.Settings.Default[settingsProp.Name];
					}

					Properties.Settings.Default.Save();
				}
				catch (Exception ex)
				{
					// configファイル書き込み失敗
					CMessageDlg.ShowMessageDialog(null, CMessageDlg.MsgName.ConfigFileWriteFailed,
						CMessageDlg.MsgSubCode.SYS_FILE, ex.Message);
				}

				// Visual styles must be set before the first window is created, so these calls
				// come just before Application.Run.
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new frmMain());
			}
			catch (Exception ex)
			{
				// Any exception from startup or from the message loop ends up here and is shown as
				// an unknown error.
				CMessageDlg.ShowMessageDialog(null, CMessageDlg.MsgName.UnknownError,
					CMessageDlg.MsgSubCode.EXCEPT, ex.Message);
			}
			finally
			{
				// 二重起動防止用やつ
				if (Mtx != null)
				{
					// Closing the mutex lets the next launch pass the single-instance check.
					Mtx.Close();
				}
				// 終了メッセージダイアログ表示
				CMessageDlg.ShowMessageDialog(null, CMessageDlg.MsgName.AppEnd,
					CMessageDlg.MsgSubCode.INFO,
					Path.GetFileName(Assembly.GetExecutingAssembly().Location));
			}
		}
    }
}
