/*
 * Converts sample .atp files into the destination database, then checks the tables produced, how
 * the table classes open and close their connections, and how bad input is refused.
 * TestEnv.Convert runs one conversion and returns its Result and error. The table classes are then
 * created without a path and read the database the conversion just produced. OpenConnections
 * compares SQLite's process-wide open and close counters, so a connection left open shows up as a
 * difference.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using AppCommon.Base;
using AppCommon.Database;
using AppCommon.Logic;
using Common.Database;
using Common.Database.Entities;
using Xunit;

namespace AT_4000N_DC.Tests
{
    public class ScheduleConversionTests
    {
        [Fact]
        public void SampleAtpBecomesTheDestinationDatabase()
        {
            string destination = TestEnv.NewFolder();
            Result result = TestEnv.Convert(TestEnv.SourceWith("sample.atp"), destination, out ErrMessage err);

            Assert.True(result == Result.Success, err.SubCode + " " + err.DetailMsg);
            // A successful conversion removes its temporary copy of the source from the
            // destination.
            Assert.False(File.Exists(Path.Combine(destination, "temp.atp")));

            var lines = new List<TAB_LINE>();
            Assert.True(new CDbTable_Line().ReadTable(ref lines));
            TAB_LINE line = Assert.Single(lines);
            Assert.Equal(new[] { 9, 0, 1, 600, 0 }, new[] { line.BellCount, line.NumberDisplay, line.Cpc, line.CpcDeley, line.DpMisStartCheck });

            var steps = new List<TAB_DAYSTEP>();
            Assert.True(new CDbTable_DayStep().ReadDayStepTbl(ref steps));
            // Each entry reads as pattern, start time and channel, sorted by minutes from
            // midnight. For example, "1 8:30 1" is pattern 1 switching to channel 1 at minute 510,
            // and each pattern with steps begins with a 0:00 step on channel 0.
            Assert.Equal(new[] { "1 0:0 0", "1 8:30 1", "1 17:0 2", "2 0:0 0", "2 9:15 3", "10 0:0 0", "10 10:0 10", "10 12:0 11" },
                steps.OrderBy(x => x.PatternId).ThenBy(x => x.StartHour * 60 + x.StartMinute)
                     .Select(x => $"{x.PatternId} {x.StartHour}:{x.StartMinute} {x.MessageChannelId}"));

            var patterns = new List<TAB_DAYPATTERN>();
            Assert.True(new CDbTable_DayPattern().ReadDayPatternTbl(ref patterns));
            Assert.Equal(21, patterns.Count);
            Assert.Equal("年末年始の特別営業", patterns.Single(x => x.PatternId == 10).PatternName);
            Assert.Equal("特Ｄ", patterns.Single(x => x.PatternId == 12).PatternName);
            // Only patterns 1, 2 and 10 have steps above, and only they have StepFlag set.
            Assert.Equal(new[] { 1, 2, 10 }, patterns.Where(x => x.StepFlag == 1).Select(x => x.PatternId));
            // Weekdays and the holiday are used, and of the others only the patterns of future dates.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 10, 11 }, patterns.Where(x => x.UseFlag == 1).Select(x => x.PatternId));

            var messages = new List<TAB_MESSAGE>();
            Assert.True(new CDbTable_Message().ReadMessageTbl(ref messages));
            TAB_MESSAGE special = messages.Single(x => x.ChannelNum == 21);
            Assert.Equal("年末年始のご案内です", special.ChannelName);
            Assert.Equal(1, special.UseFlag);
            Assert.Equal(1, messages.Single(x => x.ChannelNum == 0).UseFlag);
            Assert.Equal("保留", messages.Single(x => x.ChannelNum == 23).ChannelName);
            Assert.Equal(new[] { 0, 1, 2, 3, 21 }, messages.Where(x => x.UseFlag == 1).Select(x => x.ChannelNum).OrderBy(x => x));

            var holidays = new List<TAB_HOLIDAY>();
            Assert.True(new CDbTable_Holiday().ReadHolidayTbl(ref holidays));
            // The same three holidays are written under both category 1 and category 2.
            Assert.Equal(new[] { "1 1/1 元日", "1 2/11 建国記念の日", "1 5/3 憲法記念日", "2 1/1 元日", "2 2/11 建国記念の日", "2 5/3 憲法記念日" },
                holidays.OrderBy(x => x.Category).ThenBy(x => x.Month).Select(x => $"{x.Category} {x.Month}/{x.Day} {x.Name}"));

            var years = new List<TAB_YEAR>();
            Assert.True(new CDbTable_Year().ReadYearTbl(ref years));
            // The priority 1 rows map each day, from 1 = Sunday to 7 = Saturday, to the pattern
            // with the same number.
            Assert.Equal(Enumerable.Range(1, 7).Select(x => $"{x}:{x}"), years.Where(x => x.Priority == 1).OrderBy(x => x.Week).Select(x => $"{x.Week}:{x.PatternId}"));
            Assert.Equal(8, years.Single(x => x.Priority == 3).PatternId);
            // The priority 6 rows are the single dates, each with its date as full-width text in
            // Comment.
            Assert.Equal(new[] { "2030/12/29 10 ２０３０年１２月２９日", "2030/12/30 10 ２０３０年１２月３０日", "2031/1/2 11 ２０３１年１月２日" },
                years.Where(x => x.Priority == 6).OrderBy(x => x.Year * 10000 + x.Month * 100 + x.Day)
                     .Select(x => $"{x.Year}/{x.Month}/{x.Day} {x.PatternId} {x.Comment}"));
            // 7 weekday rows + 1 holiday row + 3 single dates = 11.
            Assert.Equal(11, years.Count);

            var settings = new List<TAB_SETTING>();
            // An empty key name reads every key of the Base section; compare the read with a key
            // name further down, which returns a single row.
            Assert.True(new CDbTable_Setting().ReadSystemSetting(ref settings, "Base", ""));
            Assert.Equal("1234", settings.Single(x => x.KeyName == "PassNumber").KeyValue);
            Assert.Equal("3", settings.Single(x => x.KeyName == "MessageTime").KeyValue);
            Assert.Equal("1", settings.Single(x => x.KeyName == "MessageInterval").KeyValue);
            Assert.Equal("1", settings.Single(x => x.KeyName == "HolidayInLieu").KeyValue);
        }

        /// <summary>Connections opened and not yet closed, in this process.</summary>
        private static long OpenConnections => SQLiteConnection.OpenCount - SQLiteConnection.CloseCount;

        [Fact]
        public void LookupsOnTheirOwnConnectionReadTheConvertedTablesAndCloseIt()
        {
            Assert.Equal(Result.Success, TestEnv.Convert(TestEnv.SourceWith("sample.atp"), TestEnv.NewFolder(), out ErrMessage _));
            var years = new List<TAB_YEAR>();
            Assert.True(new CDbTable_Year().ReadYearTbl(ref years));
            // The count is taken after one read, so that only the lookups below are measured.
            long open = OpenConnections;

            // Find(1) returns all 21 patterns, with ids 0 to 20.
            Assert.Equal(Enumerable.Range(0, 21), new CDbTable_DayPattern().Find(1).Select(x => x.PatternId));
            Assert.Equal("年末年始の特別営業", new CDbTable_DayPattern().GetPatternInfo(1, 10).PatternName);
            Assert.Equal(21, new CDbTable_DayPattern().GetPatternInfo(1).Count);
            Assert.Equal(new[] { "0:0 0", "8:30 1", "17:0 2" }, new CDbTable_DayStep().GetDayStepInfo(1, 1).Select(x => $"{x.StartHour}:{x.StartMinute} {x.MessageChannelId}"));
            Assert.Equal(3, new CDbTable_DayStep().GetDayStepCount(1, 1));
            Assert.Equal(new[] { "元日", "建国記念の日", "憲法記念日" }, new CDbTable_Holiday().Find((AppCommon.HolidayCategory)2).Select(x => x.Name));
            Assert.True(new CDbTable_Holiday().Exist(2, 11));
            Assert.Equal(11, new CDbTable_Year().Find(1).Count);
            Assert.True(new CDbTable_Year().Exist(years[0]));
            Assert.NotNull(new CDbTable_Setting().GetFixedPatternName());
            // Each call opens a connection of its own, even on the same instance.
            using (var table = new CDbTable_Message())
            {
                // The second row has no name, and after the read below it shows as an empty name
                // (the double space in "6  1").
                table.UpdateChannelNameAndUseFlag(new List<TAB_MESSAGE> { new TAB_MESSAGE { ChannelNum = 5, ChannelName = "五", UseFlag = 1 } });
                table.UpdateChannelNameAndUseFlag(new List<TAB_MESSAGE> { new TAB_MESSAGE { ChannelNum = 6, UseFlag = 1 } });
                Assert.Null(table.ErrorMessage);
            }

            // An unchanged count shows that every lookup and update closed the connection it
            // opened.
            Assert.Equal(open, OpenConnections);
            var messages = new List<TAB_MESSAGE>();
            // Reads two rows, starting at channel 5.
            Assert.True(new CDbTable_Message().ReadMessageTbl(ref messages, 5, 2));
            Assert.Equal(new[] { "5 五 1", "6  1" }, messages.Select(x => $"{x.ChannelNum} {x.ChannelName} {x.UseFlag}"));
        }

        [Fact]
        public void AFailedRangeQueryReturnsFalseAndASharedConnectionStaysOpen()
        {
            // A database without the message table, as a query that throws.
            LocalData.DataFolderPath = TestEnv.NewFolder();
            long open = OpenConnections;
            var messages = new List<TAB_MESSAGE>();
            var table = new CDbTable_Message();
            // The query throws because the table is missing. The method turns that into false plus
            // an ErrorMessage, and the unchanged count below shows it still closed its connection.
            Assert.False(table.ReadMessageTbl(ref messages, 1, 3));
            Assert.NotNull(table.ErrorMessage);
            Assert.Equal(open, OpenConnections);

            Assert.Equal(Result.Success, TestEnv.Convert(TestEnv.SourceWith("sample.atp"), TestEnv.NewFolder(), out ErrMessage _));
            // A CSqLite passed to the table classes is shared: they use it and leave it open for
            // the next call.
            using (var db = new CSqLite())
            {
                Assert.True(db.Open());
                Assert.NotNull(new CDbTable_Setting(db).GetFixedPatternName());
                Assert.Equal(ConnectionState.Open, db.Conn.State);
                var settings = new List<TAB_SETTING>();
                // With a key name given, the read returns only that key's row.
                Assert.True(new CDbTable_Setting(db).ReadSystemSetting(ref settings, "Base", "PassNumber"));
                Assert.Equal("1234", Assert.Single(settings).KeyValue);
            }
        }

        [Fact]
        public void BackupFlagLeavesTheHolidayPatternUnusedAndHolidayInLieuOff()
        {
            string destination = TestEnv.NewFolder();
            // Compared with sample.atp, the backup variant leaves holiday pattern 8 unused, writes
            // no priority 3 row and sets HolidayInLieu to 0.
            Assert.Equal(Result.Success, TestEnv.Convert(TestEnv.SourceWith("sample-backup.atp"), destination, out ErrMessage _));

            var patterns = new List<TAB_DAYPATTERN>();
            Assert.True(new CDbTable_DayPattern().ReadDayPatternTbl(ref patterns));
            Assert.Equal(0, patterns.Single(x => x.PatternId == 8).UseFlag);
            var years = new List<TAB_YEAR>();
            Assert.True(new CDbTable_Year().ReadYearTbl(ref years));
            Assert.DoesNotContain(years, x => x.Priority == 3);
            var settings = new List<TAB_SETTING>();
            Assert.True(new CDbTable_Setting().ReadSystemSetting(ref settings, "Base", "HolidayInLieu"));
            Assert.Equal("0", Assert.Single(settings).KeyValue);
        }

        [Fact]
        public void OnlyOneAtpFileIsConverted()
        {
            string source = TestEnv.SourceWith("sample.atp", "sample-backup.atp");
            string destination = TestEnv.NewFolder();

            // Two .atp files in the source are refused before anything is written, so the
            // destination stays empty.
            Assert.Equal(Result.Fail, TestEnv.Convert(source, destination, out ErrMessage err));
            Assert.Equal(CMessageDlg.MsgSubCode.ATP_TWO_FILE, err.SubCode);
            Assert.Empty(Directory.GetFiles(destination));

            // An empty source folder gives Result.None rather than Fail, and also writes nothing.
            Assert.Equal(Result.None, TestEnv.Convert(TestEnv.NewFolder(), destination, out err));
            Assert.Empty(Directory.GetFiles(destination));
        }

        [Fact]
        public void AWrongHeaderOrDatabaseLeavesNoDatabaseBehind()
        {
            byte[] sample = File.ReadAllBytes(Path.Combine(TestEnv.TestData, "sample.atp"));
            var cases = new[]
            {
                // product code, type code, then a good header before something that is no database
                (Offset: 0, Bytes: new byte[] { (byte)'X' }, SubCode: CMessageDlg.MsgSubCode.ATP_HEADER_CHECK),
                (Offset: 8, Bytes: new byte[] { (byte)'X' }, SubCode: CMessageDlg.MsgSubCode.ATP_HEADER_CHECK),
                (Offset: 64, Bytes: new byte[4096], SubCode: CMessageDlg.MsgSubCode.ATP_READ_FAIL),
            };
            foreach (var c in cases)
            {
                // Each case corrupts a fresh copy of the sample, so damage from one case does not
                // carry into the next.
                byte[] atp = (byte[])sample.Clone();
                c.Bytes.CopyTo(atp, c.Offset);
                string source = TestEnv.NewFolder();
                File.WriteAllBytes(Path.Combine(source, "broken.atp"), atp);
                string destination = TestEnv.NewFolder();

                Assert.Equal(Result.Fail, TestEnv.Convert(source, destination, out ErrMessage err));
                Assert.Equal(c.SubCode, err.SubCode);
                // Every rejected input, including the one whose header passes, leaves the
                // destination folder empty.
                Assert.Empty(Directory.GetFiles(destination));
            }
        }
    }
}
