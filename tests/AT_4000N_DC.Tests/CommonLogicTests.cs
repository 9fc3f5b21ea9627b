/*
 * Checks log rotation in CLogFile and the byte-based slicing of Function.LeftB and Function.MidB.
 */
using System.IO;
using System.Text;
using AppCommon.Base;
using Common.Base;
using Common.Logic;
using Xunit;

namespace AT_4000N_DC.Tests
{
    public class CommonLogicTests
    {
        [Fact]
        public void AFullLogWhoseNameHasAnExtensionIsRotated()
        {
            string log = Path.Combine(TestEnv.LogFolder, "rotate.log");
            string saved = LocalData.LogName;
            LocalData.LogName = "rotate.log";
            try
            {
                // A 1 MiB log (1048576 bytes) makes the next write move the whole file to
                // rotate.01, with a number in place of the extension, and then start a new log.
                File.WriteAllBytes(log, new byte[1048576]);

                CLogFile.Info("after the rotation");

                Assert.Equal(1048576, new FileInfo(Path.Combine(TestEnv.LogFolder, "rotate.01")).Length);
                Assert.Contains(",after the rotation,", File.ReadAllText(log, Encoding.GetEncoding("Shift_JIS")));
            }
            finally
            {
                LocalData.LogName = saved;
            }
        }

        [Fact]
        public void AByteSliceLongerThanTheTextKeepsTheWholeText()
        {
            // The expected values imply three bytes per character: 6 bytes keep あい, and byte 4,
            // counting from 1, is where い begins.
            Assert.Equal("あいう", Function.LeftB("あいう", 20));
            Assert.Equal("いう", Function.MidB("あいう", 4, 20));
            Assert.Equal("あい", Function.LeftB("あいう", 6));
        }
    }
}
