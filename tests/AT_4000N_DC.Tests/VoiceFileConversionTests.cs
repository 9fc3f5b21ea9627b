/*
 * Checks that voice files in a source folder become message files under MSG in the destination,
 * with matching message-table rows. Each test builds its input in memory, either the device's .bin
 * layout or a RIFF wave, and writes it beside a copy of sample.atp. It then runs the whole
 * conversion through TestEnv.Convert. Afterwards it reads back the private header, the bytes after
 * the first 64 and the table rows. Messages must be called after Convert, because Convert is what
 * points LocalData at the destination whose table is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AppCommon.Database;
using AppCommon.Logic;
using AppCommon.SoundLogic;
using Common.Database.Entities;
using Xunit;

namespace AT_4000N_DC.Tests
{
    public class VoiceFileConversionTests
    {
        /// <summary>A source device voice file: AT-D39S3, ONGN, data size at 16, format flag at 32, data from 64.</summary>
        private static byte[] BinFile(CWaveHeader.FormatFlag flag, byte[] data)
        {
            // The 12 ASCII bytes go at offset 0 and the length at 16 in BitConverter's byte order.
            // The gaps stay zero. For example, 1600 data bytes make a 1664-byte file.
            byte[] file = new byte[64 + data.Length];
            Encoding.ASCII.GetBytes("AT-D39S3ONGN").CopyTo(file, 0);
            BitConverter.GetBytes(data.Length).CopyTo(file, 16);
            file[32] = (byte)flag;
            data.CopyTo(file, 64);
            return file;
        }

        /// <summary>A RIFF wave file of PCM samples, with the chunk given (ID, size, body) before the data.</summary>
        private static byte[] WavFile(short channels, int rate, short bits, byte[] data, byte[] chunk = null)
        {
            // With no chunk given, the empty array writes nothing between fmt and data.
            chunk = chunk ?? new byte[0];
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size counts everything after this field: "WAVE" (4), the fmt header and
            // body (8+16) and the data header (8) make 36. With 3200 data bytes and no chunk, that
            // gives 3236.
            writer.Write(36 + chunk.Length + data.Length);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // The fmt body is 16 bytes long, and format tag 1 means plain PCM.
            writer.Write(16);
            writer.Write((short)1);
            writer.Write(channels);
            writer.Write(rate);
            // The byte rate for 16000 Hz, mono, 16-bit is 32000. The block align is then 2.
            writer.Write(rate * channels * bits / 8);
            writer.Write((short)(channels * bits / 8));
            writer.Write(bits);
            // The chunk is written raw, so the caller supplies its ID, size and any pad byte.
            writer.Write(chunk);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(data.Length);
            writer.Write(data);
            return stream.ToArray();
        }

        private static byte[] Sound(int length)
        {
            // Byte x is x*7 truncated to a byte (x=37 gives 259, which becomes 3). Any shifted or
            // cut copy of the samples fails the byte comparisons.
            return Enumerable.Range(0, length).Select(x => (byte)(x * 7)).ToArray();
        }

        private static string SourceWith(Dictionary<string, byte[]> voiceFiles)
        {
            // Every source gets its own copy of sample.atp, and the voice files are written next
            // to it.
            string source = TestEnv.SourceWith("sample.atp");
            foreach (var file in voiceFiles)
            {
                File.WriteAllBytes(Path.Combine(source, file.Key), file.Value);
            }
            return source;
        }

        private static List<TAB_MESSAGE> Messages()
        {
            var messages = new List<TAB_MESSAGE>();
            // This reads the table from wherever LocalData points, which is the last Convert's
            // destination.
            Assert.True(new CDbTable_Message().ReadMessageTbl(ref messages));
            return messages;
        }

        [Fact]
        public void BinFilesBecomeMessageFilesAndRows()
        {
            // At 16000 bytes per second, 1600 bytes is 0.1 s, and the header should record 100. At
            // 8000 bytes per second, 8000 bytes of mu-law is 1 s, recorded as 1000.
            byte[] pcm = Sound(1600);
            byte[] muLaw = Sound(8000);
            string destination = TestEnv.NewFolder();
            string source = SourceWith(new Dictionary<string, byte[]>
            {
                ["ch001.bin"] = BinFile(CWaveHeader.FormatFlag.PCM8, pcm),
                ["ch010.bin"] = BinFile(CWaveHeader.FormatFlag.MU_LAW8, muLaw),
            });

            Result result = TestEnv.Convert(source, destination, out ErrMessage err);

            Assert.True(result == Result.Success, err.SubCode + " " + err.DetailMsg);
            // ch010 lands on channel 21, as its schedule row does; 16-bit PCM at 8 kHz and 8-bit mu-law.
            foreach (var expected in new[] { (Channel: 1, Data: pcm, Flag: 5, Time: 100), (Channel: 21, Data: muLaw, Flag: 21, Time: 1000) })
            {
                string file = Path.Combine(destination, "MSG", $"ch{expected.Channel:D3}.dat");
                var header = new CWaveHeader.PRIVATE_FILE_HEADER_AT4000N();
                Assert.True(CSoundFileRead.ReadPrivateHeaderAT4000N(file, ref header));
                // Comparing all the fields as one array reports every mismatch together.
                // ObnovikFlag is expected to be 0.
                Assert.Equal(new[] { expected.Data.Length, expected.Time, expected.Flag, expected.Channel, 0 },
                    new[] { (int)header.DataSize, (int)header.RecordTime, header.FmtFlag, header.ChannelNo, header.ObnovikFlag });
                // The samples must come through unchanged after the 64-byte header.
                Assert.Equal(expected.Data, File.ReadAllBytes(file).Skip(64));

                // Single also fails if the channel has no row or more than one.
                TAB_MESSAGE row = Messages().Single(x => x.ChannelNum == expected.Channel);
                Assert.Equal(new[] { 1, expected.Time, expected.Flag }, new[] { row.ExistFlag, row.RecordLength, row.Format });
            }
            // Exactly two files here means no other channel got a message file.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(destination, "MSG")).Length);
        }

        [Fact]
        public void AWaveFileBecomesAMessageFile()
        {
            byte[] data = Sound(3200);
            string destination = TestEnv.NewFolder();
            // A LIST chunk of odd size, followed by its pad byte, before the data of the second file.
            byte[] list = Encoding.ASCII.GetBytes("LIST\x07\0\0\0INFOabc\0");
            string source = SourceWith(new Dictionary<string, byte[]> { ["Msg_01.wav"] = WavFile(1, 16000, 16, data), ["Msg_02.wav"] = WavFile(1, 16000, 16, data, list) });

            Assert.Equal(Result.Success, TestEnv.Convert(source, destination, out ErrMessage _));

            // Msg_01 maps to channel 1 and Msg_02 to channel 2.
            foreach (int channel in new[] { 1, 2 })
            {
                string file = Path.Combine(destination, "MSG", $"ch{channel:D3}.dat");
                var header = new CWaveHeader.PRIVATE_FILE_HEADER_AT4000N();
                Assert.True(CSoundFileRead.ReadPrivateHeaderAT4000N(file, ref header));
                // Mono 16-bit at 16 kHz is 32000 bytes per second, so 3200 bytes gives PCM16 and
                // 100.
                Assert.Equal((byte)CWaveHeader.FormatFlag.PCM16, header.FmtFlag);
                Assert.Equal(100u, header.RecordTime);
                // Identical output for both files shows the LIST chunk and its pad were skipped.
                Assert.Equal(data, File.ReadAllBytes(file).Skip(64));
                Assert.Equal(1, Messages().Single(x => x.ChannelNum == channel).ExistFlag);
            }
        }

        [Fact]
        public void BinAndWavFilesTogetherAreRefusedAndOtherNamesIgnored()
        {
            string destination = TestEnv.NewFolder();
            string source = SourceWith(new Dictionary<string, byte[]>
            {
                ["ch001.bin"] = BinFile(CWaveHeader.FormatFlag.PCM8, Sound(160)),
                ["Msg_02.wav"] = WavFile(1, 8000, 16, Sound(160)),
            });
            // A source that holds both .bin and .wav files fails as a whole.
            Assert.Equal(Result.Fail, TestEnv.Convert(source, destination, out ErrMessage err));
            Assert.Equal(CMessageDlg.MsgSubCode.AUDIO_TWO_EXTENSION, err.SubCode);

            // The same destination is reused. No MSG folder after these runs shows that ch013 and
            // ch000 were passed over without failing.
            source = SourceWith(new Dictionary<string, byte[]>
            {
                ["ch013.bin"] = BinFile(CWaveHeader.FormatFlag.PCM8, Sound(160)),
                ["ch000.bin"] = BinFile(CWaveHeader.FormatFlag.PCM8, Sound(160)),
            });
            Assert.Equal(Result.Success, TestEnv.Convert(source, destination, out err));
            Assert.False(Directory.Exists(Path.Combine(destination, "MSG")));

            // Msg_00 is likewise ignored: the run succeeds but converts nothing.
            source = SourceWith(new Dictionary<string, byte[]> { ["Msg_00.wav"] = WavFile(1, 8000, 16, Sound(160)) });
            Assert.Equal(Result.Success, TestEnv.Convert(source, destination, out err));
            Assert.False(Directory.Exists(Path.Combine(destination, "MSG")));
        }

        [Fact]
        public void AFormatTheDestinationCannotHoldStopsTheConversion()
        {
            // The three files are stereo, 48 kHz and 8-bit, each a different reason for refusal.
            foreach (byte[] wrong in new[] { WavFile(2, 16000, 16, Sound(640)), WavFile(1, 48000, 16, Sound(960)), WavFile(1, 16000, 8, Sound(320)) })
            {
                // The good file goes first in the order that the program lists the folder.
                string source = SourceWith(new Dictionary<string, byte[]> { ["Msg_01.wav"] = new byte[0], ["Msg_02.wav"] = new byte[0] });
                string[] listed = Directory.GetFiles(source, "Msg_*");
                File.WriteAllBytes(listed[0], WavFile(1, 16000, 16, Sound(320)));
                File.WriteAllBytes(listed[1], wrong);
                // This names the output file expected from whichever file was listed first.
                string good = listed[0].EndsWith("Msg_01.wav") ? "ch001.dat" : "ch002.dat";
                string destination = TestEnv.NewFolder();

                Assert.Equal(Result.Fail, TestEnv.Convert(source, destination, out ErrMessage err));
                Assert.Equal(CMessageDlg.MsgSubCode.AUDIO_ABNORMAL_FORMAT, err.SubCode);
                // The good file converted before the failure stays, and the wrong one leaves
                // nothing.
                Assert.Equal(new[] { good }, Directory.GetFiles(Path.Combine(destination, "MSG")).Select(Path.GetFileName));
            }
        }
    }
}
