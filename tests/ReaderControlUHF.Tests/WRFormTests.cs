using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace ReaderControlUHF.Tests
{
    /// <summary>
    /// The read/write dialog, opened from the main window for the first listed tag.
    /// </summary>
    public class WRFormTests
    {
        // The read dialog's memory types, in the order of its list.
        private const int UserMemory = 0, TagId = 1, Epc = 2, Nsi = 3, PcLength = 4, AccessPassword = 5, KillPassword = 6;

        /// <summary>
        /// The scan fills the list so row 0 exists. WRbutton_Click opens the dialog for the
        /// selected row, and the newest open WRForm is taken as that dialog.
        /// </summary>
        private static WRForm Open(Window window)
        {
            window.ScanOnce();
            window.List.Items[0].Selected = true;
            Ui.Call(window.Form, "WRbutton_Click");
            return Ui.Open<WRForm>();
        }

        /// <summary>
        /// The memory type is chosen by its index in the read list, e.g. Epc = 2. When blocks is
        /// null the block count box keeps whatever it already holds.
        /// </summary>
        private static string Read(WRForm form, int memoryType, string blocks = null)
        {
            Ui.Get<ComboBox>(form, "comboBoxReadMemoryType").SelectedIndex = memoryType;
            if (blocks != null)
            {
                Ui.Get<MaskedTextBox>(form, "NumberBlocks").Text = blocks;
            }
            Ui.Call(form, "ReadData_Click");
            return Ui.Get<TextBox>(form, "textBoxDataRead").Text;
        }

        /// <summary>Writes with the dialog's write memory types (user, EPC, NSI, PC length, access, kill); returns its verdict.</summary>
        private static string Write(WRForm form, int memoryType, string data, bool hex = true)
        {
            Ui.Get<ComboBox>(form, "comboBoxWriteMemoryType").SelectedIndex = memoryType;
            CheckBox hexWrite = Ui.Get<CheckBox>(form, "checkBox_HexWrite");
            // The hex box is set only when the dialog leaves it enabled. For the other memory
            // types its state stays as the dialog set it.
            if (hexWrite.Enabled)
            {
                hexWrite.Checked = hex;
            }
            Ui.Get<TextBox>(form, "textBox_WriteData").Text = data;
            Ui.Call(form, "WriteButton_Click");
            // The verdict label reads "Success" or "Failed" after the handler returns.
            return Ui.Get<Label>(form, "SuccessWrite").Text;
        }

        [Fact]
        public void ReadsEachMemoryTypeOfTheSelectedTag()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                WRForm form = Open(window);
                Assert.Equal("0000", Read(form, UserMemory));
                Assert.Equal("Success", Ui.Get<Label>(form, "lb_Read_Success").Text);
                // Six blocks of one word each come back as 6 × 4 = 24 hex digits.
                Assert.Equal("E28011302000A1B2C3D40001", Read(form, TagId, "6"));
                Assert.Equal(LibraryTests.Tag1, Read(form, Epc, "6"));
                Assert.Equal("0", Read(form, Nsi));
                // A PC length of 6 matches the six-word EPC read just above.
                Assert.Equal("6", Read(form, PcLength));
                Assert.Equal("00000000", Read(form, AccessPassword));
                Assert.Equal("00000000", Read(form, KillPassword));
                form.Close();
            }
        }

        [Fact]
        public void WritesUserMemoryEpcAndPasswordsAndReadsThemBackInHexAndText()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                WRForm form = Open(window);
                // Write index 0 is user memory, written as text with hex off. Reading one block
                // then gives "4869", the ASCII codes of 'H' (0x48) and 'i' (0x69).
                Assert.Equal("Success", Write(form, 0, "Hi", false));
                Assert.Equal("4869", Read(form, UserMemory, "1"));
                // Toggling HexCB re-renders the last read result without a new read, as text and
                // then as hex again.
                Ui.Get<CheckBox>(form, "HexCB").Checked = false;
                Assert.Equal("Hi", Ui.Get<TextBox>(form, "textBoxDataRead").Text);
                Ui.Get<CheckBox>(form, "HexCB").Checked = true;
                Assert.Equal("4869", Ui.Get<TextBox>(form, "textBoxDataRead").Text);

                // Write index 1 is the EPC. The one written word appears at the start of the
                // six-block read.
                Assert.Equal("Success", Write(form, 1, "ABCD"));
                Assert.Equal("ABCD33B2DDD9014000000001", Read(form, Epc, "6"));
                // Write index 4 is the access password, while the read list has it at 5.
                Assert.Equal("Success", Write(form, 4, "0BADF00D"));
                Assert.Equal("0BADF00D", Read(form, AccessPassword));
                Assert.Equal("Success", Write(form, 5, "12345678"));
                Assert.Equal("12345678", Read(form, KillPassword));
                form.Close();
            }
        }

        [Fact]
        public void WritesTheNumberingSystemIdentifierInHex()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            using (new Ui.Answering<Form>())
            {
                window.Connect(standIn.Port);
                WRForm form = Open(window);
                // Write index 2 is the NSI, entered as hex.
                Assert.Equal("Success", Write(form, 2, "0A5"));
                // NSI shows the low byte of the PC word.
                Assert.Equal("165", Read(form, Nsi));
                form.Close();
            }
        }

        [Fact]
        public void ALockedBankRefusesLaterWrites()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            using (Ui.Answering<Form> answering = new Ui.Answering<Form>())
            {
                window.Connect(standIn.Port);
                WRForm form = Open(window);
                // Locks the bank at list index 0 with the lock mode at index 3.
                Ui.Get<ComboBox>(form, "comboBoxBlockToLock").SelectedIndex = 0;
                Ui.Get<ComboBox>(form, "comboBoxLockMode").SelectedIndex = 3;
                Ui.Call(form, "LockButton_Click");
                Assert.Equal("Success", Ui.Get<Label>(form, "labelLockSuccess").Text);
                // A later write to user memory fails, and the reason arrives in a message box.
                Assert.Equal("Failed", Write(form, 0, "1234"));
                Assert.Contains("Memory of tag was locked", string.Join(" ", answering.Messages));
                form.Close();
            }
        }

        [Fact]
        public void ADialogWhoseSetupFailsClosesAndTheWindowListsAgain()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            using (Ui.Answering<Form> answering = new Ui.Answering<Form>())
            {
                window.Connect(standIn.Port);
                window.ScanOnce();
                // An antenna that does not parse.
                window.List.Items[0].SubItems[0].Text = "x";
                window.List.Items[0].Selected = true;
                // The dialog cannot set up the reader for antenna "x" and closes itself with a
                // message.
                Ui.Call(window.Form, "WRbutton_Click");
                // Mono keeps a form closed during its Load among the open forms, disposed.
                WRForm form = Ui.Open<WRForm>();
                Assert.True(form == null || form.IsDisposed);
                Assert.Equal(new[] { "Setting up reader failed" }, answering.Messages);
                // The list works after the failure. The row's count of 2 comes from this scan plus
                // the first one.
                window.ScanOnce();
                Assert.Contains("1 E2003412 " + LibraryTests.Tag2 + " 2", window.Rows);
            }
        }

        [Fact]
        public void TheMaskKeepsTheDialogToItsTagUntilItCloses()
        {
            using (StandIn standIn = new StandIn())
            using (Window window = new Window())
            {
                window.Connect(standIn.Port);
                WRForm form = Open(window);
                // While the dialog is open, an inventory through the program's reader finds only
                // Tag1, the selected tag.
                Assert.Equal(new List<string> { LibraryTests.Tag1 }, ReaderControlUHF._Reader.EPCRead(false));
                form.Close();
                // Closing the dialog lifts the restriction, so both tags are found again.
                Assert.Equal(2, ReaderControlUHF._Reader.EPCRead(false).Count);
                // The window lists tags again.
                window.ScanOnce();
                // The count is 2 because Open already scanned once.
                Assert.Equal("2", window.List.Items[0].SubItems[3].Text);
            }
        }
    }
}
