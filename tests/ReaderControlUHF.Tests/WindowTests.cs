using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UHFdevices;
using Xunit;

namespace ReaderControlUHF.Tests
{
    /// <summary>
    /// The program's main window, as its start opens it, with the settings it starts with.
    /// </summary>
    public class Window : IDisposable
    {
        public readonly ReaderControlUHF Form;

        public Window()
        {
            // A first start: no settings saved, the program's defaults in place.
            File.Delete("configLogging.txt");
            File.Delete("configReader.txt");
            // The first two resets put the window in its unconnected state. The rest restore
            // start-up values an earlier test may have changed.
            ReaderControlUHF._Reader = null;
            ReaderControlUHF.isconnected = false;
            ReaderControlUHF._loggingFileName = "";
            ReaderControlUHF._loggingOn = false;
            ReaderControlUHF._loggingInterval = 5;
            ReaderControlUHF._SPM = true;
            ReaderControlUHF._RF_Power = 17;
            ReaderControlUHF._Expected_TagCount = 20;
            ReaderControlUHF._simpleConfig = true;
            Form = new ReaderControlUHF();
            // Show returns at once, so the test keeps control and drives the form through Ui.
            Form.Show();
        }

        public T Get<T>(string name)
        {
            return Ui.Get<T>(Form, name);
        }

        public ListView List { get { return Get<ListView>("Tag_Infos"); } }

        /// <summary>Connect Reader, then the Connect dialog with a model, TCP/IP, 127.0.0.1 and a port.</summary>
        public void Connect(int port, string model = "DwarfG2")
        {
            // When no reader is connected, this handler opens the Connect dialog.
            // ConnectsAndDisconnectsAReader shows the same handler disconnecting once a reader is
            // connected.
            Ui.Call(Form, "bt_connect_Click");
            Connect dialog = Ui.Open<Connect>();
            Ui.Get<ComboBox>(dialog, "comboBoxReaderType").SelectedItem = model;
            // The index is taken from the InterfaceType enum, so the combo's item order has to
            // follow the enum.
            Ui.Get<ComboBox>(dialog, "comboBoxInterface").SelectedIndex = (int)InterfaceType.IPBased;
            Ui.Get<TextBox>(dialog, "textBoxIPAddress").Text = "127.0.0.1";
            Ui.Get<TextBox>(dialog, "textBoxTCPPort").Text = port.ToString();
            Ui.Call(dialog, "buttonConnect_Click");
        }

        public void ScanOnce()
        {
            Ui.Call(Form, "bt_ScanOnce_Click");
            // The Scan-once button stays disabled while a scan runs. Once it is enabled again the
            // list holds the results. If that never happens, Until gives up after its 10 s default
            // and the assert fails.
            Assert.True(Ui.Until(() => Get<Button>("bt_ScanOnce").Enabled));
        }

        /// <summary>The list as rows of antenna, tag ID, EPC and count.</summary>
        public string[] Rows
        {
            get
            {
                // Keeps the first four columns, e.g. "1 E2801130 <EPC> 1". Later columns such as
                // the time last read are left out so rows compare exactly.
                return List.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(4).Select(s => s.Text))).ToArray();
            }
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }

    public class WindowTests
    {
        [Fact]
        public void ConnectsAndDisconnectsAReader()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                // label1 is the connection status label.
                Label status = window.Get<Label>("label1");
                Assert.Equal("No Reader Connected", status.Text);
                window.Connect(standIn.Port);
                // The status names the chosen model and the endpoint. Firmware "0215", given to
                // the StandIn, is shown as "02.15" in label13.
                Assert.Equal("DwarfG2 connected to\n127.0.0.1:" + standIn.Port, status.Text);
                Assert.Equal(Color.Green, status.BackColor);
                Assert.Equal("2026121300010001", window.Get<Label>("label9").Text);
                Assert.Equal("01.02", window.Get<Label>("label11").Text);
                Assert.Equal("02.15", window.Get<Label>("label13").Text);
                Assert.True(window.Get<Button>("bt_ScanOnce").Enabled);
                Assert.True(window.Get<Button>("bt_ScanRepeat").Enabled);
                Assert.True(window.Get<ToolStripMenuItem>("readerConfigToolStripMenuItem").Enabled);
                Assert.True(window.Get<ComboBox>("MuxChoiceCBx").Enabled);
                // Choosing a multiplexer first lets the test check that disconnecting also
                // disables the sweep button and the antenna radios.
                window.Get<ComboBox>("MuxChoiceCBx").SelectedItem = "4 Port Multiplexer";

                // A second click on the connect button disconnects and drops the reader object.
                Ui.Call(window.Form, "bt_connect_Click");
                Assert.Equal("No Reader Connected", status.Text);
                Assert.Null(ReaderControlUHF._Reader);
                Assert.False(window.Get<Button>("bt_ScanOnce").Enabled);
                Assert.False(window.Get<Button>("bt_MuxSweep").Enabled);
                Assert.False(window.Get<RadioButton>("radioButton1").Enabled);

                // The reader is free again.
                window.Connect(standIn.Port);
                Assert.True(ReaderControlUHF.isconnected);
            }
        }

        [Fact]
        public void AFailedConnectionLeavesTheWindowUnconnected()
        {
            using (StandIn standIn = new StandIn("DESKID_UHF"))
            using (Window window = new Window())
            using (Ui.Answering<Form> answering = new Ui.Answering<Form>())
            {
                // Nothing listens on a free port, so the reader object cannot be created. Single
                // also checks that exactly one message was shown.
                window.Connect(LibraryTests.FreePort());
                Assert.Contains("Reader object could not be created", answering.Messages.Single());
                // After a failure the dialog stays open for another try, so it has to be
                // cancelled.
                Connect dialog = Ui.Open<Connect>();
                Assert.NotNull(dialog);
                Ui.Call(dialog, "buttonCancel_Click");
                // A model that does not match the reader.
                window.Connect(standIn.Port, "DwarfG2");
                Assert.Contains("Wrong reader type detected", answering.Messages.Last());
                Ui.Call(Ui.Open<Connect>(), "buttonCancel_Click");
                // After both failures no reader, flag or status from a connection is left.
                Assert.Null(ReaderControlUHF._Reader);
                Assert.False(ReaderControlUHF.isconnected);
                Assert.Equal("No Reader Connected", window.Get<Label>("label1").Text);
                Assert.False(window.Get<Button>("bt_ScanOnce").Enabled);
            }
        }

        [Fact]
        public void ADeskIdUhfOffersNoMultiplexer()
        {
            using (StandIn standIn = new StandIn("DESKID_UHF"))
            using (Window window = new Window())
            {
                window.Connect(standIn.Port, "DeskID_UHF");
                Assert.True(ReaderControlUHF.isconnected);
                Assert.False(window.Get<ComboBox>("MuxChoiceCBx").Enabled);
            }
        }

        [Fact]
        public void ScanOnceListsTheTagsAndCountsThem()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                // Both tags are found on antenna 1 with one read each, and the total label counts
                // 2.
                window.ScanOnce();
                Assert.Equal(new[] { "1 E2801130 " + LibraryTests.Tag1 + " 1", "1 E2003412 " + LibraryTests.Tag2 + " 1" }, window.Rows);
                Assert.Equal("2", window.Get<Label>("lb_TagTotal").Text);
                window.ScanOnce();
                // With remembering on by default, a second scan adds to the existing row's count
                // instead of adding rows.
                Assert.Equal("1 E2801130 " + LibraryTests.Tag1 + " 2", window.Rows[0]);
            }
        }

        [Fact]
        public void ScansContinuouslyUntilStopped()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                Button scan = window.Get<Button>("bt_ScanRepeat");
                // The same button starts and stops continuous reading, and its text shows which
                // state it is in. Until waits for a read count of at least 3 on the second row,
                // that is at least three rounds.
                Ui.Call(window.Form, "bt_ScanRepeat_Click");
                Assert.Equal("Stop Reading", scan.Text);
                Assert.True(Ui.Until(() => window.List.Items.Count == 2 && int.Parse(window.List.Items[1].SubItems[3].Text) >= 3));
                Ui.Call(window.Form, "bt_ScanRepeat_Click");
                Assert.True(Ui.Until(() => scan.Text == "Scan for Tags Continuously" && window.Get<Button>("bt_ScanOnce").Enabled));
                // After stopping, the reader is no longer busy.
                Assert.False(ReaderControlUHF._Reader.IsBusy());
            }
        }

        [Fact]
        public void WithoutRememberingIdsTheNextRoundReplacesTheListAndClearEmptiesIt()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                // With remembering off, each round replaces the list.
                window.Get<CheckBox>("MemoryOnCB").Checked = false;
                window.ScanOnce();
                Assert.Equal(2, window.List.Items.Count);
                window.Get<ComboBox>("MuxChoiceCBx").SelectedItem = "4 Port Multiplexer";
                window.Get<RadioButton>("radioButton2").Checked = true;
                // Only antenna 2 is selected, so its one tag replaces both rows of the first scan.
                window.ScanOnce();
                Assert.Equal(new[] { "2 E2806894 " + LibraryTests.Tag3 + " 1" }, window.Rows);
                // Clearing empties the list and resets the total to 0.
                Ui.Call(window.Form, "ClearButton_Click");
                Assert.Empty(window.List.Items);
                Assert.Equal("0", window.Get<Label>("lb_TagTotal").Text);
            }
        }

        [Fact]
        public void TheMultiplexerEnablesItsAntennasAndSelectsThem()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                window.Get<ComboBox>("MuxChoiceCBx").SelectedItem = "8 Port Multiplexer";
                // The 8-port choice enables radioButton8 but not radioButton9, and it enables the
                // sweep.
                Assert.True(window.Get<RadioButton>("radioButton8").Enabled);
                Assert.False(window.Get<RadioButton>("radioButton9").Enabled);
                Assert.True(window.Get<Button>("bt_MuxSweep").Enabled);
                MaskedTextBox antennas = window.Get<MaskedTextBox>("maskedTextBox1");
                // The antenna count box is kept within 1 to the port count: 12 becomes 8 and 0
                // becomes 1.
                antennas.Text = "12";
                Assert.Equal("8", antennas.Text);
                antennas.Text = "0";
                Assert.Equal("1", antennas.Text);
                // A smaller multiplexer cuts the antenna count down to its ports.
                window.Get<ComboBox>("MuxChoiceCBx").SelectedItem = "16 Port Multiplexer";
                antennas.Text = "12";
                // Under 16 ports, 12 is accepted. Switching to 4 ports cuts it to 4.
                window.Get<ComboBox>("MuxChoiceCBx").SelectedItem = "4 Port Multiplexer";
                Assert.Equal("4", antennas.Text);
                // Checking an antenna radio selects that antenna on the reader, so radio 3 gives
                // 3.
                window.Get<RadioButton>("radioButton3").Checked = true;
                Assert.Equal(3, ReaderControlUHF._Reader.AntennaSelected());
            }
        }

        [Fact]
        public void TheSweepWalksTheAntennasAndStops()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                window.Get<ComboBox>("MuxChoiceCBx").SelectedItem = "4 Port Multiplexer";
                // The sweep covers all four antennas. Until waits for the five rows the tags yield
                // across them.
                window.Get<MaskedTextBox>("maskedTextBox1").Text = "4";
                Ui.Call(window.Form, "MuxSweep_Click");
                Button sweep = window.Get<Button>("bt_MuxSweep");
                Assert.Equal("Stop Sweep", sweep.Text);
                Assert.True(Ui.Until(() => window.List.Items.Count == 5));
                Ui.Call(window.Form, "MuxSweep_Click");
                Assert.True(Ui.Until(() => sweep.Text == "Start Automatic Sweep" && window.Get<Button>("bt_ScanOnce").Enabled));
                // Each row's antenna is listed in EPC order and compared with the antenna each tag
                // was found on.
                string[] antennaOfEpc = window.List.Items.Cast<ListViewItem>().OrderBy(i => i.SubItems[2].Text).Select(i => i.SubItems[0].Text).ToArray();
                Assert.Equal(new[] { "1", "1", "2", "3", "4" }, antennaOfEpc);
            }
        }

        [Fact]
        public void SaveWritesTheListAsASemicolonSeparatedFile()
        {
            // GetTempFileName creates the file, so the save writes over an existing file.
            string file = Path.GetTempFileName();
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            using (Ui.Answering<Form> answering = new Ui.Answering<Form>())
            {
                window.Connect(standIn.Port);
                window.ScanOnce();
                window.Get<SaveFileDialog>("saveFileDialog1").FileName = file;
                // The FileOk handler is called directly with the dialog's file name, so no dialog
                // opens. No message means the save went through.
                Ui.Call(window.Form, "saveFileDialog1_FileOk", new CancelEventArgs());
                Assert.Empty(answering.Messages);
                // A file that can't be written is reported.
                window.Get<SaveFileDialog>("saveFileDialog1").FileName = Path.Combine(file, "x.csv");
                Ui.Call(window.Form, "saveFileDialog1_FileOk", new CancelEventArgs());
                Assert.StartsWith("Saving data failed: ", answering.Messages.Single());
            }
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            // The file holds a header, one line per listed tag, and a footer line with the date
            // and the reader's serial number and revisions.
            Assert.Equal(4, lines.Length);
            Assert.Equal("Antenna Number; Tag ID; EPC; Read Count; Time last read", lines[0]);
            Assert.StartsWith("1;E2801130;" + LibraryTests.Tag1 + ";1;", lines[1]);
            Assert.StartsWith("1;E2003412;" + LibraryTests.Tag2 + ";1;", lines[2]);
            Assert.StartsWith("Date:;", lines[3]);
            Assert.EndsWith("; Reader:;2026121300010001; HW Revision:;01.02; Firmware Revision:;02.15", lines[3]);
        }

        [Fact]
        public void ALostConnectionDuringASweepResetsTheWindow()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            using (Ui.Answering<Form> answering = new Ui.Answering<Form>())
            {
                window.Connect(standIn.Port);
                window.Get<ComboBox>("MuxChoiceCBx").SelectedItem = "4 Port Multiplexer";
                // Sweeping one antenna keeps the sweep on the antenna where both tags are found.
                // The reader is stopped only after they are listed.
                window.Get<MaskedTextBox>("maskedTextBox1").Text = "1";
                Ui.Call(window.Form, "MuxSweep_Click");
                Assert.True(Ui.Until(() => window.List.Items.Count == 2));
                standIn.Reader.Stop();
                // The connect button returning to "Connect Reader" marks the window's reset after
                // the lost connection.
                Assert.True(Ui.Until(() => window.Get<Button>("bt_connect").Text == "Connect Reader"));
                Assert.Contains("Connection to Reader lost", answering.Messages);
                Assert.False(ReaderControlUHF.isconnected);
                Assert.Empty(window.List.Items);
                Assert.False(window.Get<Button>("bt_ScanOnce").Enabled);

                using (StandIn again = new StandIn())
                {
                    window.Connect(again.Port);
                    Assert.True(ReaderControlUHF.isconnected);
                }
            }
        }

        [Fact]
        public void TheErrorLineShowsAnErrorOfContinuousReading()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                Ui.Call(window.Form, "bt_ScanRepeat_Click");
                Assert.True(Ui.Until(() => window.List.Items.Count == 2));
                standIn.Reader.Stop();
                Assert.True(Ui.Until(() => window.Get<Label>("label14").Text == "Communication interface lost"));
            }
        }

        [Fact]
        public void AColumnClickSortsByItAndASecondReversesIt()
        {
            // No reader is needed. Rows are added directly in the order B, C, A.
            using (Window window = new Window())
            {
                foreach (string epc in new[] { "B", "C", "A" })
                {
                    // The columns are antenna, tag ID, EPC, read count and time last read, so
                    // column 2 is the EPC.
                    window.List.Items.Add(new ListViewItem(new[] { "1", "T" + epc, epc, "1", "" }));
                }
                // The first click on a column sorts ascending.
                Ui.Call(window.Form, "Tag_Infos_ColumnClick", new ColumnClickEventArgs(2));
                Assert.Equal(new[] { "A", "B", "C" }, window.List.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
                // A second click on the same column reverses the order.
                Ui.Call(window.Form, "Tag_Infos_ColumnClick", new ColumnClickEventArgs(2));
                Assert.Equal(new[] { "C", "B", "A" }, window.List.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
            }
        }

        [Fact]
        public void HelpAboutOpensAndClosesAndFileExitClosesTheProgram()
        {
            using (Window window = new Window())
            {
                Ui.Call(window.Form, "aboutReaderControl2ToolStripMenuItem_Click");
                AboutBox about = Ui.Open<AboutBox>();
                // The about box's product label names the program and its version.
                Assert.Contains("ReaderControlUHF", Ui.Get<Label>(about, "labelProduct").Text);
                Assert.Contains("1.10.0", Ui.Get<Label>(about, "labelProduct").Text);
                // OK closes the about box, so it is no longer among the open forms.
                Ui.Call(about, "buttonOK_Click");
                Assert.Null(Ui.Open<AboutBox>());
                Ui.Call(window.Form, "exitToolStripMenuItem_Click");
                // Exit either disposes the main form or hides it.
                Assert.True(window.Form.IsDisposed || !window.Form.Visible);
            }
        }
    }
}
