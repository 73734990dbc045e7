/*
 * Drives the main window's logging, hardware configuration and password dialogs through the Ui
 * helpers against a StandIn reader, then checks what reached the reader and what was kept.
 * Ui.Answering registers a handler that fills in and closes a dialog when it opens, so each
 * answering scope wraps the one call that shows that dialog. The settings files configLogging.txt
 * and configReader.txt are written in the working directory. A fresh ReaderControlUHF then reads
 * them back after its static fields were set to other values, so only loading from the file can
 * restore them; each test deletes its file at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ReaderControlUHF.Tests
{
    /// <summary>
    /// The dialogs the main window opens, with the reader the Connect dialog made.
    /// </summary>
    public class DialogTests
    {
        [Fact]
        public void FileLoggingIsKeptInItsSettingsFileAndWritesTheListDuringAScan()
        {
            // A unique name in the temp folder keeps repeated or parallel runs from reading an
            // older log.
            string log = Path.Combine(Path.GetTempPath(), "taglog-" + Guid.NewGuid() + ".csv");
            string typedInterval = null;
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                using (new Ui.Answering<Logging>(dialog =>
                {
                    Ui.Get<TextBox>(dialog, "textBoxFileName").Text = log;
                    Ui.Get<CheckBox>(dialog, "checkBoxLoggingOn").Checked = true;
                    TextBox interval = Ui.Get<TextBox>(dialog, "textBoxInterval");
                    // The interval box keeps only digits, so the typed 1s reads back as 1, which
                    // is also the third line saved below.
                    interval.Text = "1s";
                    typedInterval = interval.Text;
                    Ui.Call(dialog, "buttonOK_Click");
                }))
                {
                    Ui.Call(window.Form, "fileLoggingToolStripMenuItem_Click");
                }
                Assert.Equal("1", typedInterval);
                // The file holds three lines in order: the log file name, the logging switch and
                // the interval.
                Assert.Equal(new[] { log, "True", "1" }, File.ReadAllLines("configLogging.txt"));

                // Cancel keeps the settings.
                using (new Ui.Answering<Logging>(dialog =>
                {
                    Ui.Get<TextBox>(dialog, "textBoxFileName").Text = "other.csv";
                    Ui.Call(dialog, "buttonCancel_Click");
                }))
                {
                    Ui.Call(window.Form, "fileLoggingToolStripMenuItem_Click");
                }
                // After the cancel, the static file name still holds the first log path, not
                // other.csv.
                Assert.Equal(log, ReaderControlUHF._loggingFileName);

                window.Connect(standIn.Port);
                // More than the interval after the start.
                Ui.Until(() => false, 1100);
                // One scan supplies the rows of the log checked after the window closes.
                window.ScanOnce();
            }
            string[] lines = File.ReadAllLines(log);
            File.Delete(log);
            // Four lines: the header, one row for each of the two tags on antenna 1, and a row
            // with the reader's serial number.
            Assert.Equal(4, lines.Length);
            Assert.Equal("Antenna Number; Tag ID; EPC; Read Count; Time last read", lines[0]);
            // The columns follow the header: antenna 1, TID E2801130, the EPC and a read count of
            // 1; the time of the read varies and is left unchecked.
            Assert.StartsWith("1;E2801130;" + LibraryTests.Tag1 + ";1;", lines[1]);
            Assert.Contains("; Reader:;2026121300010001;", lines[3]);

            // The next start shows them again.
            ReaderControlUHF._loggingFileName = "";
            ReaderControlUHF._loggingOn = false;
            // With the statics cleared above, the dialog can only show the saved values if the new
            // window reads configLogging.txt.
            using (ReaderControlUHF again = new ReaderControlUHF())
            using (Ui.Answering<Logging> answering = new Ui.Answering<Logging>(dialog =>
            {
                // The three fields are joined with spaces into one string so that one assert
                // checks them all.
                typedInterval = Ui.Get<TextBox>(dialog, "textBoxFileName").Text + " " + Ui.Get<CheckBox>(dialog, "checkBoxLoggingOn").Checked + " " + Ui.Get<TextBox>(dialog, "textBoxInterval").Text;
                Ui.Call(dialog, "buttonCancel_Click");
            }))
            {
                Ui.Call(again, "fileLoggingToolStripMenuItem_Click");
                Assert.Equal(log + " True 1", typedInterval);
            }
            // Deleting the settings file keeps a later ReaderControlUHF from loading this test's
            // logging settings.
            File.Delete("configLogging.txt");
        }

        [Fact]
        public void HardwareConfigurationReachesTheReaderWithinItsLimitsAndIsKept()
        {
            // Records whether the power-save box is visible each time the dialog is answered; the
            // handler runs once for each opening.
            List<bool> powerSaveShown = new List<bool>();
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                using (new Ui.Answering<Configuration>(dialog =>
                {
                    powerSaveShown.Add(Ui.Get<CheckBox>(dialog, "checkBoxPowerSave").Visible);
                    // Only the first opening switches views; the second opening fills in the
                    // values and confirms.
                    if (powerSaveShown.Count == 1)
                    {
                        // Switching to the full view reopens the dialog.
                        Ui.Call(dialog, "buttonView_Click");
                        return;
                    }
                    // The tag count 8 shows up in the reader's settings as SQV 4, and the
                    // unchecked power save as SPM OFF.
                    Ui.Get<TextBox>(dialog, "textBoxRFPower").Text = "100";
                    Ui.Get<TextBox>(dialog, "textBoxTagCount").Text = "8";
                    Ui.Get<CheckBox>(dialog, "checkBoxPowerSave").Checked = false;
                    Ui.Call(dialog, "buttonOK_Click");
                }))
                {
                    Ui.Call(window.Form, "configureHardwareToolStripMenuItem_Click");
                }
                Assert.Equal(new List<bool> { false, true }, powerSaveShown);
                // Past the maximum, the power comes back clamped to it.
                Assert.Equal(27, ReaderControlUHF._Reader.RFPower());
                List<string> settings = LibraryTests.Settings(ReaderControlUHF._Reader);
                Assert.Contains("PWR 27", settings);
                Assert.Contains("SQV 4", settings);
                Assert.Contains("SPM OFF", settings);
                // The saved file keeps the clamped power 27, not the typed 100, together with the
                // tag count 8.
                Assert.Equal(new[] { "False", "27", "8", "False" }, File.ReadAllLines("configReader.txt"));
            }

            // The next start reads them back and hands them to the next reader.
            ReaderControlUHF._RF_Power = 17;
            ReaderControlUHF._Expected_TagCount = 20;
            // With isconnected false, the new window starts unconnected, so its connect button
            // goes through the Connect dialog below.
            ReaderControlUHF.isconnected = false;
            using (StandIn standIn = new StandIn())
            using (ReaderControlUHF again = new ReaderControlUHF())
            {
                // Showing the window loads configReader.txt, which replaces the 17 and 20 set
                // above.
                again.Show();
                Assert.Equal(27, ReaderControlUHF._RF_Power);
                Assert.Equal(8, ReaderControlUHF._Expected_TagCount);
                Assert.False(ReaderControlUHF._simpleConfig);
                Ui.Call(again, "bt_connect_Click");
                Connect dialog = Ui.Open<Connect>();
                Ui.Get<TextBox>(dialog, "textBoxIPAddress").Text = "127.0.0.1";
                Ui.Get<TextBox>(dialog, "textBoxTCPPort").Text = standIn.Port.ToString();
                // The new reader receives the loaded power 27 when it connects.
                Ui.Call(dialog, "buttonConnect_Click");
                Assert.Contains("PWR 27", LibraryTests.Settings(ReaderControlUHF._Reader));
                again.Close();
            }
            File.Delete("configReader.txt");
        }

        [Fact]
        public void PasswordsAreSetSavedAndLoadedFromTheDialog()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            using (new Ui.Answering<Form>())
            using (PasswordManagementWindow dialog = new PasswordManagementWindow())
            {
                window.Connect(standIn.Port);
                dialog.Show();
                TextBox access = Ui.Get<TextBox>(dialog, "textBoxAccessPassword");
                Button set = Ui.Get<Button>(dialog, "buttonSetAccessPassword");
                Button save = Ui.Get<Button>(dialog, "buttonSaveAccessPassword");
                Button load = Ui.Get<Button>(dialog, "buttonLoadAccessPassword");
                // Seven hex digits are too few: the set button stays disabled until all eight are
                // typed.
                access.Text = "C0FFEE0";
                Assert.False(set.Enabled);
                // A non-hex character is refused, and the box keeps its previous text.
                access.Text = "C0FFEE0X";
                Assert.Equal("C0FFEE0", access.Text);
                access.Text = "C0FFEE00";
                Assert.True(set.Enabled);
                // Save and load stay disabled until a slot is chosen in the slot list.
                Assert.False(save.Enabled);
                Assert.False(load.Enabled);
                Ui.Get<ComboBox>(dialog, "comboBoxAccessSlot").SelectedIndex = 2;
                Assert.True(save.Enabled);
                Assert.True(load.Enabled);

                // The tag on antenna 3 has the access password C0FFEE00.
                ReaderControlUHF._Reader.AntennaSelected(3);
                // Saves the typed C0FFEE00 to the chosen slot before a wrong password replaces it
                // as the one in use.
                Ui.Call(dialog, "buttonSaveAccessPassword_Click");
                access.Text = "12345678";
                Ui.Call(dialog, "buttonSetAccessPassword_Click");
                // With the wrong password the read fails; loading from the slot puts C0FFEE00
                // back, and the one tag on antenna 3 answers.
                Assert.Throws<InvalidOperationException>(() => ReaderControlUHF._Reader.ReadDataFromTag("USR", 0, 1, false));
                Ui.Call(dialog, "buttonLoadAccessPassword_Click");
                Assert.Single(ReaderControlUHF._Reader.ReadDataFromTag("USR", 0, 1, false));

                // The tag on antenna 2 has the kill password 1A2B3C4D.
                ReaderControlUHF._Reader.AntennaSelected(2);
                TextBox kill = Ui.Get<TextBox>(dialog, "textBoxKillPassword");
                kill.Text = "1A2B3C4D";
                Ui.Get<ComboBox>(dialog, "comboBoxKillSlot").SelectedIndex = 5;
                // The kill password follows the same order: save the right password, set a wrong
                // one, then load. The kill succeeds only because the load replaced the password in
                // use.
                Ui.Call(dialog, "buttonSaveKillPassword_Click");
                kill.Text = "00000001";
                Ui.Call(dialog, "buttonSetKillPassword_Click");
                Ui.Call(dialog, "buttonLoadKillPassword_Click");
                Assert.Equal(new List<string> { LibraryTests.Tag3 }, ReaderControlUHF._Reader.KillTag(false));
            }
        }
    }
}
