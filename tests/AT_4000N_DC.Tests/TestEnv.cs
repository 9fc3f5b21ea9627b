using System;
using System.IO;
using System.Threading;
using AppCommon.Base;
using AppCommon.Logic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AT_4000N_DC.Tests
{
    /// <summary>
    /// Folders, sample files and the UI thread for the tests. The program keeps its state in
    /// statics (ProgramBase, LocalData, Settings), so tests run one at a time.
    /// </summary>
    internal static class TestEnv
    {
        /// <summary>../shared/testdata beside the checkout.</summary>
        public static readonly string TestData = FindTestData();

        /// <summary>The folder that the program's log file is written to.</summary>
        public static readonly string LogFolder;

        static TestEnv()
        {
            // As Program.Main names it; the log goes to a folder of the test run rather than the
            // user's own.
            LocalData.LogName = "log";
            LogFolder = NewFolder();
            Properties.Settings.Default.LogFolderPath = LogFolder;
        }

        private static string FindTestData()
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "shared", "testdata");
                if (Directory.Exists(path))
                {
                    return path;
                }
            }
            throw new DirectoryNotFoundException("shared/testdata");
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "at4000n-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>A source folder holding copies of the named test data files.</summary>
        public static string SourceWith(params string[] files)
        {
            string folder = NewFolder();
            foreach (string file in files)
            {
                File.Copy(Path.Combine(TestData, file), Path.Combine(folder, file));
            }
            return folder;
        }

        /// <summary>
        /// Runs frmMain.Converting as btnConvert_Click does, after its checks, and points
        /// LocalData at the destination so the program's table classes read the result.
        /// </summary>
        public static Result Convert(string source, string destination, out ErrMessage errMsg)
        {
            LocalData.DataFolderPath = destination;
            ProgramBase.FolderPathImport = source;
            ProgramBase.FolderPathExport = destination;
            ErrMessage err = new ErrMessage();
            Result result = Result.None;
            OnUiThread(() =>
            {
                using (var form = new frmMain())
                {
                    result = form.Converting(ref err);
                }
            });
            errMsg = err;
            return result;
        }

        /// <summary>Runs the action on a thread of its own, as the program's UI thread.</summary>
        public static void OnUiThread(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }
    }
}
