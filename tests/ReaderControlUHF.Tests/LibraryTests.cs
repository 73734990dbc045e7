/*
 * Exercises the UHFdevices library's reader classes over TCP on the loopback address. Each test
 * opens a reader with Open against a StandIn reader or a ScriptedDevice, and disposes both through
 * using blocks. StandIn answers like a reader with five tags on four antennas and lists its
 * settings in answer to CFG PRP, which Settings reads back line by line until a read times out.
 * ScriptedDevice replays fixed answers to provoke framing, checksum and timeout errors, and
 * FreePort yields a port nothing listens on. Blocking calls are checked by their returned lists;
 * the single and continuous forms are checked by their events, tag queues and completion events,
 * each waited on for at most five seconds.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UHFdevices;
using Xunit;

namespace ReaderControlUHF.Tests
{
    /// <summary>
    /// The UHFdevices library's public calls against the stand-in reader.
    /// </summary>
    public class LibraryTests
    {
        // The shipped tags: two on antenna 1, one each on antennas 2 to 4.
        public const string Tag1 = "300833B2DDD9014000000001", Tag2 = "300833B2DDD9014000000002";
        /// <summary>
        /// Tag3 is the only tag on antenna 2 and Tag5 the one on antenna 4; the tag on antenna 3
        /// ends in 04 and appears inline in the antenna test.
        /// </summary>
        public const string Tag3 = "E20068060000000000000003", Tag5 = "E20068060000000000000005";

        /// <summary>
        /// Maps a model name to its reader class; any name not listed, including DWARFG2, falls to
        /// DwarfG2. All models use ETSI except the XR, which uses FCC, and the ISR, which uses ISR.
        /// The constructor already connects and checks the device, so a wrong model, a dead port or
        /// old firmware throws here.
        /// </summary>
        internal static UHFReader Open(string model, int port)
        {
            switch (model)
            {
                case "DESKID_UHF": return new DeskID_UHF("127.0.0.1", port, "ETSI");
                case "PULSAR_MX": return new PulsarMX("127.0.0.1", port, "ETSI");
                case "DWARFG2_MINI": return new DwarfG2_MINI("127.0.0.1", port, "ETSI");
                case "DWARFG2_XR": return new DwarfG2_XR("127.0.0.1", port, "FCC");
                case "DWARFG2_ISR": return new DwarfG2_ISR("127.0.0.1", port, "ISR");
                default: return new DwarfG2("127.0.0.1", port, "ETSI");
            }
        }

        /// <summary>The messages of an exception and its inner ones.</summary>
        internal static string Messages(Exception e)
        {
            // Recurses down the InnerException chain: an outer message A around an inner message B
            // gives "A | B | ", so checks use Contains to find text at any level.
            return e == null ? "" : e.Message + " | " + Messages(e.InnerException);
        }

        internal static int FreePort()
        {
            // Port 0 lets the system pick a free port; stopping the listener right away leaves a
            // port where connecting fails.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A device that answers each line it receives with the next scripted text, then stays silent.
        /// </summary>
        private static int ScriptedDevice(params string[] script)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The thread serves exactly one client, then stops the listener.
            Thread device = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    int next = 0, c;
                    // ReadByte returns -1 once the client closes, which ends the loop.
                    while ((c = stream.ReadByte()) >= 0)
                    {
                        // A carriage return ends each request. Answers go out in script order, one
                        // per request, and once the script is used up, later requests get nothing,
                        // so the library's read times out.
                        if (c == '\r' && next < script.Length)
                        {
                            byte[] answer = Encoding.ASCII.GetBytes(script[next++]);
                            stream.Write(answer, 0, answer.Length);
                        }
                    }
                }
                listener.Stop();
            });
            // As a background thread, it can't keep the test process alive while it waits on a
            // client that never closes.
            device.IsBackground = true;
            device.Start();
            // The listener is still open here; it stops only in the thread, after the client
            // leaves.
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Theory]
        [InlineData("DESKID_UHF")]
        [InlineData("PULSAR_MX")]
        [InlineData("DWARFG2")]
        [InlineData("DWARFG2_MINI")]
        [InlineData("DWARFG2_XR")]
        [InlineData("DWARFG2_ISR")]
        public void ConnectsThroughEachModelOverTcp(string model)
        {
            // StandIn takes the model name so the device reports that type, which the reader
            // constructor checks.
            using (StandIn standIn = new StandIn(model))
            using (UHFReader reader = Open(model, standIn.Port))
            {
                Assert.Equal("2026121300010001", reader.GetSerialnumber());
                Assert.Equal("01.02", reader.GetHardwareversion());
                Assert.Equal("02.15", reader.GetFirmwareversion());
                Assert.True(reader.IsIPBased());
                // The plain read returns the two tags on antenna 1.
                Assert.Equal(new List<string> { Tag1, Tag2 }, reader.EPCRead(false));
            }
        }

        [Fact]
        public void CloseEndsTheConnectionAndFreesTheReader()
        {
            using (StandIn standIn = new StandIn())
            {
                UHFReader first = Open("DWARFG2", standIn.Port);
                // A second object for the same reader is refused, and holds nothing afterwards.
                Exception e = Assert.Throws<InvalidOperationException>(() => Open("DWARFG2", standIn.Port));
                Assert.Contains("Reader is already being used by other software", Messages(e));
                // After Close, every call throws ObjectDisposedException, and the StandIn accepts
                // a new reader object.
                first.Close();
                Assert.Throws<ObjectDisposedException>(() => first.SetTagReporting(true));
                using (UHFReader second = Open("DWARFG2", standIn.Port))
                {
                    Assert.Equal(2, second.EPCRead(false).Count);
                    // The explicit Dispose runs before the one from using, so disposing twice must
                    // not throw.
                    second.Dispose();
                }
            }
        }

        [Fact]
        public void RefusesReadersItCannotUse()
        {
            // Nothing listens on FreePort's port, so construction fails with a wrapped error.
            Exception e = Assert.Throws<InvalidOperationException>(() => Open("DWARFG2", FreePort()));
            Assert.Contains("Reader object could not be created", e.Message);
            using (StandIn standIn = new StandIn("DWARFG2_XR"))
            {
                e = Assert.Throws<InvalidOperationException>(() => Open("DWARFG2", standIn.Port));
                Assert.Contains("Wrong reader type detected: DWARFG2_XR", Messages(e));
            }
            // Firmware 0203 is refused as old, while 0212 and 0215 are accepted in the antenna
            // test.
            using (StandIn standIn = new StandIn("DWARFG2", "0203"))
            {
                e = Assert.Throws<InvalidOperationException>(() => Open("DWARFG2", standIn.Port));
                Assert.Contains("Firmware on device is old", Messages(e));
            }
        }

        [Fact]
        public void SerialAndUsbReadersAreSerialDeviceNodes()
        {
            // Each serial device found must be a ttyUSB or ttyACM node; with none attached, the
            // loop passes without checking anything.
            foreach (USBDevice device in new USBDeviceFinder().FindUSBDevices())
            {
                Assert.Matches("^/dev/tty(USB|ACM)", device.Description);
            }
            // A device node that does not exist fails construction the same way a dead TCP port
            // does, both for a plain path and for a USBDevice.
            Exception e = Assert.Throws<InvalidOperationException>(() => new DwarfG2("/dev/ttyNONE0", "ETSI"));
            Assert.Contains("Reader object could not be created", e.Message);
            e = Assert.Throws<InvalidOperationException>(() => new PulsarMX(new USBDevice("/dev/ttyUSB99", 0, 0, "/dev/ttyUSB99"), "ETSI"));
            Assert.Contains("Reader object could not be created", e.Message);
        }

        [Fact]
        public void FramingRejectsBadChecksumsParserErrorsAndSilence()
        {
            // The answer to EOF carries a wrong checksum.
            int port = ScriptedDevice("DWARFG2        FW  0215\r", "OK! 9356\r", "OK! 0000\rEOF 04C4\r");
            Exception e = Assert.Throws<InvalidOperationException>(() => Open("DWARFG2", port));
            Assert.Contains("Checksum error", Messages(e));

            // A device that never answers.
            port = ScriptedDevice();
            e = Assert.Throws<InvalidOperationException>(() => Open("DWARFG2", port));
            Assert.IsType<TimeoutException>(e.InnerException);

            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // The send itself succeeds; the reader's error answer to the unknown request
                // surfaces only on the read.
                reader.ReaderDirectSend("XYZ");
                e = Assert.Throws<InvalidOperationException>(() => reader.ReaderDirectRead());
                Assert.Contains("Parser error detected - if using direct mode please check string sent, otherwise contact support. Error message: UCO", Messages(e));
            }
        }

        [Fact]
        public void ALinkClosedByTheReaderIsReportedAsDisposed()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // Stopping standIn.Reader ends the link from the device side; the pause gives the
                // library time to notice before the next call.
                standIn.Reader.Stop();
                Thread.Sleep(200);
                Assert.Throws<ObjectDisposedException>(() => reader.SetTagReporting(true));
            }
        }

        [Fact]
        public void DirectModeSendsARequestAndReadsItsAnswerLineByLine()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // The answer starts with OK!, followed by one line per setting, with PWR 17 first
                // at start-up.
                reader.ReaderDirectSend("CFG PRP 0");
                Assert.Equal("OK!", reader.ReaderDirectRead());
                Assert.Equal("PWR 17", reader.ReaderDirectRead());
                // The remaining lines are drained until a read times out, the only end marker, so
                // no answer lines are still pending when the reader is disposed.
                while (true)
                {
                    try
                    {
                        reader.ReaderDirectRead();
                    }
                    catch (TimeoutException)
                    {
                        break;
                    }
                }
            }
        }

        [Fact]
        public void EpcInventoryInItsBlockingSingleAndContinuousForms()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                Assert.Equal(new List<string> { Tag1, Tag2 }, reader.EPCRead(true));

                int found = 0;
                reader.EPCReadEvent += (sender, e) => Interlocked.Increment(ref found);
                // This form reports each tag through EPCReadEvent and the tag queue instead of a
                // list; both tags have been counted by the time it returns.
                reader.EPCRead(false, false);
                Assert.Equal(2, found);
                RfidTag tag = reader.FetchNextTagRead();
                Assert.Equal(Tag1, tag.EPC);
                // The StandIn reports an RSSI of -52 for Tag1; with RSSI measurement off, the
                // power test sees 0 instead.
                Assert.Equal(-52, tag.RSSI);
                reader.EmptyReadTagQueue();
                // Fetching from an emptied queue throws rather than returning a value.
                Assert.Throws<InvalidOperationException>(() => reader.FetchNextTagRead());

                int rounds = 0;
                ManualResetEvent completed = new ManualResetEvent(false);
                reader.EPCReadInventoryCompletedEvent += (sender, e) => Interlocked.Increment(ref rounds);
                reader.EPCReadCompletedEvent += (sender, e) => completed.Set();
                // The continuous form runs on a worker and raises EPCReadInventoryCompletedEvent
                // after each round until it is cancelled.
                reader.EPCRead(true, false);
                Assert.True(SpinWait.SpinUntil(() => rounds >= 3, 5000));
                // The continuous worker holds the port.
                Exception busy = Assert.Throws<InvalidOperationException>(() => reader.SetTagReporting(true));
                Assert.Contains("busy", busy.Message);
                // Cancelling ends the worker, which then raises EPCReadCompletedEvent.
                reader.CancelContinuousEPCInventory();
                Assert.True(completed.WaitOne(5000));
                // found still holds the 2 from the single read, and three rounds of two tags add 6
                // more, so the total passes 6.
                Assert.True(found >= 6);
                // With the worker gone, the port is free again for a blocking read.
                Assert.Equal(2, reader.EPCRead(false).Count);
            }
        }

        [Fact]
        public void ReadsEveryMemoryBankInItsBlockingSingleAndContinuousForms()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // A word count of 0 returns the whole TID bank of each tag.
                Assert.Equal(new List<string> { "E28011302000A1B2C3D40001", "E2003412013EF000054A7C21" }, reader.ReadDataFromTag("TID", 0, 0, false));
                // Two words are 8 hex digits, four digits per word.
                Assert.Equal(new List<string> { "E2801130", "E2003412" }, reader.ReadDataFromTag("TID", 0, 2, true));
                Assert.Equal(new List<string> { "00000000", "48656C6C" }, reader.ReadDataFromTag("USR", 0, 2, false));
                // Word counts go out in hex: ten words are 40 digits.
                Assert.Equal(40, reader.ReadDataFromTag("USR", 0, 10, false)[1].Length);
                // Six words give the 24 digits of each EPC.
                Assert.Equal(new List<string> { Tag1, Tag2 }, reader.ReadDataFromTag("EPC", 0, 6, false));
                Assert.Equal(new List<string> { "00000000", "00000000" }, reader.ReadDataFromTag("ACP", 0, 2, false));
                Assert.Equal(new List<string> { "00000000", "00000000" }, reader.ReadDataFromTag("KLP", 0, 2, false));
                Assert.Equal(new List<string> { "30", "30" }, reader.ReadDataFromTag("PCLENGTH", 0, 0, false));
                Assert.Equal(new List<string> { "00", "00" }, reader.ReadDataFromTag("NSI", 0, 0, false));

                // The queued result gives the EPC length in words: 6 for the 24 digits of Tag1.
                reader.ReadDataFromTag("PCLENGTH", 0, 0, false, false);
                RfidTag tag = reader.FetchNextTagRead();
                Assert.Equal(6, tag.EPCLength);
                Assert.True(tag.isEPC);
                Assert.Equal(Tag1, tag.EPC);
                reader.EmptyReadTagQueue();

                // With break at read the continuous read ends by itself.
                ManualResetEvent completed = new ManualResetEvent(false);
                reader.ReadDataCompletedEvent += (sender, e) => completed.Set();
                reader.ReadDataFromTag("USR", 0, 10, true, true);
                Assert.True(completed.WaitOne(5000));
                // The first queued tag is Tag1, whose user memory starts with zeros; the second is
                // Tag2, where 22 data digits and 18 zeros make up the 40 digits of ten words.
                reader.FetchNextTagRead();
                Assert.Equal("48656C6C6F20574F524C44" + new string('0', 18), reader.FetchNextTagRead().UserMemory);
            }
        }

        [Fact]
        public void WritesEachBankInItsBlockingSingleAndContinuousForms()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // The write returns the EPCs of the tags it wrote; USR word 1 then reads back as
                // CAFE on both tags.
                Assert.Equal(new List<string> { Tag1, Tag2 }, reader.WriteDataOnTag("USR", "CAFE", 1, false));
                Assert.Equal(new List<string> { "CAFE", "CAFE" }, reader.ReadDataFromTag("USR", 1, 1, false));
                reader.WriteDataOnTag("KLP", "12345678", 0, true);
                Assert.Equal(new List<string> { "12345678", "12345678" }, reader.ReadDataFromTag("KLP", 0, 2, false));

                // Only Tag1's TID starts with E2801130, so the writes below reach one tag.
                reader.SetMask(new SelectionMask("TID", "E2801130", 0));
                int written = 0;
                reader.DataWrittenEvent += (sender, e) => Interlocked.Increment(ref written);
                // Writing ABCD at EPC word 2 replaces the first four digits of the EPC, turning
                // 3008… into ABCD…; the mask still limits EPCRead to that tag.
                reader.WriteDataOnTag("EPC", "ABCD", 2, false, false);
                Assert.Equal(1, written);
                Assert.Equal("ABCD", reader.FetchNextTagWritten().EPC.Substring(0, 4));
                Assert.Equal(new List<string> { "ABCD33B2DDD9014000000001" }, reader.EPCRead(false));

                ManualResetEvent completed = new ManualResetEvent(false);
                reader.WriteDataCompletedEvent += (sender, e) => completed.Set();
                reader.WriteDataOnTag("ACP", "0BADF00D", 0, true, false);
                // written already counts the single write, so at least 3 means at least two
                // continuous writes.
                Assert.True(SpinWait.SpinUntil(() => written >= 3, 5000));
                reader.CancelContinuousWriteData();
                Assert.True(completed.WaitOne(5000));
                // The mask is still set, so only the one tag's access password is read.
                Assert.Equal(new List<string> { "0BADF00D" }, reader.ReadDataFromTag("ACP", 0, 2, false));
            }
        }

        [Fact]
        public void NsiIsWrittenAndHandedBackAsHex()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                reader.SetMask(new SelectionMask("TID", "E2801130", 0));
                // NSI is given as three hex digits and handed back as the number 0xA5; reading it
                // back gives two digits.
                reader.WriteDataOnTag("NSI", "0A5", 0, false, false);
                Assert.Equal(0xA5, reader.FetchNextTagWritten().NSI);
                Assert.Equal(new List<string> { "A5" }, reader.ReadDataFromTag("NSI", 0, 0, false));

                ManualResetEvent completed = new ManualResetEvent(false);
                reader.WriteDataCompletedEvent += (sender, e) => completed.Set();
                // A continuous write that ends after writing, followed by the same check with
                // 0xB6.
                reader.WriteDataOnTag("NSI", "0B6", 0, true, true);
                Assert.True(completed.WaitOne(5000));
                Assert.Equal(0xB6, reader.FetchNextTagWritten().NSI);
            }
        }

        [Fact]
        public void AContinuousPcLengthWriteHandsBackTheWrittenLength()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                ManualResetEvent completed = new ManualResetEvent(false);
                reader.WriteDataCompletedEvent += (sender, e) => completed.Set();
                // A length of 8 words lengthens Tag1's EPC from 24 to 32 digits, and the added
                // words read as zeros.
                reader.WriteDataOnTag("PCLENGTH", "8", 0, true, true);
                Assert.True(completed.WaitOne(5000));
                Assert.Equal(8, reader.FetchNextTagWritten().EPCLength);
                Assert.Equal(Tag1 + "00000000", reader.EPCRead(false)[0]);

                // A continuous read of the whole longer EPC: ten words with CRC and PC.
                completed.Reset();
                reader.ReadDataCompletedEvent += (sender, e) => completed.Set();
                reader.ReadDataFromTag("EPC", 0, 8, true, true);
                Assert.True(completed.WaitOne(5000));
                Assert.Equal(Tag1 + "00000000", reader.FetchNextTagRead().EPC);
            }
        }

        [Fact]
        public void LockingABankStopsLaterWrites()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // Sets lock state 3 on the USR bank of both tags; the call returns the tags it
                // locked.
                Assert.Equal(new List<string> { Tag1, Tag2 }, reader.SetTagBlockLockState("USR", 3, false));
                Exception e = Assert.Throws<InvalidOperationException>(() => reader.WriteDataOnTag("USR", "1111", 0, false));
                Assert.Contains("Memory of tag was locked", Messages(e));
                // A permanent lock can't be undone.
                e = Assert.Throws<InvalidOperationException>(() => reader.SetTagBlockLockState("USR", 0, true));
                Assert.Contains("Memory of tag was locked", Messages(e));

                int locked = 0;
                reader.TagBlockLockStateChangedEvent += (sender, args) => Interlocked.Increment(ref locked);
                // The event fires once for each tag, here the two tags on antenna 1.
                reader.SetTagBlockLockState("EPC", 3, false, false);
                Assert.Equal(2, locked);
                Assert.Equal(Tag1, reader.FetchNextTagLocked().EPC);
                reader.EmptyLockedTagQueue();

                ManualResetEvent completed = new ManualResetEvent(false);
                reader.TagBlockLockStateChangeCompletedEvent += (sender, args) => completed.Set();
                reader.SetTagBlockLockState("KLP", 1, true, false);
                // locked already holds 2, so reaching 4 means at least one more round of two tags.
                Assert.True(SpinWait.SpinUntil(() => locked >= 4, 5000));
                reader.CancelContinuousSetTagBlockLockState();
                Assert.True(completed.WaitOne(5000));
                // The EPC bank, locked with state 3 above, now refuses writes as well.
                Assert.Throws<InvalidOperationException>(() => reader.WriteDataOnTag("EPC", "1111", 2, false));
            }
        }

        [Fact]
        public void KillTakesOnlyATagWithTheRightPasswordOutOfTheField()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                reader.AntennaSelected(2);
                // A wrong kill password fails, and Tag3 stays in the field.
                Exception e = Assert.Throws<InvalidOperationException>(() => reader.KillTag("11111111", false, false));
                Assert.Contains("wrong password", Messages(e));
                Assert.Equal(new List<string> { Tag3 }, reader.EPCRead(false));

                ManualResetEvent completed = new ManualResetEvent(false);
                reader.KillTagCompletedEvent += (sender, args) => completed.Set();
                reader.KillTag("1A2B3C4D", true, true);
                Assert.True(completed.WaitOne(5000));
                Assert.Equal(Tag3, reader.FetchNextTagKilled().EPC);
                Assert.Empty(reader.EPCRead(false));
                // Cancelling after the run has ended and emptying the queue leave the reader idle
                // before it is disposed.
                reader.CancelContinuousKillTag();
                reader.EmptyKilledTagQueue();
            }
        }

        [Fact]
        public void AccessAndKillPasswordsAreSetSavedAndLoaded()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // The tag on antenna 3 has the access password C0FFEE00.
                reader.AntennaSelected(3);
                // This tag needs its access password before its USR bank can be locked with state
                // 2.
                reader.SetAccessPasswordToUse("C0FFEE00");
                reader.SetTagBlockLockState("USR", 2, false);
                // OFF drops the password, so the write meets a locked bank; a wrong password is
                // reported as a wrong password instead.
                reader.SetAccessPasswordToUse("OFF");
                Exception e = Assert.Throws<InvalidOperationException>(() => reader.WriteDataOnTag("USR", "1111", 0, false));
                Assert.Contains("Memory of tag was locked", Messages(e));
                reader.SetAccessPasswordToUse("12345678");
                e = Assert.Throws<InvalidOperationException>(() => reader.WriteDataOnTag("USR", "1111", 0, false));
                Assert.Contains("wrong password", Messages(e));
                // Slot 4 keeps the right password on the reader, and loading it replaces the wrong
                // one in use.
                reader.SaveAccessPasswordOnReader("C0FFEE00", 4);
                reader.LoadAccessPassword(4);
                Assert.Single(reader.WriteDataOnTag("USR", "1111", 0, false));

                reader.AntennaSelected(2);
                // Slot 7 is saved, then a wrong password is set, then the slot is loaded; the kill
                // succeeds only with the loaded password.
                reader.SaveKillPasswordOnReader("1A2B3C4D", 7);
                reader.SetKillPasswordToUse("00000001");
                reader.LoadKillPassword(7);
                Assert.Equal(new List<string> { Tag3 }, reader.KillTag(false));
            }
        }

        [Fact]
        public void AMaskOffsetSetThroughItsPropertySelectsTheTags()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // After skipping 16 bits, the four hex digits E280, the mask 1130 matches Tag1's
                // TID E2801130 and not Tag2's E2003412.
                SelectionMask mask = new SelectionMask("TID", "1130", 0);
                // Each mask keeps its own type, mask and offset.
                SelectionMask off = new SelectionMask("OFF", "", 0);
                mask.offset = 16;
                Assert.Equal(16, mask.offset);
                reader.SetMask(mask);
                Assert.Equal(new List<string> { Tag1 }, reader.EPCRead(false));
                // The property setter refuses a negative offset.
                Assert.Throws<InvalidOperationException>(() => mask.offset = -1);
                // The OFF mask removes the selection, and both tags answer again.
                reader.SetMask(off);
                Assert.Equal(2, reader.EPCRead(false).Count);
            }
        }

        [Theory]
        [InlineData("0215")]
        [InlineData("0212")]
        public void SelectsAnAntennaBySapOrWithOldFirmwareByOutputPins(string firmware)
        {
            // Firmware 0215 selects the antenna through SAP and 0212 through the output pins; both
            // must give the same results.
            using (StandIn standIn = new StandIn("DWARFG2", firmware))
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // AntennaSelected returns the antenna now chosen; antennas start at 1, so 0 is out
                // of range.
                Assert.Equal(4, reader.AntennaSelected(4));
                Assert.Equal(new List<string> { Tag5 }, reader.EPCRead(false));
                Assert.Equal(3, reader.AntennaSelected(3));
                Assert.Equal("E20068060000000000000004", reader.EPCRead(false)[0]);
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.AntennaSelected(0));
            }
        }

        [Fact]
        public void OutputPinsAreSetAndInputPinsRead()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // The stand-in's input pins are wired to its output pins.
                reader.SetOutputPinHigh(6, true);
                Assert.True(reader.GetInputPinIsHigh(6));
                // Pin 5 was never set, so it stays low.
                Assert.False(reader.GetInputPinIsHigh(5));
                reader.SetOutputPinHigh(6, false);
                Assert.False(reader.GetInputPinIsHigh(6));
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.SetOutputPinHigh(9, true));
            }
            using (StandIn standIn = new StandIn("DESKID_UHF"))
            using (UHFReader reader = Open("DESKID_UHF", standIn.Port))
            {
                Exception e = Assert.Throws<ArgumentOutOfRangeException>(() => reader.SetOutputPinHigh(1, true));
                Assert.Contains("reader has no output pins", e.Message);
            }
        }

        [Fact]
        public void RfPowerFieldReportingAndTagCountReachTheReader()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // RFPower clamps to the range 10 to 27 and returns the power it set: 100 gives 27,
                // 1 gives 10, and 20 stays 20.
                Assert.Equal(10, reader.GetMinRFPower());
                Assert.Equal(27, reader.GetMaxRFPower());
                Assert.Equal(27, reader.RFPower(100));
                Assert.Equal(10, reader.RFPower(1));
                Assert.Equal(20, reader.RFPower(20));
                Assert.False(reader.RFFieldEnabled(false));
                Assert.Contains("SPM ON", Settings(reader));
                Assert.Contains("PWR 20", Settings(reader));

                // With RSSI measurement off, the queued tag reports 0 instead of -52.
                reader.ActivateRSSIMeasurement(false);
                reader.EPCRead(false, false);
                Assert.Equal(0, reader.FetchNextTagRead().RSSI);
                reader.EmptyReadTagQueue();
                // Turning tag reporting off does not change the list a blocking read returns.
                reader.SetTagReporting(false);
                Assert.Equal(new List<string> { Tag1, Tag2 }, reader.EPCRead(false));

                // One expected tag singulates a single tag.
                reader.SetExpectedTagCount(1);
                Assert.Single(reader.EPCRead(false));
                // 20 expected tags shows up as SQV 5 in the settings, while the dialog test's 8
                // shows up as SQV 4.
                reader.SetExpectedTagCount(20);
                Assert.Contains("SQV 5", Settings(reader));
            }
        }

        /// <summary>The stand-in's settings, as its CFG PRP answer lists them.</summary>
        internal static List<string> Settings(IUHFReader reader)
        {
            // The first line collected is OK!, followed by one line per setting. A read timeout is
            // what ends the loop, so each call waits for at least one timeout; other exceptions
            // pass on to the caller.
            List<string> lines = new List<string>();
            reader.ReaderDirectSend("CFG PRP 0");
            try
            {
                while (true)
                {
                    lines.Add(reader.ReaderDirectRead());
                }
            }
            catch (TimeoutException)
            {
            }
            return lines;
        }

        [Fact]
        public void ArgumentsAreCheckedBeforeAnythingIsSent()
        {
            using (StandIn standIn = new StandIn())
            using (UHFReader reader = Open("DWARFG2", standIn.Port))
            {
                // Slot 8 is out of range, while slots 4 and 7 are accepted above; the kill
                // password here also contains the non-hex G.
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.SaveAccessPasswordOnReader("12345678", 8));
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.SaveKillPasswordOnReader("1234567G", 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.SetAccessPasswordToUse("1234"));
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.ReadDataFromTag("ABC", 0, 1, false));
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.ReadDataFromTag("USR", -1, 1, false));
                // Three digits don't fill whole words for USR, though NSI takes three; PCLENGTH 32
                // and NSI 2FF are out of range.
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.WriteDataOnTag("USR", "ABC", 0, false));
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.WriteDataOnTag("PCLENGTH", "32", 0, false));
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.WriteDataOnTag("NSI", "2FF", 0, false));
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.SetTagBlockLockState("USR", 4, false));
                Assert.Throws<ArgumentOutOfRangeException>(() => reader.KillTag("1234", false, false));
                Assert.Throws<ArgumentNullException>(() => reader.SetMask(null));
                // A non-hex mask throws InvalidOperationException from the constructor rather than
                // an argument exception.
                Assert.Throws<InvalidOperationException>(() => new SelectionMask("TID", "XYZ", 0));
                // Nothing reached the reader: it still answers.
                Assert.Equal(2, reader.EPCRead(false).Count);
            }
        }
    }
}
