/*
 * Checks the conversion of the voice-synthesis data: a SQLite settings database with rows in
 * section Obnovik, a Shift_JIS dictionary CSV and a sentence XML. Each test builds these in a
 * fresh source folder and runs TestEnv.Convert. It then reads at-4000n_voice.db through CSqLite
 * and CDbTable_Setting, and compares the copied and rewritten files. The cases cover clamping of
 * values, the byte-exact dictionary copy, replacement of all twelve templates, refusal when the
 * database is absent, and failure with too few templates.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using AppCommon.Logic;
using Common.Database;
using Common.Database.Entities;
using Xunit;

namespace AT_4000N_DC.Tests
{
    public class VoiceSyntheticConversionTests
    {
        /// <summary>
        /// Two word,reading lines with CRLF endings. Because the output is compared byte for byte,
        /// both the encoding and the line ends must pass through unchanged.
        /// </summary>
        private static readonly byte[] Dictionary = Encoding.GetEncoding("Shift_JIS").GetBytes("単語,たんご\r\n音声,おんせい\r\n");

        /// <summary>The source device's settings database: plain SQLite, section Obnovik.</summary>
        private static void WriteSettings(string folder, Dictionary<string, int> values)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "at-d39s.db")))
            {
                connection.Open();
                // The primary key on (Section, KeyName) allows each key only once per section.
                new SQLiteCommand("CREATE TABLE t_Setting (Section VarChar(20) NOT NULL, KeyName VarChar(20) NOT NULL, KeyValue VarChar(256) NOT NULL, DefaultValue VarChar(256) NOT NULL, PRIMARY KEY (Section, KeyName))", connection).ExecuteNonQuery();
                foreach (var value in values)
                {
                    // The same value fills KeyValue and DefaultValue, stored as text.
                    var insert = new SQLiteCommand("INSERT INTO t_Setting VALUES ('Obnovik', @key, @value, @value)", connection);
                    insert.Parameters.AddWithValue("@key", value.Key);
                    insert.Parameters.AddWithValue("@value", value.Value.ToString());
                    insert.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Templates numbered 1..count, each with a pause tag into its old message.</summary>
        private static XDocument Sentences(int count)
        {
            // Each Sentence carries a pause tag at index 3, so the test can tell whether the old
            // tags survive conversion.
            return new XDocument(new XElement("VoiceCreateSentence",
                new XElement("Template", Enumerable.Range(1, count).Select(n =>
                    new XElement("Sentence", new XAttribute("number", n), new XAttribute("title", "old" + n), new XElement("Message", "old message " + n),
                        new XElement("VTMLTag", new XAttribute("tag", "VTML_PAUSE"), new XAttribute("insertIndex", 3), new XAttribute("endIndex", 3))))),
                new XElement("UserSentence")));
        }

        [Fact]
        public void SettingsDictionaryAndSentencesAreConverted()
        {
            string source = TestEnv.NewFolder();
            // Speed 500 should become 400, Volume 20 should become 50, PouseLong 20000 should
            // become 10000 and PouseMiddle 5 should become 10. Pitch 120 and PouseShort 300 are
            // already in range.
            WriteSettings(source, new Dictionary<string, int>
            {
                ["Speed"] = 500, ["Volume"] = 20, ["Pitch"] = 120, ["PouseLong"] = 20000, ["PouseMiddle"] = 5, ["PouseShort"] = 300,
            });
            File.WriteAllBytes(Path.Combine(source, "VoiceCreateDic.csv"), Dictionary);
            // Twelve templates whose titles and messages are all expected to be replaced.
            Sentences(12).Save(Path.Combine(source, "VoiceSentence.xml"));
            string destination = TestEnv.NewFolder();

            Result result = TestEnv.Convert(source, destination, out ErrMessage err);

            Assert.True(result == Result.Success, err.SubCode + " " + err.DetailMsg);
            var settings = new List<TAB_SETTING>();
            using (var db = new CSqLite())
            {
                Assert.True(db.OpenSrc(Path.Combine(destination, "at-4000n_voice.db")));
                Assert.True(new CDbTable_Setting(db).ReadSystemSetting(ref settings, "Obnovik", ""));
            }
            // Clamped to 50..400, 50..250, 50..200 and 10..10000.
            Assert.Equal(new[] { "Pitch 120", "PouseLong 10000", "PouseMiddle 10", "PouseShort 300", "Speed 400", "Volume 50" },
                settings.Select(x => x.KeyName + " " + x.KeyValue).OrderBy(x => x));
            Assert.Equal(Dictionary, File.ReadAllBytes(Path.Combine(destination, "VoiceCreateDic.csv")));

            XElement[] sentences = XDocument.Load(Path.Combine(destination, "VoiceSentence.xml")).Descendants("Sentence").ToArray();
            Assert.Equal(new[] { "業務終了　A", "業務終了　B", "土日祝日　A", "土日祝日　B", "夏期休暇　A", "夏期休暇　B", "年末年始　A", "年末年始　B", "社員研修", "臨時休業", "挨拶メッセージ", "終了メッセージ" },
                sentences.Select(x => x.Attribute("title").Value));
            // Indexes 10 and 11 are templates 11 and 12, the only ones with a new message checked
            // here.
            Assert.Equal("はい、○○会社でございます。", sentences[10].Element("Message").Value);
            Assert.Equal("お電話ありがとうございました。", sentences[11].Element("Message").Value);
            // The old tags are gone; one pause tag after the first sentence of templates 3 to 10.
            Assert.Equal(new[] { "", "", "40", "40", "42", "42", "42", "42", "42", "42", "", "" },
                sentences.Select(x => string.Join(" ", x.Elements("VTMLTag").Select(tag => (string)tag.Attribute("insertIndex")))));
        }

        [Fact]
        public void DictionaryOrSentencesWithoutTheSettingsDatabaseAreRefused()
        {
            // Each file is tried alone, with no at-d39s.db beside it.
            foreach (string file in new[] { "VoiceCreateDic.csv", "VoiceSentence.xml" })
            {
                string source = TestEnv.NewFolder();
                File.WriteAllBytes(Path.Combine(source, file), Dictionary);
                string destination = TestEnv.NewFolder();

                Assert.Equal(Result.Fail, TestEnv.Convert(source, destination, out ErrMessage err));
                Assert.Equal(CMessageDlg.MsgSubCode.ASYN_NOT_EXIST_DB, err.SubCode);
                // Only the top level of the destination is checked, since GetFiles is not
                // recursive.
                Assert.Empty(Directory.GetFiles(destination));
            }
        }

        [Fact]
        public void ASentenceFileWithoutTheTwelveTemplatesIsNotLeftBehind()
        {
            string source = TestEnv.NewFolder();
            // Every value is within its range, so only the template count can make the run fail.
            WriteSettings(source, new Dictionary<string, int>
            {
                ["Speed"] = 100, ["Volume"] = 100, ["Pitch"] = 100, ["PouseLong"] = 800, ["PouseMiddle"] = 500, ["PouseShort"] = 300,
            });
            // Eleven templates, one short of the twelve the conversion replaces.
            Sentences(11).Save(Path.Combine(source, "VoiceSentence.xml"));
            string destination = TestEnv.NewFolder();

            Assert.Equal(Result.Fail, TestEnv.Convert(source, destination, out ErrMessage err));
            Assert.Equal(CMessageDlg.MsgSubCode.ASYN_REPLACE_FAIL_TEMPLATE, err.SubCode);
            Assert.False(File.Exists(Path.Combine(destination, "VoiceSentence.xml")));
        }
    }
}
