/*
 * Main window of the converter. The user picks a source folder and a destination folder; each
 * choice is saved to ProgramBase and to the user settings, and is restored on the next start. On
 * Convert, the form checks both folders and disables itself. It then runs Converting on a
 * background task while frmConverting is shown, and finally reports success, failure or nothing to
 * convert. Converting calls the three CConvertLogic steps in a fixed order, and each step's result
 * decides whether the next one runs.
 */
using AppCommon.Base;
using AppCommon.Logic;
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace AT_4000N_DC
{
	public partial class frmMain : Form
	{
		#region <<<プロパティ>>>

		/// <summary>
		/// 選択したフォルダの格納パス (インポートエリア)
		/// </summary>
		private string SelectFolderPathImport
		{
			get
			{
				return ProgramBase.FolderPathImport;
			}
		}

		/// <summary>
		/// 選択したフォルダの格納パス (エキスポートエリア)
		/// </summary>
		private string SelectFolderPathExport
		{
			get
			{
				return ProgramBase.FolderPathExport;
			}
		}

		/// <summary>
		/// フォームの終了判定
		/// </summary>
		private bool IsDisposedValue
		{
			// Keeps Dispose idempotent; it is set only after the first full Dispose.
			get;
			set;
		}

		#endregion <<<プロパティ>>>


		#region <<<コンストラクタ＞＞＞

		/// <summary>
		/// フォームのコンストラクタ
		/// </summary>
		public frmMain()
		{
			// 初期コンストラクタ
			InitializeComponent();

			// txtBoxのindex0の値を取得
			ProgramBase.TextImportFolderInitialValue = txtBoxImportFolder.Text;
			// The designer's placeholder texts are captured before any folder is loaded. Later
			// code compares the text boxes with them to tell "no folder chosen" from a real path,
			// and uses them as dialog descriptions.
			ProgramBase.TextExportFolderInitialValue = txtBoxExportFolder.Text;

			// Version情報を取得
			lblVer.Text = string.Format("Ver.{0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
		}

		#endregion
		#region <<<イベント>>>

		/// <summary>
		/// Formロード時の処理
		/// </summary>
		private void frmMain_Load(object sender, EventArgs e)
		{
			// 格納フォルダ履歴が存在する場合、格納パスを表示
			if (!string.IsNullOrEmpty(Properties.Settings.Default.ImportFolderPathHistory))
			{
				// The text box and ProgramBase are updated together, because PreConvertCheck reads
				// the text box for the placeholder test but ProgramBase for the existence and
				// access checks.
				txtBoxImportFolder.Text = Properties.Settings.Default.ImportFolderPathHistory;
				ProgramBase.FolderPathImport = Properties.Settings.Default.ImportFolderPathHistory;
			}

			// 格納フォルダ履歴が存在する場合、格納パスを表示
			if (!string.IsNullOrEmpty(Properties.Settings.Default.ExportFolderPathHistory))
			{
				txtBoxExportFolder.Text = Properties.Settings.Default.ExportFolderPathHistory;
				ProgramBase.FolderPathExport = Properties.Settings.Default.ExportFolderPathHistory;
			}

			// テキスト色をグレーにする
			if (txtBoxImportFolder.Text == ProgramBase.TextImportFolderInitialValue)
			{
				// Grey text marks a box that still shows its placeholder; the browse handlers
				// restore normal text colour once a folder is picked.
				txtBoxImportFolder.ForeColor = System.Drawing.Color.Gray;
				txtBoxImportFolder.BackColor = System.Drawing.SystemColors.Control;
			}

			// テキスト色をグレーにする
			if (txtBoxExportFolder.Text == ProgramBase.TextExportFolderInitialValue)
			{
				txtBoxExportFolder.ForeColor = System.Drawing.Color.Gray;
				txtBoxExportFolder.BackColor = System.Drawing.SystemColors.Control;
			}

		}

		/// <summary>
		/// 参照ボタン押下時の処理
		/// </summary>
		private void btnRefImportFolder_Click(object sender, EventArgs e)
		{
			// フォルダ選択ダイアログ
			string selectFolder = string.Empty;
			if (ShowFolderBroserDialog(ref selectFolder, SelectFolderType.Import) != DialogResult.OK)
			{
				return;
			}

			// The wait cursor covers the settings save below. Cancelling the dialog returns before
			// this line, so the cursor is never changed in that case.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// 前回選択したフォルダ格納パスと現在選択したフォルダ格納パスが異なる場合
				if (txtBoxImportFolder.Text != selectFolder)
				{
					// テキスト色を普通の色にする
					if (txtBoxImportFolder.ForeColor == System.Drawing.Color.Gray)
					{
						// Only the text colour is reset; the back colour set at load time is left
						// as it is.
						txtBoxImportFolder.ForeColor = System.Drawing.SystemColors.WindowText;
					}

					// フォルダ格納パスを表示
					txtBoxImportFolder.Text = selectFolder;
					ProgramBase.FolderPathImport = selectFolder;
					// The choice is saved at once, so it survives even if the application later
					// ends abnormally. If Save throws, the text and ProgramBase have already
					// changed, and only the error dialog is shown.
					Properties.Settings.Default.ImportFolderPathHistory = selectFolder;
					Properties.Settings.Default.Save();
				}
			}
			catch (Exception Ex)
			{
				// configファイル書き込み失敗
				CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ConfigFileWriteFailed, CMessageDlg.MsgSubCode.SYS_FILE, Ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

		}

		/// <summary>
		/// 参照ボタン押下時の処理
		/// </summary>
		private void btnRefExportPath_Click(object sender, EventArgs e)
		{
			// フォルダ選択ダイアログ
			string selectFolder = string.Empty;
			if (ShowFolderBroserDialog(ref selectFolder, SelectFolderType.Export) != DialogResult.OK)
			{
				return;
			}

			// Same flow as the source-folder handler, but for the destination box,
			// ProgramBase.FolderPathExport and ExportFolderPathHistory.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// 前回選択したフォルダ格納パスと現在選択したフォルダ格納パスが異なる場合
				if (txtBoxExportFolder.Text != selectFolder)
				{
					// テキスト色を普通の色にする
					if (txtBoxExportFolder.ForeColor == System.Drawing.Color.Gray)
					{
						txtBoxExportFolder.ForeColor = System.Drawing.SystemColors.WindowText;
					}

					// フォルダ格納パスを表示
					txtBoxExportFolder.Text = selectFolder;
					ProgramBase.FolderPathExport = selectFolder;
					Properties.Settings.Default.ExportFolderPathHistory = selectFolder;
					Properties.Settings.Default.Save();
				}
			}
			catch (Exception Ex)
			{
				// configファイル書き込み失敗
				CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ConfigFileWriteFailed, CMessageDlg.MsgSubCode.SYS_FILE, Ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// 変換ボタン押下時の処理
		/// </summary>
		private void btnConvert_Click(object sender, EventArgs e)
		{
			// DataFolderPath is set before the checks, so it follows the box text even when the
			// box still shows its placeholder and the checks then stop the conversion.
			try
			{
                //存在せずフォルダ作成失敗の場合の実行フォルダ\\出力データエラーに対応
                LocalData.DataFolderPath = txtBoxExportFolder.Text;

				// 事前チェック
				if (!PreConvertCheck())
				{
					return;
				}

				// 変換処理
				ErrMessage errMsg = new ErrMessage();
				// result is written inside the task through the closure and read only after the
				// frmConverting block, whose action waits on t.
				Result result = Result.Success;
				// Disabling the form blocks a second click while the worker runs. The finally
				// block re-enables it on every path, including an early return from
				// PreConvertCheck.
				this.Enabled = false;
				using (frmConverting frm = new frmConverting())
				{
					Task t = Task.Run<Result>(() =>
					{
						return result = Converting(ref errMsg);
					});

					frm.FrmDispAndProcStart(() =>
					{
						t.Wait();
					});
				}
				// Three-way outcome from Converting: Success, Fail with details in errMsg, or any
				// other value (Result.None in Converting), which means nothing was found to
				// convert.
				if (result == Result.Success)
				{
					CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ConvertComplete, CMessageDlg.MsgSubCode.NONE);
				}
				else if (result == Result.Fail)
				{
					CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ConvertFailed, errMsg.SubCode, errMsg.DetailMsg);
				}
				else
				{
					// フォルダ選択したフォルダにデータが無い場合
					CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ConvertTargetNotExist, CMessageDlg.MsgSubCode.NONE);
				}
			}
			catch (Exception ex)
			{//ここには来ないはず
				CMessageDlg.ShowMessageDialog(null, CMessageDlg.MsgName.ConvertFailed,
					CMessageDlg.MsgSubCode.CONVERTING_EXCEPT, MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
			}
			finally
			{
				// DoEvents is called before re-enabling, presumably so clicks queued while the
				// form was disabled do not start another conversion.
				Application.DoEvents();
				this.Enabled = true;
			}
		}

		#endregion <<<イベント>>>

		#region <<<プライベートメソッド>>>

		/// <summary>
		/// 変換処理の前処理.
		/// </summary>
		/// <returns></returns>
		private bool PreConvertCheck()
		{
			// フォルダパス（IMPORT）未入力チェック
			if (txtBoxImportFolder.Text == ProgramBase.TextImportFolderInitialValue)
			{
				// The checks stop at the first problem in this order: unset source, unset
				// destination, missing source, missing destination, then access rights for each.
				// Only one message is shown per click.
				CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ImportFolderNotSet, CMessageDlg.MsgSubCode.NONE);
				return false;
			}

			// フォルダパス（EXPORT）未入力チェック
			if (txtBoxExportFolder.Text == ProgramBase.TextExportFolderInitialValue)
			{
				CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ExportFolderNotSet, CMessageDlg.MsgSubCode.NONE);
				return false;
			}

			// フォルダパス（IMPORT）存在チェック
			if (!Directory.Exists(ProgramBase.FolderPathImport))
			{
				CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ImportFolderNotExist, CMessageDlg.MsgSubCode.NONE);
				return false;
			}

			// フォルダパス（EXPORT）存在チェック
			if (!Directory.Exists(ProgramBase.FolderPathExport))
			{
				CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ExportFolderNotExist, CMessageDlg.MsgSubCode.NONE);
				return false;
			}

			// errMessage is shared by both access checks; it is passed to the dialog only when the
			// matching check fails.
			string errMessage = string.Empty;

			// フォルダのアクセス権限チェック（IMPORT）
			if (!Function.IsFolderAcessPermissionCheck(ProgramBase.FolderPathImport, ref errMessage))
			{
				CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ImportFolderNotAccessRights, CMessageDlg.MsgSubCode.NONE, errMessage);
				return false;
			}

			// フォルダのアクセス権限チェック（EXPORT）
			if (!Function.IsFolderAcessPermissionCheck(ProgramBase.FolderPathExport, ref errMessage))
			{
				CMessageDlg.ShowMessageDialog(this, CMessageDlg.MsgName.ExportFolderNotAccessRights, CMessageDlg.MsgSubCode.NONE, errMessage);
				return false;
			}
				
			return true;
		}

		/// <summary>
		/// 変換処理
		/// </summary>
		public Result Converting(ref ErrMessage errMsg)
		{
			// Runs on the worker task, so the dialogs here are shown with no owner window.
			Result result = Result.Success;
			try
			{
				// 変換開始通知表示
				CMessageDlg.ShowMessageDialog(null, CMessageDlg.MsgName.ConvertStart, CMessageDlg.MsgSubCode.INFO);

				// 変換クラスのインスタンス
				using (CConvertLogic convLogic = new CConvertLogic())
				{
					
					// Defaults matter: if the .atp step returns None, retAudio stays true, the
					// per-file audio step is skipped and the synthetic step still runs.
					Result retAtp = Result.Success;
					bool retAudio = true;
					Result retSynthetic = Result.Success;
					
					//単純結合を先に処理する.
					retAtp = convLogic.ConvertAtpFile(ref errMsg);
					// Fail from the .atp step ends the whole conversion. The using block still
					// disposes convLogic on the early return.
					if (retAtp != Result.Fail)
					{
						if (retAtp == Result.Success)
						{
							//AtpとWAVからのAT4000Nデータ作成を行うので逐次ファイル処理
							retAudio = convLogic.ConvertAudioFile(ref errMsg);
						}


					}
					else
					{
						//エラー終了
						return retAtp;
					}
					
					// A false result from the per-file audio step ends the conversion as Fail
					// without running the synthetic step.
					if(retAudio)
					{
						//AtpとWAVからのAT4000Nデータ作成
						retSynthetic = convLogic.ConvertAudioSyntheticFile(ref errMsg);
						if (retSynthetic == Result.Fail)
						{
							//エラー終了
							return retSynthetic;
						}
					}
					else
					{
						//Waveとの逐次結合でエラーになったので終了
						return Result.Fail;
					}
					//処理正常判定
					if ((retAtp == Result.None)
						&& (retSynthetic == Result.None)
						)
					{
						// None is reported only when both the .atp step and the synthetic step
						// found nothing. For example, .atp None with synthetic Success gives
						// Success.
						result = Result.None;
					}
					else
					{
						result = Result.Success;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception becomes Fail with the CONVERTING_EXCEPT sub code, so
				// btnConvert_Click shows it through the normal failure dialog.
				result = Result.Fail;
				errMsg.Set(CMessageDlg.MsgName.ConvertFailed,
					CMessageDlg.MsgSubCode.CONVERTING_EXCEPT,
					MethodBase.GetCurrentMethod().Name + "() -> Reason: " + ex.Message);
			}

			return result;
		}


		/// <summary>
		/// フォルダ選択ダイアログ
		/// </summary>
		/// <param name="folderPath">選択したフォルダの格納パス</param>
		/// <param name="mode">0: Import, 1: Export</param>
		/// <returns></returns>
		private DialogResult ShowFolderBroserDialog(ref string folderPath, SelectFolderType mode)
		{
			// The initial value is always replaced by ShowDialog's result.
			DialogResult dr = DialogResult.Abort;

			// フォルダ選択ダイアログ
			using (FolderBrowserDialog fbd = new FolderBrowserDialog())
			{
				// The source dialog hides the new-folder button, because the source folder must
				// already contain data. The destination dialog shows it, so a new output folder
				// can be created.
				fbd.RootFolder = Environment.SpecialFolder.Desktop;

				// インポートエリアに配置された参照ボタン押下時
				if (mode == SelectFolderType.Import)
				{
					// ダイアログの説明文
					fbd.Description = ProgramBase.TextImportFolderInitialValue;

					// 新しいフォルダボタンの表示
					fbd.ShowNewFolderButton = false;

					// 前回ラスト起動時に選択したフォルダ格納パスが記録されている場合、初期値として表示
					if (!string.IsNullOrEmpty(Properties.Settings.Default.ImportFolderPathHistory))
					{
						// The saved history is preferred. Otherwise the dialog opens at the
						// ProgramBase path, which is empty or null until a folder has been chosen.
						fbd.SelectedPath = Properties.Settings.Default.ImportFolderPathHistory;
					}
					// 前回ラスト起動時に選択したフォルダ格納パスが記録されていない場合、初期値を表示
					else
					{
						fbd.SelectedPath = SelectFolderPathImport;
					}
				}
				// エキスポートエリアに配置された参照ボタン押下時
				else if (mode == SelectFolderType.Export)
				{
					// ダイアログの説明文
					fbd.Description = ProgramBase.TextExportFolderInitialValue;

					// 新しいフォルダボタンの表示
					fbd.ShowNewFolderButton = true;

					// 前回ラスト起動時に選択したフォルダ格納パスが記録されている場合、初期値として表示
					if (!string.IsNullOrEmpty(Properties.Settings.Default.ExportFolderPathHistory))
					{
						fbd.SelectedPath = Properties.Settings.Default.ExportFolderPathHistory;
					}
					// 前回ラスト起動時に選択したフォルダ格納パスが記録されていない場合、初期値を表示
					else
					{
						fbd.SelectedPath = SelectFolderPathExport;
					}
				}

				// OKボタン押下時、選択したフォルダ格納パスを表示
				dr = fbd.ShowDialog();
				// folderPath is changed only on OK, so a cancel leaves the caller's empty string
				// and the caller returns without changes.
				if (dr == DialogResult.OK)
				{
					folderPath = fbd.SelectedPath;
				}
			}
			return dr;
		}

		#endregion <<<プライベートメソッド>>>


		protected override void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls do nothing, so components and the base form
			// are disposed only once.
			if (!IsDisposedValue)
			{
				// Components are disposed only on an explicit Dispose; the base form is still told
				// which case it is.
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
				}

				base.Dispose(disposing);
				IsDisposedValue = true;
			}
		}
	}
}
