/*
 * Drives the main window on a UI thread and checks that it shows and remembers the source and
 * destination folders. Each test seeds Properties.Settings and ProgramBase. A WinForms timer then
 * acts on the window or dialog while the code under test blocks in a message loop. Reloading the
 * settings afterwards confirms that a chosen folder was saved, not only set in memory.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AppCommon.Base;
using Xunit;

namespace AT_4000N_DC.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartShowsTheRememberedFoldersAndLogsStartAndEnd()
        {
            string import = TestEnv.NewFolder();
            string export = TestEnv.NewFolder();
            // The history settings are what the window shows at start, so the test can compare
            // them with the folder boxes.
            Properties.Settings.Default.ImportFolderPathHistory = import;
            Properties.Settings.Default.ExportFolderPathHistory = export;
            string[] shown = null;

            TestEnv.OnUiThread(() =>
            {
                // Program.Main runs the main window until the timer has read and closed it.
                var timer = new Timer { Interval = 100 };
                // The tick returns early until the window exists and is visible, because the entry
                // point creates it only after Invoke starts.
                timer.Tick += (sender, e) =>
                {
                    frmMain form = Application.OpenForms.OfType<frmMain>().FirstOrDefault();
                    if (form == null || !form.Visible)
                    {
                        return;
                    }
                    timer.Stop();
                    shown = new[] { "txtBoxImportFolder", "txtBoxExportFolder", "lblVer" }
                        .Select(name => form.Controls.Find(name, true).Single().Text).ToArray();
                    form.Close();
                };
                timer.Start();
                // Invoking the assembly's entry point runs the program's Main. It returns only
                // after the timer closes the window, so both start and end get logged.
                typeof(frmMain).Assembly.EntryPoint.Invoke(null, null);
            });

            Assert.Equal(new[] { import, export }, shown.Take(2));
            // The version label reads "Ver." followed by four dot-separated numbers.
            Assert.Matches(@"^Ver\.\d+\.\d+\.\d+\.\d+$", shown[2]);
            Assert.Equal(import, ProgramBase.FolderPathImport);
            Assert.Equal(export, ProgramBase.FolderPathExport);
            // The program log is the file named "log" in the test log folder, read as Shift_JIS.
            string log = File.ReadAllText(Path.Combine(TestEnv.LogFolder, "log"), Encoding.GetEncoding("Shift_JIS"));
            Assert.Contains("アプリケーション起動", log);
            Assert.Contains("アプリケーション終了", log);
        }

        [Fact]
        public void ChoosingTheSourceFolderShowsAndRemembersIt()
        {
            string folder = TestEnv.NewFolder();
            // Clearing the history first means the reloaded value below can only come from the
            // click.
            Properties.Settings.Default.ImportFolderPathHistory = "";
            ProgramBase.FolderPathImport = folder;

            TextBox box = ClickAndAnswer("btnRefImportFolder", "txtBoxImportFolder", "OK");

            Assert.Equal(folder, box.Text);
            Assert.NotEqual(Color.Gray, box.ForeColor);
            Assert.Equal(folder, ProgramBase.FolderPathImport);
            // Reload rereads the stored settings, so the check fails if the value was only set in
            // memory.
            Properties.Settings.Default.Reload();
            Assert.Equal(folder, Properties.Settings.Default.ImportFolderPathHistory);
        }

        [Fact]
        public void ChoosingTheDestinationFolderShowsAndRemembersIt()
        {
            string folder = TestEnv.NewFolder();
            Properties.Settings.Default.ExportFolderPathHistory = "";
            ProgramBase.FolderPathExport = folder;

            TextBox box = ClickAndAnswer("btnRefExportFolder", "txtBoxExportFolder", "OK");

            Assert.Equal(folder, box.Text);
            Assert.Equal(folder, ProgramBase.FolderPathExport);
            Properties.Settings.Default.Reload();
            Assert.Equal(folder, Properties.Settings.Default.ExportFolderPathHistory);
        }

        [Fact]
        public void CancellingTheFolderDialogChangesNothing()
        {
            Properties.Settings.Default.ImportFolderPathHistory = "";
            ProgramBase.FolderPathImport = TestEnv.NewFolder();

            TextBox box = ClickAndAnswer("btnRefImportFolder", "txtBoxImportFolder", "Cancel");

            // After Cancel the box keeps its placeholder text, shown in gray, and nothing is
            // saved.
            Assert.Equal(ProgramBase.TextImportFolderInitialValue, box.Text);
            Assert.Equal(Color.Gray, box.ForeColor);
            Assert.Equal("", Properties.Settings.Default.ImportFolderPathHistory);
        }

        [Fact]
        public void TheAccessCheckPassesFoldersWithoutAccessRulesAndStillFailsOtherErrors()
        {
            string errMessage = "";
            Assert.True(AppCommon.Logic.Function.IsFolderAcessPermissionCheck(TestEnv.NewFolder(), ref errMessage), errMessage);
            // A folder that does not exist fails the check and leaves an error text.
            Assert.False(AppCommon.Logic.Function.IsFolderAcessPermissionCheck("missing", ref errMessage));
            Assert.NotEqual("", errMessage);
        }

        /// <summary>
        /// Shows frmMain, clicks a 参照 button and answers the folder dialog with the named button
        /// from a timer on the UI thread; returns the folder box.
        /// </summary>
        private static TextBox ClickAndAnswer(string button, string box, string answer)
        {
            TextBox result = null;
            // PerformClick blocks inside the dialog's modal loop. The timer keeps ticking in that
            // loop, finds the first open form other than the main window, and clicks the button
            // whose text matches answer.
            TestEnv.OnUiThread(() =>
            {
                var form = new frmMain();
                form.Show();
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                    if (dialog != null)
                    {
                        timer.Stop();
                        dialog.Controls.OfType<Button>().Single(b => b.Text == answer).PerformClick();
                    }
                };
                timer.Start();
                ((Button)form.Controls.Find(button, true).Single()).PerformClick();
                // The box is read only after the dialog has closed and the click has returned.
                result = (TextBox)form.Controls.Find(box, true).Single();
                form.Close();
            });
            return result;
        }
    }
}
