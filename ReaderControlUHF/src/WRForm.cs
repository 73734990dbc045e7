/*
 * Runs a dialog for one tag chosen in the main form: it reads a chosen memory area, writes hex or
 * text data to one, and sets an area's lock mode, all through the shared ReaderControlUHF._Reader.
 * The constructor copies the selected tag, fills the three area lists, hooks three reader events
 * and sets the antenna and a TID mask for this tag, and FormClosing unhooks the events and turns
 * the mask off. Read and lock requests return at once and their results come back as reader
 * events, which are moved onto the GUI thread before they touch controls, while a write reports
 * its result directly. The two hex checkboxes switch the read and write boxes between hex digits
 * and UTF-8 text, and the block box handlers hold their fields at -1 whenever the input is
 * unusable.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

namespace ReaderControlUHF
{
    public partial class WRForm : Form
    {
        /// <summary>
        /// Mirrors HexCB: true shows read data as hex digits, and false makes the data event decode
        /// them to UTF-8 text (except for NSI and PC Length).
        /// </summary>
        internal bool _HexNotation=true;
        /// <summary>
        /// Mirrors checkBox_HexWrite; while true the write box must hold only hex digits, and while
        /// false the write click encodes its text as UTF-8 hex before sending.
        /// </summary>
        internal bool _WriteHexNotation = true;
        /// <summary>
        /// Count of blocks to read; -1 marks an unusable count. Starts at 1 to match NumberBlocks'
        /// initial text "1".
        /// </summary>
        internal int _NumberBlocksRead=1;
        /// <summary>
        /// First block to read, or -1 when the box is unusable; the block box handlers enable Read
        /// only while both this and the block count are above -1.
        /// </summary>
        internal int _StartblockRead;
        internal int _LockBlockNumber=-1;
        /// <summary>
        /// First block to write, or -1 when unusable; the write click adds 2 to it for the EPC
        /// area.
        /// </summary>
        internal int _StartBlockWrite; 
        /// <summary>
        /// The form's own tag object, used for the header labels, the antenna number and the TID
        /// selection mask.
        /// </summary>
        internal localRFIDTag _WRFormtag;
        /// <summary>
        /// True from a Read click until the first data event that returns non-empty data, so only
        /// that event shows the green Success label and pauses.
        /// </summary>
        internal bool _Readbutton;
        // Set when the reader setup in the constructor fails; the form then closes once loaded.
        internal bool _setupFailed;
        /// <summary>
        /// Same shape as EventHandler, so each reader event handler can wrap itself and re-run on
        /// the GUI thread through Control.Invoke.
        /// </summary>
        private delegate void MyCallback(object sender, EventArgs e);

        public WRForm()
        {
            InitializeComponent();

            // Copies five fields from the tag chosen in the main form; the header labels and the
            // antenna and mask setup below all read from this object.
            _WRFormtag = new localRFIDTag();
            _WRFormtag.Antenna = ReaderControlUHF._selectedTag.Antenna; 
            _WRFormtag.ReadCount = ReaderControlUHF._selectedTag.ReadCount;
            _WRFormtag.TagID = ReaderControlUHF._selectedTag.TagID;
            _WRFormtag.EPC = ReaderControlUHF._selectedTag.EPC;
            _WRFormtag.Time = ReaderControlUHF._selectedTag.Time;
            // The item texts matter: every switch in this form keys on their first three
            // characters ("Use", "Tag", "EPC", "Num", "PC " with its space, "Acc", "Kil"), so an
            // item whose prefix changes falls through every case.
            comboBoxReadMemoryType.Items.Add("User Memory");
            comboBoxReadMemoryType.Items.Add("Tag ID");
            comboBoxReadMemoryType.Items.Add("EPC");
            comboBoxReadMemoryType.Items.Add("Numbering System Identifier (NSI)");
            comboBoxReadMemoryType.Items.Add("PC Length");
            comboBoxReadMemoryType.Items.Add("Access Password");
            comboBoxReadMemoryType.Items.Add("Kill Password");
            // Setting the index raises comboBoxReadMemoryType_SelectedIndexChanged, which clears
            // the read box, enables and checks HexCB and enables both block boxes for User Memory.
            comboBoxReadMemoryType.SelectedIndex = 0;
            comboBoxWriteMemoryType.Items.Add("User Memory");
            comboBoxWriteMemoryType.Items.Add("EPC");
            comboBoxWriteMemoryType.Items.Add("Numbering System Identifier (NSI)");
            comboBoxWriteMemoryType.Items.Add("PC Length");
            comboBoxWriteMemoryType.Items.Add("Access Password");
            comboBoxWriteMemoryType.Items.Add("Kill Password");
            // Likewise raises comboBoxWriteMemoryType_SelectedIndexChanged, which enables the
            // write hex checkbox and the start block box for User Memory.
            comboBoxWriteMemoryType.SelectedIndex = 0;
            // The order here is tied to LockButton_Click, which maps indexes 0 to 3 to "USR",
            // "EPC", "ACP" and "KLP", and to the lock-mode handler, which treats indexes above 1
            // as the two password areas.
            comboBoxBlockToLock.Items.Add("User Memory");
            comboBoxBlockToLock.Items.Add("EPC");
            comboBoxBlockToLock.Items.Add("Access Password");
            comboBoxBlockToLock.Items.Add("Kill Password");
            // This must run before the next line: it raises
            // comboBoxBlockToLock_SelectedIndexChanged, which fills comboBoxLockMode, and
            // selecting index 0 of an empty combo box would throw.
            comboBoxBlockToLock.SelectedIndex = 0;
            comboBoxLockMode.SelectedIndex = 0;
            SuccessWrite.Text = "";
            lb_Read_Success.Text = "";
            labelLockSuccess.Text = "";
            ReadData.Enabled = true;
            // Write starts disabled because the write box is empty; WriteData_TextChanged and
            // WriteStartBlock_TextChanged enable it once there is a valid start block and data.
            WriteButton.Enabled = false;
            // Appends to the designer texts "Tag ID: ", "Antenna: " and "EPC: ".
            TagID.Text = TagID.Text + _WRFormtag.TagID;
            Antenna.Text = Antenna.Text + _WRFormtag.Antenna;
            TagType.Text = TagType.Text + _WRFormtag.EPC;

            // Register @ HF Event handler
            ReaderControlUHF._Reader.DataReadEvent += _Reader_DataReadEvent;
            // Each of these three subscriptions is removed in WRForm_FormClosing; otherwise the
            // reader would keep a reference to this form and call into it after it closes.
            ReaderControlUHF._Reader.ReadDataCompletedEvent += _Reader_ReadDataCompletedEvent;
            ReaderControlUHF._Reader.TagBlockLockStateChangedEvent += _Reader_TagBlockLockStateChangedEvent;

            // have a mask set on for just this tag
            // also set antenna
            HexCB.Checked = true;
            // Everything in the try shares one catch, so a non-numeric antenna text (Int32.Parse
            // throws FormatException) fails setup the same way as a reader error.
            try
            {
                ReaderControlUHF._Reader.AntennaSelected( (Int32.Parse(_WRFormtag.Antenna)));
	            
                UHFdevices.SelectionMask selMask = new UHFdevices.SelectionMask("TID", _WRFormtag.TagID, 0); 

                ReaderControlUHF._Reader.SetMask(selMask);
            }
            catch
            {
                MessageBox.Show("Setting up reader failed");
                // Closing waits for Load: a Close inside the constructor raises no FormClosing or
                // FormClosed, so the reader handlers would stay attached.
                _setupFailed = true;
            }
        }

 #region Events Reader_DataReadEvent
            /// <summary>
            /// This re-enables Read once the reader reports the read is finished, on the GUI
            /// thread.
            /// </summary>
            void _Reader_ReadDataCompletedEvent(object sender, EventArgs e)
        {
            // InvalidRequired is true when the event arrives on a thread other than the GUI
            // thread; Invoke re-runs this same handler there and blocks the calling thread until
            // it finishes, so the else branch only runs where controls may be touched.
            if (ReadData.InvokeRequired)
            {
                MyCallback callback = new MyCallback(_Reader_ReadDataCompletedEvent);

                this.Invoke(callback, new object[] { sender, e });   // invoke in GUI thread
            }
            else
            {
                // Read was disabled in ReadData_Click; this turns it back on once the reader
                // reports the request finished.
                ReadData.Enabled = true;
            }
        }

        void _Reader_DataReadEvent(object sender, EventArgs e)
        {
            // Same GUI-thread hand-off as the completion handler.
            if (lb_Read_Success.InvokeRequired)
            {
                // MyCallback is a delegate
                MyCallback callback = new MyCallback(_Reader_DataReadEvent);

                this.Invoke(callback, new object[] { sender, e });   // invoke in GUI thread
            }
            else
            {
	            //		Display data
                UHFdevices.RfidTag tag = ReaderControlUHF._Reader.FetchNextTagRead();
                // Stays empty if the combo text matched no case, which leaves the Success label
                // hidden below.
                string strRead="";
                // Picks the tag field for the area selected in the read combo when the event
                // arrives, not when Read was clicked.
                switch (comboBoxReadMemoryType.Text.Substring(0, 3))
                {
                    case "Use":
                        strRead = tag.UserMemory;
                        break;
                    case "EPC":
                        strRead = tag.EPC;
                        break;
                    case "Tag":
                        strRead = tag.TagId;
                        break;
                    case "Acc":
                        strRead = tag.AccessPasswd;
                        break;
                    case "Kil":
                        strRead = tag.KillPasswd;
                        break;
                    case "PC ":
                        // PC Length and NSI are turned into strings with ToString and are skipped
                        // by the hex-to-text step below.
                        strRead = tag.EPCLength.ToString();
                        break;
                    case "Num":
                        strRead = tag.NSI.ToString();
                        break;
                }

                // Text mode decodes pairs of hex digits into bytes and then UTF-8: "4869" gives
                // bytes 0x48 and 0x69, shown as "Hi". Length / 2 rounds down, so an odd final
                // digit is dropped, e.g. "486" yields just "H".
                if (!_HexNotation && (!this.comboBoxReadMemoryType.Text.StartsWith("Num")) && (!this.comboBoxReadMemoryType.Text.StartsWith("PC ")))        
                {
                    byte[] byteStr = new byte[strRead.Length / 2];
                    for (int i = 0; i < strRead.Length / 2; ++i)
                    {
                        // High digit times 16 plus low digit: "4" and "8" give 4 * 16 + 8 = 72
                        // (0x48).
                        byteStr[i] = (byte)(Byte.Parse(strRead.Substring(i * 2, 1), System.Globalization.NumberStyles.HexNumber) * 16 +
                            Byte.Parse(strRead.Substring(i * 2 + 1, 1), System.Globalization.NumberStyles.HexNumber));
                    }
                    strRead = System.Text.Encoding.UTF8.GetString(byteStr);
                    textBoxDataRead.Text = strRead;
                }
                else
                {
                    textBoxDataRead.Text = strRead;
                }
                // Update paints the box now, before the pause below holds the GUI thread.
                textBoxDataRead.Update();

                // Success needs non-empty data; clearing the flag keeps later data events from the
                // same request from repeating the label and the pause.
                if (_Readbutton)
                {
                    if (strRead.Length > 0)
                    {
                        _Readbutton = false;
                        lb_Read_Success.BackColor = Color.Green;
                        lb_Read_Success.Text = "Success";
                        lb_Read_Success.Visible = true;
                        // The label is painted here because the Sleep that follows blocks the GUI
                        // thread, and nothing else would draw during it.
                        lb_Read_Success.Update();
                        Thread.Sleep(500);	// leave success message on screen 0.5s
                    }
                }
            }
        }
        #endregion Reader_DataReadEvent 


        /// <summary>
        /// Closing from Load does raise FormClosing, so the reader handlers are removed and the
        /// mask set in the constructor is turned off.
        /// </summary>
        private void WRForm_Load(object sender, EventArgs e)
        {
            if (_setupFailed)
            {
                Close();
            }
        }

        /// <summary>
        /// Keeps _StartblockRead in step with the box. The mask allows only digits, so a failed
        /// parse or a negative value both end as -1 with the box cleared; clearing raises this
        /// handler again with "", which skips the parse and keeps -1, so Read stays disabled.
        /// </summary>
        private void Startblock_TextChanged(object sender, EventArgs e)
        {
            if (Startblock.Text != "" && !int.TryParse(Startblock.Text, out _StartblockRead))
            {
                Startblock.Text = "";
                _StartblockRead = -1;
            }

            if (_StartblockRead < 0)
            {
                _StartblockRead = -1;
                Startblock.Text = "";
            }

            // Zero passes this check, so a start of 0 and a count of 0 both leave Read enabled.
            if (_StartblockRead > -1 && _NumberBlocksRead > -1)
                ReadData.Enabled = true;
            else
                ReadData.Enabled = false;
        }

        /// <summary>
        /// Same rules as Startblock_TextChanged, applied to the block count; either box can enable
        /// or disable Read, because each handler re-checks both fields.
        /// </summary>
        private void NumberBlocks_TextChanged(object sender, EventArgs e)
        {
            if (NumberBlocks.Text != "" && !int.TryParse(NumberBlocks.Text, out _NumberBlocksRead))
            {
                NumberBlocks.Text = "";
                _NumberBlocksRead = -1;
            }

            if (_NumberBlocksRead < 0)
            {
                _NumberBlocksRead = -1;
                NumberBlocks.Text = "";
            }

            if (_StartblockRead > -1 && _NumberBlocksRead > -1)
                ReadData.Enabled = true;
            else
                ReadData.Enabled = false;
        }

        /// <summary>
        /// Checking converts the current read text to hex, and unchecking converts hex back to
        /// text; the read combo handler clears the box before it flips this checkbox, so that path
        /// converts an empty string.
        /// </summary>
        private void HexCB_CheckedChanged(object sender, EventArgs e)
        {
            if (HexCB.Checked)
            {
                _HexNotation = true;
                if (textBoxDataRead.Text != "")
                {
                    // this converts textbox string to hexadecimal
                    //	from ascii string
                    string strTemp = "";
                    // UTF-8 bytes written as two upper-case hex digits each: "Hi" becomes "4869",
                    // and "é" (two UTF-8 bytes) becomes "C3A9".
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(textBoxDataRead.Text);	//	convert 
                    for (int i = 0; i < byteArray.Length; ++i)
                        strTemp += byteArray[i].ToString("X2");
                    textBoxDataRead.Text = strTemp;
                }
            }
            else
            {
                _HexNotation = false;	// need to convert data to ASCII

                // Decodes the hex pairs the same way as the data event, so a trailing odd digit is
                // dropped.
                byte[] byteStr = new byte[textBoxDataRead.Text.Length / 2];
                for (int i = 0; i < textBoxDataRead.Text.Length / 2; ++i)
                {
                    byteStr[i] = (byte)(Byte.Parse(textBoxDataRead.Text.Substring(i * 2, 1), System.Globalization.NumberStyles.HexNumber) * 16 +
                        Byte.Parse(textBoxDataRead.Text.Substring(i * 2 + 1, 1), System.Globalization.NumberStyles.HexNumber));
                }
                textBoxDataRead.Text = System.Text.Encoding.UTF8.GetString(byteStr);
            }
        }

        /// <summary>
        /// Sends the read request and returns; the data arrives later through
        /// _Reader_DataReadEvent, and Read is re-enabled in _Reader_ReadDataCompletedEvent.
        /// </summary>
        private void ReadData_Click(object sender, EventArgs e)
        {
            ReadData.Enabled = false;
            textBoxDataRead.Text = ""; // clear read data box

            this._Readbutton = true;

            try
            {
                // NSI and PC Length are read from the EPC area too; their combo settings pin the
                // count at 1, and all three start at 0 whatever the start box says.
                switch (this.comboBoxReadMemoryType.Text.Substring(0, 3))
                {
                    case "Use":
                        ReaderControlUHF._Reader.ReadDataFromTag("USR", _StartblockRead, _NumberBlocksRead, false, false);
                        break;
                    case "Num":
                    case "PC ":
                    case "EPC":
                        ReaderControlUHF._Reader.ReadDataFromTag("EPC", 0, _NumberBlocksRead, false, false); /* always start read EPC at beginning */
                        break;
                    case "Tag":
                        ReaderControlUHF._Reader.ReadDataFromTag("TID", _StartblockRead, _NumberBlocksRead, false, false);
                        break;
                    case "Acc":
                        ReaderControlUHF._Reader.ReadDataFromTag("ACP", _StartblockRead, _NumberBlocksRead, false, false);
                        break;
                    case "Kil":
                        ReaderControlUHF._Reader.ReadDataFromTag("KLP", _StartblockRead, _NumberBlocksRead, false, false);
                        break;
                }
                // Hiding the label here means Success only appears when a data event brings
                // non-empty data.
                lb_Read_Success.Visible = false;
                // Wait for data read
                // the reader generates an event when this is finished
                // we will get informed on the Reader_DataReadEvent event		
            }
            catch (InvalidOperationException ex)
            {
                MessageBox.Show("Reading failed: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : ""));
                lb_Read_Success.Text = "Failed";
                lb_Read_Success.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// Same -1 handling as the read boxes; Write also needs non-empty data text.
        /// </summary>
        private void WriteStartBlock_TextChanged(object sender, EventArgs e)
        {
            if (WriteStartBlock.Text.Length > 0 && !int.TryParse(WriteStartBlock.Text, out _StartBlockWrite))
            {
                WriteStartBlock.Text = "";
                _StartBlockWrite = -1;
            }

            if (_StartBlockWrite < 0)
            {
                _StartBlockWrite = -1;
                WriteStartBlock.Text = "";
            }

            if (_StartBlockWrite > -1 && textBox_WriteData.Text.Length > 0)
                WriteButton.Enabled = true;
            else
                WriteButton.Enabled = false;
        }

        /// <summary>
        /// Converts and pads the data, sends it, and shows Success only when the write call and the
        /// two calls after it all return without throwing.
        /// </summary>
        private void WriteButton_Click(object sender, EventArgs e)
        {
            string dataToWrite = "";
            try
            {
                // PC Length and NSI are always sent as the raw text in the box, whatever the hex
                // checkbox says. Other areas are converted from text to hex only when hex notation
                // is off.
                if (this._WriteHexNotation || (this.comboBoxWriteMemoryType.Text.StartsWith("PC")) || (this.comboBoxWriteMemoryType.Text.StartsWith("Num")))
                    dataToWrite = textBox_WriteData.Text;
                else
                { // convert ascii to hex string for writing
                    // UTF-8 text to hex, e.g. "Hi" becomes "4869".
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(textBox_WriteData.Text);	//	convert 
                    for (int i = 0; i < byteArray.Length; ++i)
                        dataToWrite += byteArray[i].ToString("X2");
                }

                // Each block holds four hex digits (two bytes). The data is padded with '0' until
                // its length is a multiple of four, e.g. "ABC" becomes "ABC0", and text "Hi"
                // becomes "4869", which needs no padding. PC Length and NSI are left unpadded because
                // they are sent as typed.
                while ((dataToWrite.Length % 4 != 0) && (!this.comboBoxWriteMemoryType.Text.StartsWith("PC")) && (!this.comboBoxWriteMemoryType.Text.StartsWith("Num")))
                    dataToWrite += "0";	// pad to blocks

                try
                {
                    // Keys on the first three characters as elsewhere; there is no "Tag" case
                    // because Tag ID is not in the write list.
                    switch (comboBoxWriteMemoryType.Text.Substring(0, 3))
                    {
                        case "Use":
                            ReaderControlUHF._Reader.WriteDataOnTag("USR", dataToWrite, _StartBlockWrite, false, false);
                            break;
                        case "EPC":
                            // For EPC the start block from the box is shifted by 2, so a start of
                            // 0 writes from block 2; the other areas use the box value as it is.
                            ReaderControlUHF._Reader.WriteDataOnTag("EPC", dataToWrite, _StartBlockWrite + 2, false, false);
                            break;
                        case "Acc":
                            ReaderControlUHF._Reader.WriteDataOnTag("ACP", dataToWrite, _StartBlockWrite, false, false);
                            break;
                        case "Kil":
                            ReaderControlUHF._Reader.WriteDataOnTag("KLP", dataToWrite, _StartBlockWrite, false, false);
                            break;
                        case "Num":
                            ReaderControlUHF._Reader.WriteDataOnTag("NSI", dataToWrite, _StartBlockWrite, false, false);
                            break;
                        case "PC ":
                            ReaderControlUHF._Reader.WriteDataOnTag("PCLENGTH", dataToWrite, _StartBlockWrite, false, false);
                            break;
                    }
                    // Fetch next tag
                    ReaderControlUHF._Reader.FetchNextTagWritten();
                    // As with the write itself, only whether these calls throw matters here;
                    // nothing they return is kept.
                    ReaderControlUHF._Reader.EmptyWrittenTagQueue();	// empty written
                    SuccessWrite.Text = "Success";
                    SuccessWrite.BackColor = Color.Green;
                }
                catch (System.Exception ex)
                {
                    // The inner catch covers the reader calls; the message asks the user to read
                    // the data back, since the error alone does not tell whether the tag was
                    // written.
                    MessageBox.Show("Writing Method reported error: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : "") + " - please check if data was written by reading back data");
                    SuccessWrite.Text = "Failed";
                    SuccessWrite.BackColor = Color.Red;
                }
            }
            catch (System.Exception ex)
            {
                // The outer catch covers the conversion and padding before any reader call, with
                // the same message and label.
                MessageBox.Show("Writing Method reported error: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : "") + " - please check if data was written by reading back data");
                SuccessWrite.Text = "Failed";
                SuccessWrite.BackColor = Color.Red;
            }
        }

        private void LockBlockNumber_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The area index maps to codes in the order the constructor added them; the lock mode
        /// index 0 to 3 is passed as it stands, its meaning following the list built for that area.
        /// Success comes later from _Reader_TagBlockLockStateChangedEvent.
        /// </summary>
        private void LockButton_Click(object sender, EventArgs e)
        {
            try
            {
                switch (this.comboBoxBlockToLock.SelectedIndex)
                {
                    case 0:
                        ReaderControlUHF._Reader.SetTagBlockLockState("USR", this.comboBoxLockMode.SelectedIndex, false, false);
                        break;
                    case 1:
                        ReaderControlUHF._Reader.SetTagBlockLockState("EPC", this.comboBoxLockMode.SelectedIndex, false, false);
                        break;
                    case 2:
                        ReaderControlUHF._Reader.SetTagBlockLockState("ACP", this.comboBoxLockMode.SelectedIndex, false, false);
                        break;
                    case 3:
                        ReaderControlUHF._Reader.SetTagBlockLockState("KLP", this.comboBoxLockMode.SelectedIndex, false, false);
                        break;
                }

                // ready for another
                this.labelLockSuccess.Visible = false;
            }
            catch
            {
                // Any exception shows Failed here, with no message box, unlike read and write.
                this.labelLockSuccess.Visible = true;
                this.labelLockSuccess.Text = "Failed";
                this.labelLockSuccess.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// Shows Success on the GUI thread when the reader reports a lock state change, using the
        /// same Invoke hand-off as the read handlers.
        /// </summary>
        void _Reader_TagBlockLockStateChangedEvent(object sender, EventArgs e)
        {
            if (labelLockSuccess.InvokeRequired)
            {
                // MyCallback is a delegate
                MyCallback callback = new MyCallback(_Reader_TagBlockLockStateChangedEvent);

                this.Invoke(callback, new object[] { sender, e });   // invoke in GUI thread
            }
            else
            {
	            this.labelLockSuccess.Visible = true;
                this.labelLockSuccess.BackColor = Color.Green;
                this.labelLockSuccess.Text = "Success";
                Thread.Sleep(500);	// leave success message on screen 0.5s
                this.labelLockSuccess.Update();
            }
        }

        /// <summary>
        /// Enables Write only with data and a valid start block. In hex mode each character must
        /// parse as a hex digit; on failure the last character is cut off, which raises this
        /// handler again, so "AGB" is trimmed to "AG" and then to "A" before the check passes.
        /// </summary>
        private void WriteData_TextChanged(object sender, EventArgs e)
        {
            if (textBox_WriteData.Text.Length > 0 && _StartBlockWrite > -1)
            {	// check if need to enable write button
                try
                {
                    if (this._WriteHexNotation)
                    {	// if hex notation then check all data is hex
                        for (int i = 0; i < textBox_WriteData.Text.Length; ++i)
                        {
                            Int32.Parse(textBox_WriteData.Text.Substring(i, 1), System.Globalization.NumberStyles.HexNumber);
                        }
                    }
                    WriteButton.Enabled = true;
                }
                catch
                {
                    textBox_WriteData.Text = textBox_WriteData.Text.Substring(0, textBox_WriteData.Text.Length - 1);
                    WriteButton.Enabled = false;
                }
            }
            else
            {
                WriteButton.Enabled = false;
            }
        }

        private void bt_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Undoes the constructor's setup: removes the three reader handlers and replaces this
        /// tag's TID mask with an "OFF" mask.
        /// </summary>
        private void WRForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ReaderControlUHF._Reader.DataReadEvent -= _Reader_DataReadEvent;
            ReaderControlUHF._Reader.ReadDataCompletedEvent -= _Reader_ReadDataCompletedEvent;
            ReaderControlUHF._Reader.TagBlockLockStateChangedEvent -= _Reader_TagBlockLockStateChangedEvent;
	        // turn off mask
            UHFdevices.SelectionMask selMask = new UHFdevices.SelectionMask("OFF", "", 0);
	        ReaderControlUHF._Reader.SetMask (selMask);
            
        }

        /// <summary>
        /// Same as the HexCB handler but for the write box: checking turns text into hex ("Hi" to
        /// "4869"), and unchecking decodes hex pairs back to text, dropping an odd trailing digit.
        /// Setting the text raises WriteData_TextChanged, which re-checks the Write button.
        /// </summary>
        private void checkBox_HexWrite_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_HexWrite.Checked)
            {
                _WriteHexNotation = true;
                if (textBox_WriteData.Text.Length > 0)
                {
                    // this converts textbox string to hexadecimal
                    //	from ascii string
                    string strTemp = "";
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(textBox_WriteData.Text);	//	convert 
                    for (int i = 0; i < byteArray.Length; ++i)
                        strTemp += byteArray[i].ToString("X2");
                    textBox_WriteData.Text = strTemp;
                }
            }
            else
            {
                _WriteHexNotation = false;	// need to convert data to ASCII

                byte[] byteStr = new byte[textBox_WriteData.Text.Length / 2];
                for (int i = 0; i < textBox_WriteData.Text.Length / 2; ++i)
                {
                    byteStr[i] = (byte)(Byte.Parse(textBox_WriteData.Text.Substring(i * 2, 1), System.Globalization.NumberStyles.HexNumber) * 16 +
                        Byte.Parse(textBox_WriteData.Text.Substring(i * 2 + 1, 1), System.Globalization.NumberStyles.HexNumber));
                }
                textBox_WriteData.Text = System.Text.Encoding.UTF8.GetString(byteStr);
            }
        }

        /// <summary>
        /// Clears the read box first, then sets the hex checkbox and block boxes for the chosen
        /// area. Setting the block texts raises their TextChanged handlers, which update
        /// _StartblockRead and _NumberBlocksRead, so PC Length and NSI read 1 block from 0 and the
        /// two passwords read 2 blocks from 0. Only User Memory leaves the hex checkbox enabled.
        /// </summary>
        private void comboBoxReadMemoryType_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxDataRead.Text = "";	
            switch (comboBoxReadMemoryType.Text.Substring(0, 3))
            {
                case "Use":
                    this.HexCB.Enabled = true;
                    this.HexCB.Checked = true;
                    this.Startblock.Enabled = true;
                    this.NumberBlocks.Enabled = true;
                    break;
                case "EPC":
                    this.HexCB.Enabled = false;
                    this.HexCB.Checked = true;
                    this.Startblock.Enabled = true;
                    this.NumberBlocks.Enabled = true;
                    break;
                case "Tag":
                    this.HexCB.Enabled = false;
                    this.HexCB.Checked = true;
                    this.Startblock.Enabled = true;
                    this.NumberBlocks.Enabled = true;
                    break;
                case "PC ":
                    this.HexCB.Enabled = false;
                    // PC Length is shown as it comes whatever this flag is, since the data event
                    // skips the text step for PC and NSI.
                    this.HexCB.Checked = false;
                    this.Startblock.Enabled = false;
                    this.Startblock.Text = "0";
                    this.NumberBlocks.Enabled = false;
                    this.NumberBlocks.Text = "1";
                    break;
                case "Num":
                    this.HexCB.Enabled = false;
                    this.HexCB.Checked = true;
                    this.Startblock.Enabled = false;
                    this.Startblock.Text = "0";
                    this.NumberBlocks.Enabled = false;
                    this.NumberBlocks.Text = "1";
                    break;
                case "Acc":
                    this.HexCB.Enabled = false;
                    this.HexCB.Checked = true;
                    this.Startblock.Enabled = false;
                    this.Startblock.Text = "0";
                    this.NumberBlocks.Enabled = false;
                    this.NumberBlocks.Text = "2";
                    break;
                case "Kil":
                    this.HexCB.Enabled = false;
                    this.HexCB.Checked = true;
                    this.Startblock.Enabled = false;
                    this.Startblock.Text = "0";
                    this.NumberBlocks.Enabled = false;
                    this.NumberBlocks.Text = "2";
                    break;
            }
        }

        /// <summary>
        /// Mirrors the read handler on the write side: the box is cleared before the checkbox
        /// flips, only User Memory leaves the hex checkbox usable, and every area but User Memory
        /// and EPC pins the start block to 0.
        /// </summary>
        private void comboBoxWriteMemoryType_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBox_WriteData.Text = "";
            switch (comboBoxWriteMemoryType.Text.Substring(0, 3))
            {
                case "Use":
                    this.checkBox_HexWrite.Enabled = true;
                    this.checkBox_HexWrite.Checked = true;
                    this.WriteStartBlock.Enabled = true;
                    break;
                case "EPC":
                    this.checkBox_HexWrite.Enabled = false;
                    this.checkBox_HexWrite.Checked = true;
                    this.WriteStartBlock.Enabled = true;
                    break;
                case "PC ":
                    this.checkBox_HexWrite.Enabled = false;
                    // PC Length and NSI turn hex mode off, which lets any characters through
                    // WriteData_TextChanged; WriteButton_Click then sends their text as typed,
                    // without padding.
                    this.checkBox_HexWrite.Checked = false;
                    this.WriteStartBlock.Enabled = false;
                    this.WriteStartBlock.Text = "0";
                    break;
                case "Num":
                    this.checkBox_HexWrite.Enabled = false;
                    this.checkBox_HexWrite.Checked = false;
                    this.WriteStartBlock.Enabled = false;
                    this.WriteStartBlock.Text = "0";
                    break;
                case "Acc":
                    this.checkBox_HexWrite.Enabled = false;
                    this.checkBox_HexWrite.Checked = true;
                    this.WriteStartBlock.Enabled = false;
                    this.WriteStartBlock.Text = "0";
                    break;
                case "Kil":
                    this.checkBox_HexWrite.Enabled = false;
                    this.checkBox_HexWrite.Checked = true;
                    this.WriteStartBlock.Enabled = false;
                    this.WriteStartBlock.Text = "0";
                    break;
            }
        }

        /// <summary>
        /// Indexes 2 and 3 are the password areas, which get read-and-write rules, while User
        /// Memory and EPC get write-only rules. Both lists hold four entries, so the index
        /// LockButton_Click sends stays within 0 to 3, and each change of area resets the mode to
        /// the first entry.
        /// </summary>
        private void comboBoxBlockToLock_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxBlockToLock.SelectedIndex > 1) // password sections
            {
                comboBoxLockMode.Items.Clear();
                comboBoxLockMode.Items.Add("Readable and writable from either open or secured states");
                comboBoxLockMode.Items.Add("Permanently readable and writable from either the open or secured states and cannot be locked");
                comboBoxLockMode.Items.Add("Readable and writable from secured state but not from open state");
                comboBoxLockMode.Items.Add("Permanently not readable or writable from any state");
                comboBoxLockMode.SelectedIndex = 0;
            }
            else
            {
                comboBoxLockMode.Items.Clear();
                comboBoxLockMode.Items.Add("Writable from either open or secured states");
                comboBoxLockMode.Items.Add("Permanently writable from the open or secured states and cannot be locked");
                comboBoxLockMode.Items.Add("Writable from secured state but not from open state");
                comboBoxLockMode.Items.Add("Permanently not writable from any state");
                comboBoxLockMode.SelectedIndex = 0;
            }
        }

        private void labelLockSuccess_Click(object sender, EventArgs e)
        {

        }

 

    }
}
