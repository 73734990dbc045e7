/*
 * Runs the main window of a desktop UHF RFID reader tool: it hands connection to a separate
 * connect form, starts single, continuous or multiplexer-sweep tag reads, and collects reported
 * tags in a list view keyed by antenna, shortened tag ID and EPC. Reader callbacks may arrive off
 * the UI thread, so each handler re-invokes itself on the form's thread before it touches
 * controls. State is split between static fields that other forms share (the open reader, logging
 * and reader settings, the selected tag) and instance flags that decide which buttons are enabled.
 * A sweep runs on a background worker that steps through antennas, and once it is stopped the
 * reader's read-completed event raises _sweepEnded to restore the controls. Logging and reader
 * settings come from two text files at startup, and the logging settings are written back when
 * their dialog closes or when logging fails.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using UHFdevices;
using System.IO;
using System.Threading;


namespace ReaderControlUHF
{

    /// <summary>
    /// Main form. Its internal static fields can be reached through the class name from the other
    /// forms in the assembly, and shown code reads or writes several of them after those forms
    /// close.
    /// </summary>
    public class ReaderControlUHF : Form
    {

        /// <summary>
        /// Delegate matching the EventArgs handlers. A handler passes itself to Invoke so that it
        /// runs again on the UI thread, where InvokeRequired is false and the normal path is taken.
        /// </summary>
        private delegate void MyCallback(object sender, EventArgs e);
        /// <summary>
        /// Same marshalling for the reader's asynchronous exception event, whose argument type
        /// differs from EventArgs.
        /// </summary>
        private delegate void MyAsyncExceptionCallback(object sender, AsyncExceptionEventArgs e);
        /// <summary>
        /// Raised when a multiplexer sweep has stopped. Its handler, attached in the constructor,
        /// restores the controls that the sweep disabled.
        /// </summary>
        private event EventHandler _sweepEnded;
        
        /// <summary>
        /// When true, the constructor replaces the window icon and the logo with images loaded from
        /// files in the working directory.
        /// </summary>
        internal static bool _ISR = false;
        internal static bool _haswarned = false;
        /// <summary>
        /// Incremented on entry to, and decremented on exit from, the body of each reader event
        /// handler once it runs on the UI thread.
        /// </summary>
        private volatile int _inouts = 0;
        /// <summary>
        /// Cleared by the exit menu, by the window's closing handler, and when the sweep finds the
        /// reader disposed.
        /// </summary>
        internal static bool isrunning = true;
        /// <summary>
        /// Chooses the connection text shown after connecting: IP address and TCP port when true,
        /// otherwise the COM port for serial readers or "USB".
        /// </summary>
        internal static bool isEthernet = false;
        internal bool _tagIsSelected = false;
        /// <summary>
        /// Copy of the list row last selected, filled field by field in the selection handler.
        /// Deselecting a row leaves the previous values in place.
        /// </summary>
        internal static localRFIDTag _selectedTag = default(localRFIDTag);
        /// <summary>
        /// Reset to zero at startup. Otherwise the shown tag total is taken from the list's row
        /// count.
        /// </summary>
        internal static int _UniqueTagTotal = 0;
        /// <summary>
        /// The open reader, shared across forms, and null when disconnected. After the connect form
        /// closes, conn_FormClosed reads whatever it holds to decide whether a connection was made.
        /// </summary>
        public static IUHFReader _Reader;
        /// <summary>
        /// Comparer the list view sorts with. The column-click handler changes its column and
        /// direction.
        /// </summary>
        private ColumnSorter_01 lvwColumnSorter;
        /// <summary>
        /// True from a recognised reader being found after the connect form closes until a
        /// disconnect or a lost connection. The connect button decides between connecting and
        /// disconnecting on this flag.
        /// </summary>
        internal static bool isconnected = false;
        /// <summary>
        /// Logging target file name, on/off flag and interval in seconds. They are loaded from the
        /// first three lines of configLogging.txt in that order and written back in the same order.
        /// </summary>
        internal static string _loggingFileName = "";
        internal static bool _loggingOn = false;
        internal static int _loggingInterval = 5;
        /// <summary>
        /// Reader settings loaded from configReader.txt at startup. The initial values below remain
        /// for any line that is missing or cannot be parsed.
        /// </summary>
        internal static bool _SPM = true;
        internal static int _RF_Power = 17;
        internal static int _Expected_TagCount = 20;
        internal static bool _simpleConfig = true;
        /// <summary>
        /// Loop flag for the hardware configuration dialog. It is cleared before the dialog opens,
        /// and the dialog keeps reopening until something sets it back to true.
        /// </summary>
        internal static bool _exitConfig = true;
        /// <summary>
        /// Port count of the chosen multiplexer: 1, 4, 8 or 16. It caps the antenna count and
        /// decides which antenna radio buttons are enabled.
        /// </summary>
        internal byte _Muxports = 1;
        internal bool _rememberTagIDs = true;
        /// <summary>
        /// Number of antennas the sweep cycles through, taken from the two-digit box and kept
        /// between 1 and _Muxports.
        /// </summary>
        internal byte _numberAntennas = 1;
        /// <summary>
        /// Antenna that new reads are listed under and that the reader was last asked to select.
        /// Values 1 to 16 map to the sixteen radio buttons.
        /// </summary>
        internal byte _activeAntenna = 1;
        /// <summary>
        /// True while a continuous read runs. The scan-repeat button uses it to choose between
        /// starting and cancelling, and the read-completed handler clears it.
        /// </summary>
        internal bool _contActive = false;
        /// <summary>
        /// Set at the end of an inventory when previous IDs are not remembered. The next tag read
        /// then empties the list before adding itself, so the list holds only the latest round's
        /// tags.
        /// </summary>
        internal bool _deleteTagList = false;
        /// <summary>
        /// Set while a sweep should keep going. The worker loop tests it on every pass, so clearing
        /// it stops the sweep after the current pass. It is volatile because the background thread
        /// reads it.
        /// </summary>
        private volatile bool _sweepActive = false;
        /// <summary>
        /// True while a sweep runs; when the sweep has stopped, the next read-completed event
        /// clears it and raises _sweepEnded once to re-enable the controls.
        /// </summary>
        private volatile bool _wasrunning = false;
        /// <summary>
        /// Time of the last successful log write. A new write needs more than _loggingInterval
        /// seconds since then: with an interval of 5, an inventory ending 4 s after the last write
        /// is skipped and one ending 6 s after is written.
        /// </summary>
        internal DateTime _lastLogged;
        private IContainer components;
        private GroupBox groupBox2;
        private Label lb_TagTotal;
        private Label label2;

        private Button bt_WriteRead;
        private Button bt_ScanRepeat;
        private Button bt_ScanOnce;
        private GroupBox groupBox3;
        private Button bt_MuxSweep;
        private Label label8;
        private RadioButton radioButton16;
        private RadioButton radioButton15;
        private RadioButton radioButton14;
        private RadioButton radioButton13;
        private RadioButton radioButton12;
        private RadioButton radioButton11;
        private RadioButton radioButton10;
        private RadioButton radioButton9;
        private RadioButton radioButton8;
        private RadioButton radioButton7;
        private RadioButton radioButton6;
        private RadioButton radioButton5;
        private RadioButton radioButton4;
        private RadioButton radioButton3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private MaskedTextBox maskedTextBox1;
        private Label label7;
        private ComboBox MuxChoiceCBx;
        private BackgroundWorker backgroundWorker1;

        private Label label6;
        private CheckBox MemoryOnCB;
        private GroupBox TagInfo;
        private Button bt_Clear;
        private ListView Tag_Infos;
        private ColumnHeader Antenna;
        private ColumnHeader TagID;
        private ColumnHeader EPC;
        private ColumnHeader Count;
        private ColumnHeader Time;
        private Label label5;
        private Button bt_connect;
        private GroupBox groupBox4;
        private ToolStripMenuItem aboutReaderControl2ToolStripMenuItem;
        private ToolStripMenuItem Help;
        private ToolStripMenuItem exitToolStripMenuItem;
        private PictureBox Logo;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem File;
        private GroupBox groupBox1;
        private Label label1;
        private Label label3;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label10;
        private Label label9;
        private Label label4;
        private Button buttonSave;
        private SaveFileDialog saveFileDialog1;

        private ToolStripMenuItem fileLoggingToolStripMenuItem;

        private ToolStripMenuItem readerConfigToolStripMenuItem;
        private ToolStripMenuItem configureHardwareToolStripMenuItem;
        private ToolStripMenuItem configurePasswordsToolStripMenuItem;
        private Label label14;


        /// <summary>
        /// Builds the controls, attaches the sweep-ended handler and the column sorter, loads both
        /// settings files, and puts every reader-dependent control into its disconnected state.
        /// </summary>
        public ReaderControlUHF()
        {
            // Must come first, because every later line uses the controls it creates.
            InitializeComponent();
            if (_ISR)
            {
                Icon = new Icon("trust logo2012.ico");
                Logo.Image = Image.FromFile("trust logo2012.gif", true);
            }

            this._sweepEnded += new EventHandler(ReaderControlUHF_SweepEnded);            
            this.lvwColumnSorter = new ColumnSorter_01();
            this.Tag_Infos.ListViewItemSorter = this.lvwColumnSorter;

            
            try
            {
                // Expected format is one value per line: file name, the exact text "True" to
                // enable logging, and the interval as an integer. A missing file or a bad line
                // jumps to the catch and keeps what was assigned before the failure; for example,
                // a non-numeric third line keeps the name and on/off flag from the file and the
                // interval at 5.
                StreamReader sr = new StreamReader("configLogging.txt");
                _loggingFileName = sr.ReadLine();
                _loggingOn = (sr.ReadLine() == "True");
                _loggingInterval = int.Parse(sr.ReadLine());
                sr.Close();
            }
            catch
            {
                //do nothing;
            }

            try
            {
                // Four lines: exactly "True" for _SPM, RF power and expected tag count as
                // integers, and a line containing "true" in any case for the simple configuration.
                // A failure keeps the values read so far: a file with only two lines sets _SPM and
                // _RF_Power, then int.Parse throws on the null third line.
                StreamReader sr = new StreamReader("configReader.txt");
                _SPM = (sr.ReadLine() == "True");
                _RF_Power = int.Parse(sr.ReadLine());
                _Expected_TagCount = int.Parse(sr.ReadLine());
                _simpleConfig = (sr.ReadLine().ToUpper().Contains("TRUE"));
                sr.Close();
            }
            catch
            {
                //do nothing;
            }

            // "Reader Config" stays disabled until a reader is connected.
            this.readerConfigToolStripMenuItem.Enabled = false;

            // Starts the logging clock now, so the first log file is written only after one full
            // interval.
            this._lastLogged = DateTime.Now;
            // The serial number, hardware and firmware labels stay hidden until a reader connects
            // and fills them.
            this.label4 .Visible = false;
            this.label9 .Visible = false;
            this.label10.Visible = false;
            this.label11.Visible = false;
            this.label12.Visible = false;
            this.label13.Visible = false;

            _UniqueTagTotal = 0;
            this.lb_TagTotal.Text = _UniqueTagTotal.ToString();
            this.label1.Text = "No Reader Connected";
            this.label1.BackColor = Color.IndianRed;
            this.MuxChoiceCBx.Text = "No Multiplexer";
            // The box's text-changed handler is already attached, so this runs it once. The
            // handler keeps 1 because 1 lies within 1.._Muxports.
            this.maskedTextBox1.Text = this._activeAntenna.ToString();
            this.MuxChoiceCBx.Enabled = false;
            this.maskedTextBox1.Enabled = false;
            this.bt_MuxSweep.Enabled = false;
            // Antenna buttons stay off until a reader with output pins is connected and a
            // multiplexer is chosen.
            this.radioButton1.Enabled = false;
            this.radioButton2.Enabled = false;
            this.radioButton3.Enabled = false;
            this.radioButton4.Enabled = false;
            this.radioButton5.Enabled = false;
            this.radioButton6.Enabled = false;
            this.radioButton7.Enabled = false;
            this.radioButton8.Enabled = false;
            this.radioButton9.Enabled = false;
            this.radioButton10.Enabled = false;
            this.radioButton11.Enabled = false;
            this.radioButton12.Enabled = false;
            this.radioButton13.Enabled = false;
            this.radioButton14.Enabled = false;
            this.radioButton15.Enabled = false;
            this.radioButton16.Enabled = false;
        }

        /// <summary>
        /// Runs after a sweep stops, either from the read-completed handler or directly from the
        /// worker when the reader was busy. It marshals to the UI thread first because the worker
        /// raises it from its own thread.
        /// </summary>
        private void ReaderControlUHF_SweepEnded(object sender, EventArgs e)
        {
            if (this.bt_ScanOnce.InvokeRequired)
            {
                MyCallback d = new MyCallback(this.ReaderControlUHF_SweepEnded);
                this.Invoke(d, new object[] { sender, e });
                return;
            }
            this.SuspendLayout();

            this.bt_connect.Enabled = true;
            this.bt_ScanOnce.Enabled = true;
            this.bt_ScanRepeat.Enabled = true;

            // Read/Write is enabled only when a row is selected, since _selectedTag only holds row
            // values after a selection.
            if (this.Tag_Infos.SelectedIndices.Count > 0)
            {
                this.bt_WriteRead.Enabled = true;
            }
            else
            {
                this.bt_WriteRead.Enabled = false;
            }
            this.MuxChoiceCBx.Enabled = true;
            this.bt_MuxSweep.Text = "Start Automatic Sweep";
            this.bt_MuxSweep.Enabled = true;

            // Re-attaches the antenna radio handlers removed when the sweep started and re-enables
            // the buttons for the chosen port count. Each activate must follow exactly one
            // deactivate, or each button would carry the handler twice and run antenna selection
            // twice per click.
            this._radiobuttonactivate(this, new EventArgs());

            this.ResumeLayout();
        }

        /// <summary>
        /// Detaches the shared CheckedChanged handler from all sixteen antenna buttons and disables
        /// them. Checkset can then move the checked mark during a sweep without the handler
        /// selecting antennas on the reader. Each -= removes one subscription, and
        /// _radiobuttonactivate adds one back.
        /// </summary>
        private void _radiobuttondeactivate(object sender, EventArgs e)
        {
            if (this.radioButton1.InvokeRequired)
            {
                MyCallback d = new MyCallback(this._radiobuttondeactivate);
                this.Invoke(d, new object[] { sender, e });
                return;
            }

            this.radioButton1.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton2.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton3.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton4.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton5.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton6.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton7.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton8.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton9.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton10.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton11.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton12.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton13.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton14.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton15.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton16.CheckedChanged -= new EventHandler(this.radioButton1_CheckedChanged);

            this.radioButton1.Enabled = false;
            this.radioButton2.Enabled = false;
            this.radioButton3.Enabled = false;
            this.radioButton4.Enabled = false;
            this.radioButton5.Enabled = false;
            this.radioButton6.Enabled = false;
            this.radioButton7.Enabled = false;
            this.radioButton8.Enabled = false;
            this.radioButton9.Enabled = false;
            this.radioButton10.Enabled = false;
            this.radioButton11.Enabled = false;
            this.radioButton12.Enabled = false;
            this.radioButton13.Enabled = false;
            this.radioButton14.Enabled = false;
            this.radioButton15.Enabled = false;
            this.radioButton16.Enabled = false;
        }

        /// <summary>
        /// Reverses _radiobuttondeactivate. It then runs the multiplexer choice handler, which
        /// enables only the buttons within the port count and clamps the antenna count again.
        /// </summary>
        private void _radiobuttonactivate(object sender, EventArgs e)
        {
            if (this.radioButton1.InvokeRequired)
            {
                MyCallback d = new MyCallback(this._radiobuttonactivate);
                this.Invoke(d, new object[] { sender, e });
                return;
            }

            this.radioButton1.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton2.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton3.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton4.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton5.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton6.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton7.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton8.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton9.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton10.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton11.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton12.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton13.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton14.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton15.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton16.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);

            this.MuxChoiceCBx_SelectedIndexChanged(this, e);
        }

        /// <summary>
        /// Toggles the connection. When connected, it closes and disposes the reader and resets the
        /// UI to the disconnected look. Otherwise it opens the connect form without blocking and
        /// leaves the rest of the work to conn_FormClosed.
        /// </summary>
        private void bt_connect_Click(object sender, EventArgs e)
        {
            if (isconnected)
            {
                if (_Reader != null)
                {
                    // Close, then Dispose, then null, so that the null checks in other handlers
                    // skip reader calls from here on.
                    _Reader.Close();
                    _Reader.Dispose();
                    _Reader = null;
                }
                isconnected = false;
                this.bt_ScanRepeat.Enabled = false;
                this.bt_ScanOnce.Enabled = false;
                this.bt_WriteRead.Enabled = false;
                this.MuxChoiceCBx.Enabled = false;
                // Back to no multiplexer, which also turns off the sweep and antenna controls.
                this.MuxChoiceCBx.Text = "No Multiplexer";
                this.label4.Visible = false;
                this.label9.Visible = false;
                this.label10.Visible = false;
                this.label11.Visible = false;
                this.label12.Visible = false;
                this.label13.Visible = false;
                this.readerConfigToolStripMenuItem.Enabled = false;
                // Clearing the list here keeps rows from one reader from mixing with those of the
                // next.
                this.Tag_Infos.Items.Clear();
                this.label1.BackColor = Color.IndianRed;
                this.label1.Text = "No Reader Connected";
                this.bt_connect.Text = "Connect Reader";
                this.lb_TagTotal.Text = "0";
            }
            else
            {
                Connect cn = new Connect();
                cn.FormClosed += new FormClosedEventHandler(this.conn_FormClosed);
                // Show, not ShowDialog, so this method returns at once, and the connection work
                // continues when the FormClosed event fires.
                cn.Show();
            }
        }

        private void conn_FormClosed(object sender, FormClosedEventArgs e)   // After Connect Form has been closed to do the remaining connect job
        {
            // Takes the reader's ToString text without its first 11 characters. Only the six names
            // in the switch count as connected; any other text, including the empty string used
            // when no reader was opened, leaves isconnected false.
            string type = (_Reader != null ? _Reader.ToString().Substring(11) : "");
            switch (type)
            {
                case "PulsarMX":
                    this.MuxChoiceCBx.Enabled = true;
                    isconnected = true;
                    break;
                case "DwarfG2_XR":
                    this.MuxChoiceCBx.Enabled = true;
                    isconnected = true;
                    break;
                case "DwarfG2":
                    this.MuxChoiceCBx.Enabled = true;
                    isconnected = true;
                    break;
                case "DwarfG2_ISR":
                    this.MuxChoiceCBx.Enabled = true;
                    isconnected = true;
                    break;
                case "DwarfG2_MINI":
                    this.MuxChoiceCBx.Enabled = true;
                    isconnected = true;
                    break;
                case "DeskID_UHF":
                    // This reader kind keeps the multiplexer choice switched off.
                    this.MuxChoiceCBx.Enabled = false;
                    isconnected = true;
                    break;
                default:
                    isconnected = false;
                    break;
            }

            if (isconnected)
            {
                // Subscriptions are made on each successful connect. A disconnect disposes and
                // drops the reader, so each new reader gets its own set.
                _Reader.ReadDataCompletedEvent += new EventHandler(this._Reader_ReadDataCompletedEvent);
                _Reader.DataReadEvent += new EventHandler(this._Reader_DataReadEvent);
                _Reader.DataReadInventoryCompletedEvent += new EventHandler(this._Reader_DataReadInventoryCompletedEvent);
                _Reader.AsynchronousExceptionEvent += new AsyncExceptionEventHandler(this._Reader_AsynchronousExceptionEvent);

                this.label1.BackColor = Color.Green;
                // The status text is the reader kind followed by IP:port for Ethernet, the COM
                // port for serial readers, or "USB".
                this.label1.Text = _Reader.ToString().Substring(11)
                                    + " connected to\n"
                                    + (isEthernet ? _Reader.GetIPAddress() + ":" + _Reader.GetTCPPort().ToString() :
                                    (_Reader.IsSerialBased() ? _Reader.GetCOMPort() : "USB"));
                this.bt_connect.Text = "Disconnect Reader";
                this.label9.Text  = _Reader.GetSerialnumber();
                this.label11.Text = _Reader.GetHardwareversion();
                this.label13.Text = _Reader.GetFirmwareversion();
                this.label4.Visible = true;
                this.label9.Visible = true;
                this.label10.Visible = true;
                this.label11.Visible = true;
                this.label12.Visible = true;
                this.label13.Visible = true;
                this.bt_ScanRepeat.Enabled = true;
                this.bt_ScanOnce.Enabled = true;
                this.readerConfigToolStripMenuItem.Enabled = true;
                // With fewer than one output pin, all multiplexer controls are switched off,
                // overriding the combo box enable from the switch. Otherwise the combo box and
                // count box turn on, while the sweep button and radio buttons wait for a
                // multiplexer to be chosen.
                if (_Reader.GetNumberOutputPins() < 1)
                {
                    this.MuxChoiceCBx.Enabled = false;
                    this.maskedTextBox1.Enabled = false;
                    this.bt_MuxSweep.Enabled = false;
                    this.radioButton1.Enabled = false;
                    this.radioButton2.Enabled = false;
                    this.radioButton3.Enabled = false;
                    this.radioButton4.Enabled = false;

                    this.radioButton5.Enabled = false;
                    this.radioButton6.Enabled = false;
                    this.radioButton7.Enabled = false;
                    this.radioButton8.Enabled = false;
                    this.radioButton9.Enabled = false;

                    this.radioButton10.Enabled = false;
                    this.radioButton11.Enabled = false;
                    this.radioButton12.Enabled = false;

                    this.radioButton13.Enabled = false;
                    this.radioButton14.Enabled = false;

                    this.radioButton15.Enabled = false;
                    this.radioButton16.Enabled = false;
                    }
                else
                  {
                    this.MuxChoiceCBx.Enabled = true;
                    this.maskedTextBox1.Enabled = true;
                    this.bt_MuxSweep.Enabled = false;
                    this.radioButton1.Enabled = false;
                    this.radioButton2.Enabled = false;
                    this.radioButton3.Enabled = false;
                    this.radioButton4.Enabled = false;

                    this.radioButton5.Enabled = false;
                    this.radioButton6.Enabled = false;
                    this.radioButton7.Enabled = false;
                    this.radioButton8.Enabled = false;
                    this.radioButton9.Enabled = false;

                    this.radioButton10.Enabled = false;
                    this.radioButton11.Enabled = false;
                    this.radioButton12.Enabled = false;

                    this.radioButton13.Enabled = false;
                    this.radioButton14.Enabled = false;

                    this.radioButton15.Enabled = false;
                    this.radioButton16.Enabled = false;
                    }
                }
        }

        /// <summary>
        /// Shows the text of a reader-side exception in the status label. When there is an inner
        /// exception, its message is appended directly after, with no separator.
        /// </summary>
        private void _Reader_AsynchronousExceptionEvent(object sender, AsyncExceptionEventArgs e)
        {
            if (this.label14.InvokeRequired)
            {
                MyAsyncExceptionCallback d = new MyAsyncExceptionCallback(this._Reader_AsynchronousExceptionEvent);
                this.Invoke(d, new object[] { sender, e });
                return;
            }
            this.label14.Text = e.errormessage + (e.innerException != null ? e.innerException.Message : "");
            }

        /// <summary>
        /// Raised when a read pass finishes. Outside a sweep it re-enables the scan controls; right
        /// after a sweep ends it instead raises _sweepEnded once.
        /// </summary>
        private void _Reader_ReadDataCompletedEvent(object sender, EventArgs e)
        {
            // Any of the three buttons may need marshalling. After Invoke, the method runs again
            // on the UI thread and falls through.
            if (this.bt_ScanRepeat.InvokeRequired ||
                this.bt_ScanOnce.InvokeRequired ||
                this.bt_connect.InvokeRequired)
            {
                MyCallback d = new MyCallback(this._Reader_ReadDataCompletedEvent);
                this.Invoke(d, new object[] { sender, e });
                return;
                }

            this._inouts++;

            // Outside a sweep, and not just after one, this is the end of a single or continuous
            // read. The method waits for the reader to go idle, then restores the scan, connect
            // and config controls, the button texts and the continuous flag.
            if ((this._sweepActive == false) && (this._wasrunning == false))
                {
                // Polls every 10 ms on the UI thread, so the window does not repaint until the
                // reader reports it is no longer busy.
                while (_Reader.IsBusy())
                {
                    System.Threading.Thread.Sleep(10);
                }
                this.bt_connect.Enabled = true;
                this.bt_ScanOnce.Text = "Scan for Tags";
                this.bt_ScanRepeat.Text = "Scan for Tags Continuously";
                this.bt_ScanOnce.Enabled = true;
                this.bt_ScanRepeat.Enabled = true;
                this.readerConfigToolStripMenuItem.Enabled = true;
                this._contActive = false;
                // The sweep button comes back only while a multiplexer with more than one port is
                // chosen.
                if (this._Muxports > 1)
                {
                    this.bt_MuxSweep.Enabled = true;
                }
                }

            // While a sweep is active, neither branch runs, so each per-pass completion leaves the
            // controls disabled by the sweep untouched.
            if ((this._sweepActive == false) && (this._wasrunning == true))
                {
                this._wasrunning = false;
                this._sweepEnded.Invoke(this, new EventArgs());
                }

            this._inouts--;
            }

        /// <summary>
        /// Runs at the end of an inventory round. It may mark the list for clearing and, when the
        /// interval has passed, rewrites the log file with the whole list.
        /// </summary>
        private void _Reader_DataReadInventoryCompletedEvent(object sender, EventArgs e)
        {
            if (this.Tag_Infos.InvokeRequired)
            {
                MyCallback d = new MyCallback(this._Reader_DataReadInventoryCompletedEvent);
                this.Invoke(d, new object[] { sender, e });
                return;
            }

            this._inouts++;

            // The list is not emptied here but on the next tag read, so an inventory that finds no
            // tags keeps showing the previous ones.
            if (MemoryOnCB.Checked == false)
                {
                this._deleteTagList = true;
                this.lb_TagTotal.Refresh();
                this.Tag_Infos.Refresh();
                }

            try
            {

                if (((DateTime.Now - this._lastLogged).TotalSeconds > _loggingInterval) && (_loggingOn))
                {

                    // Creating a StreamWriter from a path overwrites the file, so the log holds a
                    // snapshot of the current list rather than a history.
                    StreamWriter sw = new StreamWriter(_loggingFileName);

                    sw.WriteLine("Antenna Number; Tag ID; EPC; Read Count; Time last read");

                    for (int i = 0; i < this.Tag_Infos.Items.Count; i++)
                    {
                        // Same semicolon-separated layout as the Save button: antenna, tag ID,
                        // EPC, count and time last read.
                        sw.WriteLine(this.Tag_Infos.Items[i].SubItems[0].Text + ";" + 
                                    this.Tag_Infos.Items[i].SubItems[1].Text + ";" +
                                    this.Tag_Infos.Items[i].SubItems[2].Text + ";" +
                                    this.Tag_Infos.Items[i].SubItems[3].Text + ";" +
                                    this.Tag_Infos.Items[i].SubItems[4].Text);
                    }
                    // The footer row takes the date plus the reader's serial number, hardware
                    // version and firmware version.
                    sw.WriteLine("Date:;" + DateTime.Now.Date.ToShortDateString() + "; Reader:;" + _Reader.GetSerialnumber() + "; HW Revision:;" + _Reader.GetHardwareversion() + "; Firmware Revision:;" + _Reader.GetFirmwareversion());
                    sw.Close();
                    this._lastLogged = DateTime.Now;
                }
            }
            catch
            {
                // Any failure, such as a file that cannot be written, switches logging off and
                // stores that in the config file so it stays off on the next start. Because the
                // write condition requires _loggingOn, the message appears only once.
                _loggingOn = false;
                StreamWriter sw = new StreamWriter("configLogging.txt");
                sw.WriteLine(_loggingFileName);
                sw.WriteLine(_loggingOn.ToString());
                sw.WriteLine(_loggingInterval.ToString("d"));
                sw.Close();
                MessageBox.Show("Data logging failed");
                }

            this._inouts--;
            }

        /// <summary>
        /// Takes one tag from the reader per event and merges it into the list. A row whose tag ID,
        /// EPC and antenna all match gets its count raised and its time updated; otherwise a new
        /// row with count 1 is added.
        /// </summary>
        private void _Reader_DataReadEvent(object sender, EventArgs e)
        {
            if (this.Tag_Infos.InvokeRequired)
                {
                MyCallback d = new MyCallback(this._Reader_DataReadEvent);
                this.Invoke(d, new object[] { sender, e });
                return;
                }

            this._inouts++;
            this.SuspendLayout();

            // A null result means nothing was waiting, and only the layout and repaint calls below
            // run.
            RfidTag tag = _Reader.FetchNextTagRead();
           
            if (tag != null)
            {
                // A clear requested by the last inventory is carried out only now, when a tag
                // actually arrives.
                if (this._deleteTagList)
                    {
                    this._deleteTagList = false;
                    this.Tag_Infos.Items.Clear();
                    this.lb_TagTotal.Text = this.Tag_Infos.Items.Count.ToString();
                    }

                // i is declared outside the loop so that, afterwards, i equal to the row count
                // means no row matched.
                int i = 0;
                for (; i < this.Tag_Infos.Items.Count; i++)
                  {
                    // A tag ID longer than 24 characters is stored and compared as its first 24,
                    // so two 32-character IDs that differ only after character 24 share a row. The
                    // antenna is the one active now, so one tag seen on antennas 1 and 2 gets two
                    // rows.
                    if (tag.TagId.Substring(0, tag.TagId.Length > 24 ? 24 : tag.TagId.Length).Equals(this.Tag_Infos.Items[i].SubItems[1].Text) && tag.EPC.Equals(this.Tag_Infos.Items[i].SubItems[2].Text) &&  this._activeAntenna.ToString().Equals(this.Tag_Infos.Items[i].SubItems[0].Text))
                    {
                        // The count is parsed back from the cell text, raised by one and written
                        // back, so "7" becomes "8".
                        this.Tag_Infos.Items[i].SubItems[3].Text = (int.Parse((this.Tag_Infos.Items[i].SubItems[3].Text)) + 1).ToString();
                        this.Tag_Infos.Items[i].SubItems[4].Text = tag.TimeCreated.ToLongTimeString();
                        break;

                        }
                    }
                if (i == this.Tag_Infos.Items.Count)
                    {
                    ListViewItem lvl = new ListViewItem(new string[] { this._activeAntenna.ToString() , tag.TagId.Substring(0, tag.TagId.Length > 24 ? 24 : tag.TagId.Length), tag.EPC, "1", tag.TimeCreated.ToLongTimeString() });
                    this.Tag_Infos.Items.Add(lvl);
                    }
                this.lb_TagTotal.Text = this.Tag_Infos.Items.Count.ToString();
                }
            this.ResumeLayout();
            // Update forces an immediate repaint of the list and of the total.
            this.Tag_Infos.Update();
            this.lb_TagTotal.Update();

            this._inouts--;
            }

        /// <summary>
        /// Empties the list and shows 0. It marshals itself, so it can be called from any thread.
        /// </summary>
        private void ClearButton_Click(object sender, EventArgs e)
        {
            if ((this.Tag_Infos.InvokeRequired) ||
                (this.lb_TagTotal.InvokeRequired))
            {
                MyCallback d = new MyCallback(this.ClearButton_Click);
                this.Invoke(d, new object[] { sender, e });
                return;
            }
            this.SuspendLayout();
            this.Tag_Infos.Items.Clear();
            this.lb_TagTotal.Text = this.Tag_Infos.Items.Count.ToString();
            this.ResumeLayout();
            }

        /// <summary>
        /// Maps the combo box text to _Muxports; a text matching none of the four entries keeps the
        /// previous value. The radio buttons are then enabled in blocks: 8 ports enables #1 to #8
        /// and disables #9 to #16, and 1 port disables all of them.
        /// </summary>
        private void MuxChoiceCBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.MuxChoiceCBx.Text)
            {
                case "No Multiplexer":
                    this._Muxports = 1;
                    break;
                case "4 Port Multiplexer":
                    this._Muxports = 4;
                    break;
                case "8 Port Multiplexer":
                    this._Muxports = 8;
                    break;
                case "16 Port Multiplexer":
                    this._Muxports = 16;
                    break;
            }

            // The count box and sweep button are on only with a multiplexer, that is, more than
            // one port.
            if (this._Muxports > 1)
            {
                this.maskedTextBox1.Enabled = true;
                this.bt_MuxSweep.Enabled = true;
            }
            else
            {
                this.maskedTextBox1.Enabled = false;
                this.bt_MuxSweep.Enabled = false;
            }

            if (this._Muxports == 1)
            {
                this.radioButton1.Enabled = false;
                this.radioButton2.Enabled = false;
                this.radioButton3.Enabled = false;
                this.radioButton4.Enabled = false;
            }
            else
            {
                this.radioButton1.Enabled = true;
                this.radioButton2.Enabled = true;
                this.radioButton3.Enabled = true;
                this.radioButton4.Enabled = true;
            }
            if (this._Muxports > 4)
            {
                this.radioButton5.Enabled = true;
                this.radioButton6.Enabled = true;
                this.radioButton7.Enabled = true;
                this.radioButton8.Enabled = true;
            }
            else
            {
                this.radioButton5.Enabled = false;
                this.radioButton6.Enabled = false;
                this.radioButton7.Enabled = false;
                this.radioButton8.Enabled = false;
            }

            if (this._Muxports > 8)
            {
                this.radioButton9.Enabled = true;
                this.radioButton10.Enabled = true;
                this.radioButton11.Enabled = true;
                this.radioButton12.Enabled = true;
                this.radioButton13.Enabled = true;
                this.radioButton14.Enabled = true;
                this.radioButton15.Enabled = true;
                this.radioButton16.Enabled = true;
            }
            else
            {
                this.radioButton9.Enabled = false;
                this.radioButton10.Enabled = false;
                this.radioButton11.Enabled = false;
                this.radioButton12.Enabled = false;
                this.radioButton13.Enabled = false;
                this.radioButton14.Enabled = false;
                this.radioButton15.Enabled = false;
                this.radioButton16.Enabled = false;
            }

            // The antenna count is clamped again to the new port count.
            this.maskedTextBox1_TextChanged(this, e);
        }
 
        /// <summary>
        /// Mirrors the checkbox into _rememberTagIDs. The inventory handler reads the checkbox
        /// itself.
        /// </summary>
        private void MemoryOnCB_CheckedChanged(object sender, EventArgs e)
        {
            if (MemoryOnCB.Checked)
            {
                this._rememberTagIDs = true;
            }
            else
            {
                this._rememberTagIDs = false;
            }
        }

        /// <summary>
        /// The first click starts a continuous read and turns the button into a stop button. The
        /// next click cancels the read and leaves the button disabled until the read-completed
        /// handler restores it and its text.
        /// </summary>
        private void bt_ScanRepeat_Click(object sender, EventArgs e)
        {
            if (!this._contActive)
                {
                this.bt_ScanRepeat.Enabled = false;
                this.readerConfigToolStripMenuItem.Enabled = false;
                this.bt_connect.Enabled = false;
                this.bt_ScanOnce.Enabled = false;

                // One reader type passes 2 as the third argument and every other type passes 0.
                // The fourth argument is true here and false for single scans and sweep passes.
                if (_Reader.GetReaderType() == (ReaderType.DwarfG2))
                    {
                    _Reader.ReadDataFromTag("TID", 0, 2, true, false);
                    }
                else
                    {
                    _Reader.ReadDataFromTag("TID", 0, 0, true, false);
                    }

                this._contActive = true;
                this.bt_ScanRepeat.Text = "Stop Reading";
                this.bt_ScanRepeat.Enabled = true;
                this.bt_ScanRepeat.Update();
                }
            else
                {
                this.bt_ScanRepeat.Enabled = false;
                _Reader.CancelContinuousReadData();
                this._contActive = false;
                this.bt_ScanRepeat.Text = "Scan Unique TIDs Repeatedly";
                }
            }

        /// <summary>
        /// Disables the scan and connect buttons for the duration of the read, and the
        /// read-completed handler enables them again. Only a call that throws makes this method
        /// re-enable them at once.
        /// </summary>
        private void bt_ScanOnce_Click(object sender, EventArgs e)
        {
            this.bt_connect.Enabled = false;
            this.bt_ScanRepeat.Enabled = false;
            this.bt_ScanOnce.Enabled = false;

            try
            {
                if (_Reader.GetReaderType() == (ReaderType.DwarfG2))
                {
                    _Reader.ReadDataFromTag("TID", 0, 2, false, false);
                }
                else
                {
                    _Reader.ReadDataFromTag("TID", 0, 0, false, false);
                }
            }
            catch
            {
                this.bt_connect.Enabled = true;
                this.bt_ScanRepeat.Enabled = true;
                this.bt_ScanOnce.Enabled = true;
                }
            }

        /// <summary>
        /// Parses the antenna count from the box and clamps it to [1, _Muxports]. Changing the box
        /// text from inside the handler runs it again, and it stops once text and value agree.
        /// </summary>
        private void maskedTextBox1_TextChanged(object sender, EventArgs e)
        {
            // An empty box short-circuits the parse and keeps the previous count. A failed parse
            // sets _numberAntennas to 0 through the out argument; clearing the text then reruns
            // this handler, which lifts the value to 1 and leaves the box empty.
            if ((this.maskedTextBox1.Text != "") &&
                (byte.TryParse(this.maskedTextBox1.Text, out this._numberAntennas) == false))
            {
                this.maskedTextBox1.Text = "";
                return;
            }

            // Typing 12 with a 4-port multiplexer gives 4, and typing 0 gives 1.
            if (this._numberAntennas > this._Muxports)
            {
                this._numberAntennas = this._Muxports;
            }

            if (this._numberAntennas < 1)
            {
                this._numberAntennas = 1;
            }

            // Writes the clamped value back only when it differs from the shown number. The rerun
            // this causes finds the two equal and changes nothing.
            if ((byte.TryParse(this.maskedTextBox1.Text, out byte shownNumber)) &&
                (shownNumber != this._numberAntennas))
            {
                this.maskedTextBox1.Text = this._numberAntennas.ToString("d");
                }
            }

        /// <summary>
        /// Toggles the sweep. Stopping only clears _sweepActive: the worker leaves its loop and the
        /// next read-completed event restores the controls. Starting disables every control that
        /// could begin another reader action, detaches the antenna handlers and launches the
        /// worker.
        /// </summary>
        private void MuxSweep_Click(object sender, EventArgs e)
        {
            // When stopping, the button stays disabled until the sweep-ended handler turns it back
            // on.
            this.bt_MuxSweep.Enabled = false;

            if (this._sweepActive)
            {
                this._sweepActive = false;
            }
            else
            {
                this._sweepActive = true;
                this.bt_connect.Enabled = false;
                this.bt_ScanRepeat.Enabled = false;
                this.bt_ScanOnce.Enabled = false;
                this.bt_WriteRead.Enabled = false;
                this.MuxChoiceCBx.Enabled = false;
                this.bt_MuxSweep.Text = "Stop Sweep";
                this.bt_MuxSweep.Enabled = true;
                this._radiobuttondeactivate(this, e);
                // Set before the worker starts, so the first completion after the sweep stops
                // raises _sweepEnded.
                this._wasrunning = true;
                this.bt_MuxSweep.Update();
                // The worker must have finished the previous sweep;
                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException while it is
                // still busy.
                this.backgroundWorker1.RunWorkerAsync();
                }
            }

        /// <summary>
        /// Handles a reader found disposed, called from the sweep worker or from an antenna click.
        /// It acts only while the sweep button is enabled, then drops the reader and resets the UI
        /// to disconnected, emptying the list as well.
        /// </summary>
        private void ConnectionLost(object sender, EventArgs e)
        {
            if (this.bt_MuxSweep.Enabled == true)
            {
                MessageBox.Show("Connection to Reader lost");
                if (_Reader != null)
                {
                    _Reader.Dispose();
                    _Reader = null;
                    }
                this.readerConfigToolStripMenuItem.Enabled = false;
                this.bt_MuxSweep.Enabled = false;
                this.MuxChoiceCBx.Text = "No Multiplexer";
                // "d2" formats antenna 3 as "03". The text-changed handler then clamps it to the
                // current port count.
                this.maskedTextBox1.Text = this._activeAntenna.ToString("d2");

                this.bt_connect.Enabled = true;
                isconnected = false;
                this.bt_ScanOnce.Enabled = false;
                this.bt_ScanRepeat.Enabled = false;
                this.bt_WriteRead.Enabled = false;
                this.MuxChoiceCBx.Enabled = false;

                this.bt_ScanOnce.Text = "Scan Single Tag ID";
                this.bt_ScanRepeat.Text = "Scan Unique TIDs Repeatedly";

                Tag_Infos.Items.Clear();
                this.bt_connect.Text = "Connect Reader";
                this.lb_TagTotal.Text = this.Tag_Infos.Items.Count.ToString();
                }
            }

        /// <summary>
        /// Moves the checked mark to the radio button for _activeAntenna, marshalling from the
        /// worker thread. All buttons are cleared first, so a value outside 1 to 16 leaves none
        /// checked.
        /// </summary>
        private void Checkset(object sender, EventArgs e)
        {
            if (this.radioButton1.InvokeRequired)
            {
                MyCallback d = new MyCallback(this.Checkset);
                this.Invoke(d, new object[] { sender, e });
                return;

            }

            this.SuspendLayout();

            this.radioButton1.Checked = false;
            this.radioButton2.Checked = false;
            this.radioButton3.Checked = false;
            this.radioButton4.Checked = false;
            this.radioButton5.Checked = false;
            this.radioButton6.Checked = false;
            this.radioButton7.Checked = false;
            this.radioButton8.Checked = false;
            this.radioButton9.Checked = false;
            this.radioButton10.Checked = false;
            this.radioButton11.Checked = false;
            this.radioButton12.Checked = false;
            this.radioButton13.Checked = false;
            this.radioButton14.Checked = false;
            this.radioButton15.Checked = false;
            this.radioButton16.Checked = false;

            switch (this._activeAntenna)
            {
                case 1:
                    this.radioButton1.Checked = true;
                    break;
                case 2:
                    this.radioButton2.Checked = true;
                    break;
                case 3:
                    this.radioButton3.Checked = true;
                    break;
                case 4:
                    this.radioButton4.Checked = true;
                    break;
                case 5:
                    this.radioButton5.Checked = true;
                    break;
                case 6:
                    this.radioButton6.Checked = true;
                    break;
                case 7:
                    this.radioButton7.Checked = true;
                    break;
                case 8:
                    this.radioButton8.Checked = true;
                    break;
                case 9:
                    this.radioButton9.Checked = true;
                    break;
                case 10:
                    this.radioButton10.Checked = true;
                    break;
                case 11:
                    this.radioButton11.Checked = true;
                    break;
                case 12:
                    this.radioButton12.Checked = true;
                    break;
                case 13:
                    this.radioButton13.Checked = true;
                    break;
                case 14:
                    this.radioButton14.Checked = true;
                    break;
                case 15:
                    this.radioButton15.Checked = true;
                    break;
                case 16:
                    this.radioButton16.Checked = true;
                    break;
            }

            this.ResumeLayout();
            }

        /// <summary>
        /// Runs on a background thread. On each pass it stops if the reader is still busy, steps to
        /// the next antenna, shows it, selects it on the reader and starts one single read. The
        /// loop ends when _sweepActive is cleared, either by the stop button or by the exits below.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            while (this._sweepActive)
                {
                System.Threading.Thread.Sleep(1);
                // A busy reader ends the sweep at once. The worker clears _wasrunning and raises
                // _sweepEnded itself, and that handler marshals to the UI thread.
                if (_Reader.IsBusy())
                {
                    MessageBox.Show("War schon busy...");
                    this._wasrunning = false;
                    this._sweepActive = false;
                    this._sweepEnded.Invoke(this, new EventArgs());
                    break;
                    }
                // Cycles through 1.._numberAntennas. With 4 antennas and antenna 1 active, the
                // passes read 2, 3, 4, 1, 2 and so on. An active antenna above the count, such as
                // 7 after the count was lowered to 4, drops to 1.
                if (this._activeAntenna < this._numberAntennas)
                {
                    this._activeAntenna++;
                    }
                else
                {
                    this._activeAntenna = 1;
                    }
                // The radio handlers are detached during a sweep, so this only moves the mark and
                // does not select the antenna a second time.
                this.Checkset(this, new EventArgs());
                try
                {
                    // A selection error is reported in a message box, and the pass continues with
                    // the read below.
                    _Reader.AntennaSelected(this._activeAntenna);
                    }
                catch (Exception ex)
                {
                    MessageBox.Show("Exception3: " + ex.Message + (ex.InnerException != null ? ":" + ex.InnerException.Message : ""));
                    }

                try
                {
                    if (_Reader.GetReaderType() == (ReaderType.DwarfG2))
                        {
                        _Reader.ReadDataFromTag("TID", 0, 2, false, false);
                        }
                    else
                        {
                        _Reader.ReadDataFromTag("TID", 0, 0, false, false);
                        }
                    }
                catch (ObjectDisposedException)
                    {
                    // A disposed reader means the connection is gone. The worker stops the loop,
                    // clears isrunning and resets the UI through ConnectionLost on the UI thread.
                    this._sweepActive = false;// has been disposed
                    isrunning = false;
                    MyCallback d = new MyCallback(this.ConnectionLost);
                    this.Invoke(d, new object[] { this, new EventArgs() });
                    break;
                    }
                catch (Exception ex)
                {
                    MessageBox.Show("Exception1: " + ex.Message + (ex.InnerException != null ? ", " + ex.InnerException.Message : ""));
                    }
                }
            }

        /// <summary>
        /// Shared by all sixteen antenna buttons, and fires for the button being unchecked as well
        /// as the one being checked. The scan below takes the last checked button as
        /// _activeAntenna, and only the call for the newly checked sender goes on to the reader.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButton1.Checked)
            {
                this._activeAntenna = 1;
            }
            if (this.radioButton2.Checked)
            {
                this._activeAntenna = 2;
            }
            if (this.radioButton3.Checked)
            {
                this._activeAntenna = 3;
            }
            if (this.radioButton4.Checked)
            {
                this._activeAntenna = 4;
            }
            if (this.radioButton5.Checked)
            {
                this._activeAntenna = 5;
            }
            if (this.radioButton6.Checked)
            {
                this._activeAntenna = 6;
            }
            if (this.radioButton7.Checked)
            {
                this._activeAntenna = 7;
            }
            if (this.radioButton8.Checked)
            {
                this._activeAntenna = 8;
            }
            if (this.radioButton9.Checked)
            {
                this._activeAntenna = 9;
            }
            if (this.radioButton10.Checked)
            {
                this._activeAntenna = 10;
            }
            if (this.radioButton11.Checked)
            {
                this._activeAntenna = 11;
            }
            if (this.radioButton12.Checked)
            {
                this._activeAntenna = 12;
            }
            if (this.radioButton13.Checked)
            {
                this._activeAntenna = 13;
            }
            if (this.radioButton14.Checked)
            {
                this._activeAntenna = 14;
            }
            if (this.radioButton15.Checked)
            {
                this._activeAntenna = 15;
            }
            if (this.radioButton16.Checked)
            {
                this._activeAntenna = 16;
            }

            // Skipped during a sweep and when no reader is open, and a busy reader makes it return
            // early. _activeAntenna above is updated in every case, so later reads are listed
            // under the new antenna.
            if (((RadioButton)sender).Checked && _Reader != null && this._sweepActive == false)
            {
                if (_Reader.IsBusy())
                {
                    return;
                }
                try
                {
                    _Reader.AntennaSelected(this._activeAntenna); 
                }
                catch (ObjectDisposedException)
                {
                    // Same reset the sweep uses for a lost reader. Invoke runs it synchronously,
                    // since this handler is already on the UI thread.
                    MyCallback d = new MyCallback(this.ConnectionLost);
                    this.Invoke(d, new object[] { sender, e });
                }
                catch (Exception ex )
                {
                    MessageBox.Show("Exception2: " + ex.Message + ((ex.InnerException != null) ? ", " + ex.InnerException.Message : ""));
                }
            }
        }

        /// <summary>
        /// Copies the newly selected row into the shared _selectedTag and enables Read/Write,
        /// parsing the count cell back to an int. Deselection events are ignored, so the button and
        /// _selectedTag keep the last selection.
        /// </summary>
        private void Tag_Infos_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                this._tagIsSelected = true;
                this.bt_WriteRead.Enabled = true;
                _selectedTag.Antenna = this.Tag_Infos.Items[e.ItemIndex].SubItems[0].Text;
                _selectedTag.TagID = this.Tag_Infos.Items[e.ItemIndex].SubItems[1].Text;
                _selectedTag.EPC = this.Tag_Infos.Items[e.ItemIndex].SubItems[2].Text;
                _selectedTag.ReadCount = int.Parse(this.Tag_Infos.Items[e.ItemIndex].SubItems[3].Text);
                _selectedTag.Time = this.Tag_Infos.Items[e.ItemIndex].SubItems[4].Text;
            }
        }

        /// <summary>
        /// Detaches the tag-read and read-completed handlers while the Read/Write form is open, so
        /// reads made meanwhile neither reach the list nor re-enable the scan buttons.
        /// WR_FormClosed attaches them again.
        /// </summary>
        private void WRbutton_Click(object sender, EventArgs e)
        {
            _Reader.ReadDataCompletedEvent -= new EventHandler(this._Reader_ReadDataCompletedEvent);
            _Reader.DataReadEvent -= new EventHandler(this._Reader_DataReadEvent);
            WRForm wr = new WRForm();
            wr.FormClosed += new FormClosedEventHandler(this.WR_FormClosed);
            wr.Show();
            }

        // Called at Write/Read Form closing to register central events and handlers
        private void WR_FormClosed(object sender, FormClosedEventArgs e)
        {
            _Reader.DataReadEvent += new EventHandler(this._Reader_DataReadEvent);
            _Reader.ReadDataCompletedEvent += new EventHandler(this._Reader_ReadDataCompletedEvent);
            }

        /// <summary>
        /// Stops reading before closing. It clears isrunning, cancels continuous reading, pauses
        /// 500 ms and then disposes the reader. With _Reader left null, the close handler has
        /// nothing left to release.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_Reader != null)
            {
                ReaderControlUHF.isrunning = false;
                _Reader.CancelContinuousReadData();
                System.Threading.Thread.Sleep(500);
                _Reader.Dispose();
                _Reader = null;
                }
            base.Close();
            }

        private void aboutReaderControlUHFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox ab = new AboutBox();
            ab.Show();
            }

        private void ReaderControlUHF_FormClosing(object sender, FormClosingEventArgs e)
        {
            ReaderControlUHF.isrunning = false;
            if (_Reader != null)
            {
                _Reader.CancelContinuousReadData();
                _Reader.Close();
                _Reader.Dispose();
                }
            }

        private void aboutReaderControl2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox ab = new AboutBox();
            ab.Show();
            }

        /// <summary>
        /// Sets up the save dialog for .csv files with create and overwrite prompts, then shows it
        /// modally. The writing itself happens in the FileOk handler.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            this.saveFileDialog1.AddExtension = true;
            this.saveFileDialog1.CheckPathExists = true;
            this.saveFileDialog1.CreatePrompt = true;
            this.saveFileDialog1.DefaultExt = ".csv";
            this.saveFileDialog1.Filter = "Comma separated values|*.csv";
            this.saveFileDialog1.OverwritePrompt = true;
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.Title = "Select File to save Data to";
            this.saveFileDialog1.ValidateNames = true;
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            this.saveFileDialog1.ShowDialog();
            }

        /// <summary>
        /// Writes the list as semicolon-separated lines with a header and a reader info footer;
        /// a write error closes the file and is shown.
        /// </summary>
        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(this.saveFileDialog1.FileName))
                {
                    sw.WriteLine("Antenna Number; Tag ID; EPC; Read Count; Time last read");

                    for (int i = 0; i < this.Tag_Infos.Items.Count; i++)
                    {
                        sw.WriteLine(this.Tag_Infos.Items[i].SubItems[0].Text + ";" +
                                    this.Tag_Infos.Items[i].SubItems[1].Text + ";" +
                                    this.Tag_Infos.Items[i].SubItems[2].Text + ";" +
                                    this.Tag_Infos.Items[i].SubItems[3].Text + ";" +
                                    this.Tag_Infos.Items[i].SubItems[4].Text);
                    }
                    // The footer row takes the date and the open reader's serial number and
                    // versions.
                    sw.WriteLine("Date:;" + DateTime.Now.Date.ToShortDateString() + "; Reader:;" + _Reader.GetSerialnumber() + "; HW Revision:;" + _Reader.GetHardwareversion() + "; Firmware Revision:;" + _Reader.GetFirmwareversion());
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Saving data failed: " + ex.Message);
            }
            }

        /// <summary>
        /// Opens the logging settings dialog modally. Its closing handler stores the static logging
        /// settings as the dialog left them.
        /// </summary>
        private void fileLoggingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Logging lg = new Logging();
            lg.FormClosing += new FormClosingEventHandler(this.lg_FormClosing);
            lg.ShowDialog();
            }

        private void lg_FormClosing(System.Object sender, FormClosingEventArgs e)
        {
            // Same three-line format the constructor reads: file name, "True" or "False", and the
            // interval as a plain integer.
            StreamWriter sw = new StreamWriter("configLogging.txt");
#pragma warning disable CA1305 // Specify IFormatProvider
            sw.WriteLine(ReaderControlUHF._loggingFileName);
            sw.WriteLine(ReaderControlUHF._loggingOn.ToString());
            sw.WriteLine(ReaderControlUHF._loggingInterval.ToString("d"));
#pragma warning restore CA1305 // Specify IFormatProvider
            sw.Close();
            }

        private void readerConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {//not needed
            }

        /// <summary>
        /// Repeated clicks on one column flip its order, and a click on a new column starts
        /// ascending. Sorting goes through the comparer installed in the constructor.
        /// </summary>
        private void Tag_Infos_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if the clicked column is already the column that is 
            // being sorted.
            if (e.Column == this.lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    this.lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.lvwColumnSorter.SortColumn = e.Column;
                this.lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.Tag_Infos.Sort();
            }

        /// <summary>
        /// Each close of the modal configuration dialog is followed by a check of _exitConfig,
        /// which was cleared just before. Only code that sets the flag to true ends the loop.
        /// </summary>
        private void configureHardwareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _exitConfig = false;
            do
                {
                Configuration frm = new Configuration();
                frm.ShowDialog();
                }
            while (_exitConfig == false);
            }

        private void configurePasswordsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PasswordManagementWindow pwd = new PasswordManagementWindow();
            pwd.ShowDialog();
            }


        /// <summary>
        /// Close handler attached to the form: it releases a reader that is still open. After the
        /// exit menu, _Reader is already null and nothing happens.
        /// </summary>
        private void ReaderControlUHF_FormClosing_1(object sender, FormClosingEventArgs e)
        {
            if (_Reader != null)
                    {
                    _Reader.Close();
                    _Reader.Dispose();
                    _Reader = null;
                    }
                }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control and wires the events. All sixteen antenna radio
        /// buttons share radioButton1_CheckedChanged, and #1 starts checked. The antenna count box
        /// has a two-digit mask, and its TextChanged handler is attached after the initial text is
        /// set, so that assignment does not run it. The background worker's DoWork runs the sweep
        /// loop.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReaderControlUHF));
            this.groupBox2 = new GroupBox();
            this.lb_TagTotal = new Label();
            this.radioButton16 = new RadioButton();
            this.label2 = new Label();
            this.bt_WriteRead = new Button();
            this.radioButton15 = new RadioButton();
            this.radioButton14 = new RadioButton();
            this.radioButton13 = new RadioButton();
            this.bt_ScanRepeat = new Button();
            this.radioButton12 = new RadioButton();
            this.bt_ScanOnce = new Button();
            this.groupBox3 = new GroupBox();
            this.label8 = new Label();
            this.radioButton11 = new RadioButton();
            this.radioButton10 = new RadioButton();
            this.radioButton9 = new RadioButton();
            this.radioButton8 = new RadioButton();
            this.radioButton7 = new RadioButton();
            this.radioButton6 = new RadioButton();
            this.radioButton5 = new RadioButton();
            this.radioButton4 = new RadioButton();
            this.radioButton3 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.radioButton1 = new RadioButton();
            this.bt_MuxSweep = new Button();
            this.maskedTextBox1 = new MaskedTextBox();
            this.label7 = new Label();
            this.MuxChoiceCBx = new ComboBox();
            this.backgroundWorker1 = new BackgroundWorker();
            this.label6 = new Label();
            this.MemoryOnCB = new CheckBox();
            this.TagInfo = new GroupBox();
            this.label14 = new Label();
            this.buttonSave = new Button();
            this.bt_Clear = new Button();
            this.Tag_Infos = new ListView();
            this.Antenna = new ColumnHeader();
            this.TagID = new ColumnHeader();
            this.EPC = new ColumnHeader();
            this.Count = new ColumnHeader();
            this.Time = new ColumnHeader();
            this.label5 = new Label();
            this.bt_connect = new Button();
            this.groupBox4 = new GroupBox();
            this.aboutReaderControl2ToolStripMenuItem = new ToolStripMenuItem();
            this.Help = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.Logo = new PictureBox();
            this.menuStrip1 = new MenuStrip();
            this.File = new ToolStripMenuItem();
            this.fileLoggingToolStripMenuItem = new ToolStripMenuItem();
            this.readerConfigToolStripMenuItem = new ToolStripMenuItem();
            this.configureHardwareToolStripMenuItem = new ToolStripMenuItem();
            this.configurePasswordsToolStripMenuItem = new ToolStripMenuItem();
            this.groupBox1 = new GroupBox();
            this.label13 = new Label();
            this.label12 = new Label();
            this.label11 = new Label();
            this.label10 = new Label();
            this.label9 = new Label();
            this.label4 = new Label();
            this.label1 = new Label();
            this.label3 = new Label();
            this.saveFileDialog1 = new SaveFileDialog();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.TagInfo.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((ISupportInitialize)(this.Logo)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lb_TagTotal);
            this.groupBox2.Location = new Point(1164, 337);
            this.groupBox2.Margin = new Padding(6, 6, 6, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new Padding(6, 6, 6, 6);
            this.groupBox2.Size = new Size(274, 248);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            // 
            // lb_TagTotal
            // 
            this.lb_TagTotal.Font = new Font("Microsoft Sans Serif", 40F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lb_TagTotal.Location = new Point(16, 65);
            this.lb_TagTotal.Margin = new Padding(6, 0, 6, 0);
            this.lb_TagTotal.Name = "lb_TagTotal";
            this.lb_TagTotal.Size = new Size(240, 121);
            this.lb_TagTotal.TabIndex = 0;
            this.lb_TagTotal.Text = "0";
            this.lb_TagTotal.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // radioButton16
            // 
            this.radioButton16.AutoSize = true;
            this.radioButton16.Location = new Point(930, 221);
            this.radioButton16.Margin = new Padding(6, 6, 6, 6);
            this.radioButton16.Name = "radioButton16";
            this.radioButton16.Size = new Size(85, 29);
            this.radioButton16.TabIndex = 19;
            this.radioButton16.TabStop = true;
            this.radioButton16.Text = "# 16";
            this.radioButton16.UseVisualStyleBackColor = true;
            this.radioButton16.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(1158, 306);
            this.label2.Margin = new Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(120, 25);
            this.label2.TabIndex = 1;
            this.label2.Text = "Tags Total:";
            // 
            // bt_WriteRead
            // 
            this.bt_WriteRead.Enabled = false;
            this.bt_WriteRead.Location = new Point(44, 167);
            this.bt_WriteRead.Margin = new Padding(6, 6, 6, 6);
            this.bt_WriteRead.Name = "bt_WriteRead";
            this.bt_WriteRead.Size = new Size(262, 67);
            this.bt_WriteRead.TabIndex = 2;
            this.bt_WriteRead.Text = "Read / Write";
            this.bt_WriteRead.UseVisualStyleBackColor = true;
            this.bt_WriteRead.Click += new EventHandler(this.WRbutton_Click);
            // 
            // radioButton15
            // 
            this.radioButton15.AutoSize = true;
            this.radioButton15.Location = new Point(930, 173);
            this.radioButton15.Margin = new Padding(6, 6, 6, 6);
            this.radioButton15.Name = "radioButton15";
            this.radioButton15.Size = new Size(85, 29);
            this.radioButton15.TabIndex = 18;
            this.radioButton15.TabStop = true;
            this.radioButton15.Text = "# 15";
            this.radioButton15.UseVisualStyleBackColor = true;
            this.radioButton15.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton14
            // 
            this.radioButton14.AutoSize = true;
            this.radioButton14.Location = new Point(930, 125);
            this.radioButton14.Margin = new Padding(6, 6, 6, 6);
            this.radioButton14.Name = "radioButton14";
            this.radioButton14.Size = new Size(85, 29);
            this.radioButton14.TabIndex = 17;
            this.radioButton14.TabStop = true;
            this.radioButton14.Text = "# 14";
            this.radioButton14.UseVisualStyleBackColor = true;
            this.radioButton14.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton13
            // 
            this.radioButton13.AutoSize = true;
            this.radioButton13.Location = new Point(930, 77);
            this.radioButton13.Margin = new Padding(6, 6, 6, 6);
            this.radioButton13.Name = "radioButton13";
            this.radioButton13.Size = new Size(85, 29);
            this.radioButton13.TabIndex = 16;
            this.radioButton13.TabStop = true;
            this.radioButton13.Text = "# 13";
            this.radioButton13.UseVisualStyleBackColor = true;
            this.radioButton13.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // bt_ScanRepeat
            // 
            this.bt_ScanRepeat.Enabled = false;
            this.bt_ScanRepeat.Location = new Point(1164, 165);
            this.bt_ScanRepeat.Margin = new Padding(6, 6, 6, 6);
            this.bt_ScanRepeat.Name = "bt_ScanRepeat";
            this.bt_ScanRepeat.Size = new Size(350, 48);
            this.bt_ScanRepeat.TabIndex = 52;
            this.bt_ScanRepeat.Text = "Scan for Tags Continuously";
            this.bt_ScanRepeat.UseVisualStyleBackColor = true;
            this.bt_ScanRepeat.Click += new EventHandler(this.bt_ScanRepeat_Click);
            // 
            // radioButton12
            // 
            this.radioButton12.AutoSize = true;
            this.radioButton12.Location = new Point(760, 221);
            this.radioButton12.Margin = new Padding(6, 6, 6, 6);
            this.radioButton12.Name = "radioButton12";
            this.radioButton12.Size = new Size(85, 29);
            this.radioButton12.TabIndex = 15;
            this.radioButton12.TabStop = true;
            this.radioButton12.Text = "# 12";
            this.radioButton12.UseVisualStyleBackColor = true;
            this.radioButton12.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // bt_ScanOnce
            // 
            this.bt_ScanOnce.Enabled = false;
            this.bt_ScanOnce.Location = new Point(1164, 81);
            this.bt_ScanOnce.Margin = new Padding(6, 6, 6, 6);
            this.bt_ScanOnce.Name = "bt_ScanOnce";
            this.bt_ScanOnce.Size = new Size(350, 48);
            this.bt_ScanOnce.TabIndex = 53;
            this.bt_ScanOnce.Text = "Scan for Tags";
            this.bt_ScanOnce.UseVisualStyleBackColor = true;
            this.bt_ScanOnce.Click += new EventHandler(this.bt_ScanOnce_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.radioButton16);
            this.groupBox3.Controls.Add(this.radioButton15);
            this.groupBox3.Controls.Add(this.radioButton14);
            this.groupBox3.Controls.Add(this.radioButton13);
            this.groupBox3.Controls.Add(this.radioButton12);
            this.groupBox3.Controls.Add(this.radioButton11);
            this.groupBox3.Controls.Add(this.radioButton10);
            this.groupBox3.Controls.Add(this.radioButton9);
            this.groupBox3.Controls.Add(this.radioButton8);
            this.groupBox3.Controls.Add(this.radioButton7);
            this.groupBox3.Controls.Add(this.radioButton6);
            this.groupBox3.Controls.Add(this.radioButton5);
            this.groupBox3.Controls.Add(this.radioButton4);
            this.groupBox3.Controls.Add(this.radioButton3);
            this.groupBox3.Controls.Add(this.radioButton2);
            this.groupBox3.Controls.Add(this.radioButton1);
            this.groupBox3.Controls.Add(this.bt_MuxSweep);
            this.groupBox3.Controls.Add(this.maskedTextBox1);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.MuxChoiceCBx);
            this.groupBox3.Location = new Point(22, 988);
            this.groupBox3.Margin = new Padding(6, 6, 6, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new Padding(6, 6, 6, 6);
            this.groupBox3.Size = new Size(1128, 281);
            this.groupBox3.TabIndex = 58;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Multiplexer Control";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new Point(324, 31);
            this.label8.Margin = new Padding(6, 0, 6, 0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(183, 26);
            this.label8.TabIndex = 20;
            this.label8.Text = "Activate Antenna:";
            // 
            // radioButton11
            // 
            this.radioButton11.AutoSize = true;
            this.radioButton11.Location = new Point(760, 173);
            this.radioButton11.Margin = new Padding(6, 6, 6, 6);
            this.radioButton11.Name = "radioButton11";
            this.radioButton11.Size = new Size(85, 29);
            this.radioButton11.TabIndex = 14;
            this.radioButton11.TabStop = true;
            this.radioButton11.Text = "# 11";
            this.radioButton11.UseVisualStyleBackColor = true;
            this.radioButton11.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton10
            // 
            this.radioButton10.AutoSize = true;
            this.radioButton10.Location = new Point(760, 125);
            this.radioButton10.Margin = new Padding(6, 6, 6, 6);
            this.radioButton10.Name = "radioButton10";
            this.radioButton10.Size = new Size(85, 29);
            this.radioButton10.TabIndex = 13;
            this.radioButton10.TabStop = true;
            this.radioButton10.Text = "# 10";
            this.radioButton10.UseVisualStyleBackColor = true;
            this.radioButton10.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton9
            // 
            this.radioButton9.AutoSize = true;
            this.radioButton9.Location = new Point(760, 77);
            this.radioButton9.Margin = new Padding(6, 6, 6, 6);
            this.radioButton9.Name = "radioButton9";
            this.radioButton9.Size = new Size(73, 29);
            this.radioButton9.TabIndex = 12;
            this.radioButton9.TabStop = true;
            this.radioButton9.Text = "# 9";
            this.radioButton9.UseVisualStyleBackColor = true;
            this.radioButton9.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton8
            // 
            this.radioButton8.AutoSize = true;
            this.radioButton8.Location = new Point(590, 221);
            this.radioButton8.Margin = new Padding(6, 6, 6, 6);
            this.radioButton8.Name = "radioButton8";
            this.radioButton8.Size = new Size(73, 29);
            this.radioButton8.TabIndex = 11;
            this.radioButton8.TabStop = true;
            this.radioButton8.Text = "# 8";
            this.radioButton8.UseVisualStyleBackColor = true;
            this.radioButton8.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton7
            // 
            this.radioButton7.AutoSize = true;
            this.radioButton7.Location = new Point(590, 173);
            this.radioButton7.Margin = new Padding(6, 6, 6, 6);
            this.radioButton7.Name = "radioButton7";
            this.radioButton7.Size = new Size(73, 29);
            this.radioButton7.TabIndex = 10;
            this.radioButton7.TabStop = true;
            this.radioButton7.Text = "# 7";
            this.radioButton7.UseVisualStyleBackColor = true;
            this.radioButton7.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton6
            // 
            this.radioButton6.AutoSize = true;
            this.radioButton6.Location = new Point(590, 125);
            this.radioButton6.Margin = new Padding(6, 6, 6, 6);
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new Size(73, 29);
            this.radioButton6.TabIndex = 9;
            this.radioButton6.TabStop = true;
            this.radioButton6.Text = "# 6";
            this.radioButton6.UseVisualStyleBackColor = true;
            this.radioButton6.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton5
            // 
            this.radioButton5.AutoSize = true;
            this.radioButton5.Location = new Point(590, 77);
            this.radioButton5.Margin = new Padding(6, 6, 6, 6);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new Size(73, 29);
            this.radioButton5.TabIndex = 8;
            this.radioButton5.TabStop = true;
            this.radioButton5.Text = "# 5";
            this.radioButton5.UseVisualStyleBackColor = true;
            this.radioButton5.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.Location = new Point(420, 221);
            this.radioButton4.Margin = new Padding(6, 6, 6, 6);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new Size(73, 29);
            this.radioButton4.TabIndex = 7;
            this.radioButton4.TabStop = true;
            this.radioButton4.Text = "# 4";
            this.radioButton4.UseVisualStyleBackColor = true;
            this.radioButton4.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Location = new Point(420, 173);
            this.radioButton3.Margin = new Padding(6, 6, 6, 6);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new Size(73, 29);
            this.radioButton3.TabIndex = 6;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "# 3";
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton3.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new Point(420, 125);
            this.radioButton2.Margin = new Padding(6, 6, 6, 6);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(73, 29);
            this.radioButton2.TabIndex = 5;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "# 2";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new Point(420, 77);
            this.radioButton1.Margin = new Padding(6, 6, 6, 6);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(73, 29);
            this.radioButton1.TabIndex = 4;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "# 1";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // bt_MuxSweep
            // 
            this.bt_MuxSweep.Location = new Point(38, 196);
            this.bt_MuxSweep.Margin = new Padding(6, 6, 6, 6);
            this.bt_MuxSweep.Name = "bt_MuxSweep";
            this.bt_MuxSweep.Size = new Size(266, 60);
            this.bt_MuxSweep.TabIndex = 3;
            this.bt_MuxSweep.Text = "Start Automatic Sweep";
            this.bt_MuxSweep.UseVisualStyleBackColor = true;
            this.bt_MuxSweep.Click += new EventHandler(this.MuxSweep_Click);
            // 
            // maskedTextBox1
            // 
            this.maskedTextBox1.Location = new Point(218, 121);
            this.maskedTextBox1.Margin = new Padding(6, 6, 6, 6);
            this.maskedTextBox1.Mask = "00";
            this.maskedTextBox1.Name = "maskedTextBox1";
            this.maskedTextBox1.PromptChar = ' ';
            this.maskedTextBox1.Size = new Size(60, 31);
            this.maskedTextBox1.TabIndex = 2;
            this.maskedTextBox1.Text = "0";
            this.maskedTextBox1.TextChanged += new EventHandler(this.maskedTextBox1_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(40, 125);
            this.label7.Margin = new Padding(6, 0, 6, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(151, 25);
            this.label7.TabIndex = 1;
            this.label7.Text = "# of Antennas:";
            // 
            // MuxChoiceCBx
            // 
            this.MuxChoiceCBx.Enabled = false;
            this.MuxChoiceCBx.FormattingEnabled = true;
            this.MuxChoiceCBx.Items.AddRange(new object[] {
            "No Multiplexer",
            "4 Port Multiplexer",
            "8 Port Multiplexer",
            "16 Port Multiplexer"});
            this.MuxChoiceCBx.Location = new Point(38, 52);
            this.MuxChoiceCBx.Margin = new Padding(6, 6, 6, 6);
            this.MuxChoiceCBx.Name = "MuxChoiceCBx";
            this.MuxChoiceCBx.Size = new Size(242, 33);
            this.MuxChoiceCBx.TabIndex = 0;
            this.MuxChoiceCBx.SelectedIndexChanged += new EventHandler(this.MuxChoiceCBx_SelectedIndexChanged);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(30, 106);
            this.label6.Margin = new Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(297, 25);
            this.label6.TabIndex = 1;
            this.label6.Text = "From the List above and Click";
            // 
            // MemoryOnCB
            // 
            this.MemoryOnCB.AutoSize = true;
            this.MemoryOnCB.Checked = true;
            this.MemoryOnCB.CheckState = CheckState.Checked;
            this.MemoryOnCB.Location = new Point(1188, 619);
            this.MemoryOnCB.Margin = new Padding(6, 6, 6, 6);
            this.MemoryOnCB.Name = "MemoryOnCB";
            this.MemoryOnCB.Size = new Size(275, 29);
            this.MemoryOnCB.TabIndex = 4;
            this.MemoryOnCB.Text = "Remember Previous IDs";
            this.MemoryOnCB.UseVisualStyleBackColor = true;
            this.MemoryOnCB.CheckedChanged += new EventHandler(this.MemoryOnCB_CheckedChanged);
            // 
            // TagInfo
            // 
            this.TagInfo.Controls.Add(this.label14);
            this.TagInfo.Controls.Add(this.buttonSave);
            this.TagInfo.Controls.Add(this.bt_ScanOnce);
            this.TagInfo.Controls.Add(this.bt_ScanRepeat);
            this.TagInfo.Controls.Add(this.MemoryOnCB);
            this.TagInfo.Controls.Add(this.bt_Clear);
            this.TagInfo.Controls.Add(this.groupBox2);
            this.TagInfo.Controls.Add(this.label2);
            this.TagInfo.Controls.Add(this.Tag_Infos);
            this.TagInfo.Location = new Point(22, 248);
            this.TagInfo.Margin = new Padding(6, 6, 6, 6);
            this.TagInfo.Name = "TagInfo";
            this.TagInfo.Padding = new Padding(6, 6, 6, 6);
            this.TagInfo.Size = new Size(1526, 727);
            this.TagInfo.TabIndex = 50;
            this.TagInfo.TabStop = false;
            this.TagInfo.Text = "Tag Information";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(1140, 229);
            this.label14.Margin = new Padding(6, 0, 6, 0);
            this.label14.MaximumSize = new Size(300, 288);
            this.label14.Name = "label14";
            this.label14.Size = new Size(0, 25);
            this.label14.TabIndex = 55;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new Point(1350, 663);
            this.buttonSave.Margin = new Padding(6, 6, 6, 6);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(136, 48);
            this.buttonSave.TabIndex = 54;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // bt_Clear
            // 
            this.bt_Clear.Location = new Point(1164, 663);
            this.bt_Clear.Margin = new Padding(6, 6, 6, 6);
            this.bt_Clear.Name = "bt_Clear";
            this.bt_Clear.Size = new Size(136, 48);
            this.bt_Clear.TabIndex = 3;
            this.bt_Clear.Text = "Clear";
            this.bt_Clear.UseVisualStyleBackColor = true;
            this.bt_Clear.Click += new EventHandler(this.ClearButton_Click);
            // 
            // Tag_Infos
            // 
            this.Tag_Infos.Columns.AddRange(new ColumnHeader[] {
            this.Antenna,
            this.TagID,
            this.EPC,
            this.Count,
            this.Time});
            this.Tag_Infos.FullRowSelect = true;
            this.Tag_Infos.GridLines = true;
            this.Tag_Infos.HideSelection = false;
            this.Tag_Infos.Location = new Point(38, 54);
            this.Tag_Infos.Margin = new Padding(6, 6, 6, 6);
            this.Tag_Infos.MultiSelect = false;
            this.Tag_Infos.Name = "Tag_Infos";
            this.Tag_Infos.Size = new Size(1086, 658);
            this.Tag_Infos.Sorting = SortOrder.Ascending;
            this.Tag_Infos.TabIndex = 0;
            this.Tag_Infos.UseCompatibleStateImageBehavior = false;
            this.Tag_Infos.View = View.Details;
            this.Tag_Infos.ColumnClick += new ColumnClickEventHandler(this.Tag_Infos_ColumnClick);
            this.Tag_Infos.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.Tag_Infos_ItemSelectionChanged);
            // 
            // Antenna
            // 
            this.Antenna.Text = "Antenna";
            this.Antenna.Width = 56;
            // 
            // TagID
            // 
            this.TagID.Text = "Tag ID";
            this.TagID.Width = 150;
            // 
            // EPC
            // 
            this.EPC.Text = "EPC";
            this.EPC.Width = 180;
            // 
            // Count
            // 
            this.Count.Text = "Count";
            this.Count.Width = 50;
            // 
            // Time
            // 
            this.Time.Text = "Time";
            this.Time.Width = 80;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(30, 67);
            this.label5.Margin = new Padding(6, 0, 6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(205, 25);
            this.label5.TabIndex = 0;
            this.label5.Text = "Please Select a Tag";
            // 
            // bt_connect
            // 
            this.bt_connect.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bt_connect.Location = new Point(74, 52);
            this.bt_connect.Margin = new Padding(6, 6, 6, 6);
            this.bt_connect.Name = "bt_connect";
            this.bt_connect.Size = new Size(300, 63);
            this.bt_connect.TabIndex = 0;
            this.bt_connect.Text = "Connect Reader";
            this.bt_connect.UseVisualStyleBackColor = true;
            this.bt_connect.Click += new EventHandler(this.bt_connect_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.bt_WriteRead);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Location = new Point(1202, 988);
            this.groupBox4.Margin = new Padding(6, 6, 6, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new Padding(6, 6, 6, 6);
            this.groupBox4.Size = new Size(346, 279);
            this.groupBox4.TabIndex = 59;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Read / Write Tag Data";
            // 
            // aboutReaderControl2ToolStripMenuItem
            // 
            this.aboutReaderControl2ToolStripMenuItem.Name = "aboutReaderControl2ToolStripMenuItem";
            this.aboutReaderControl2ToolStripMenuItem.Size = new Size(412, 38);
            this.aboutReaderControl2ToolStripMenuItem.Text = "About ReaderControlUHF";
            this.aboutReaderControl2ToolStripMenuItem.Click += new EventHandler(this.aboutReaderControl2ToolStripMenuItem_Click);
            // 
            // Help
            // 
            this.Help.DropDownItems.AddRange(new ToolStripItem[] {
            this.aboutReaderControl2ToolStripMenuItem});
            this.Help.Name = "Help";
            this.Help.Size = new Size(80, 37);
            this.Help.Text = "Help";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(256, 38);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // Logo
            // 
            this.Logo.Image = ((Image)(resources.GetObject("Logo.Image")));
            this.Logo.InitialImage = null;
            this.Logo.Location = new Point(36, 83);
            this.Logo.Margin = new Padding(6, 6, 6, 6);
            this.Logo.MaximumSize = new Size(494, 154);
            this.Logo.MinimumSize = new Size(494, 154);
            this.Logo.Name = "Logo";
            this.Logo.Size = new Size(494, 154);
            this.Logo.TabIndex = 48;
            this.Logo.TabStop = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = SystemColors.ActiveBorder;
            this.menuStrip1.Font = new Font("Tahoma", 10F);
            this.menuStrip1.ImageScalingSize = new Size(32, 32);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.File,
            this.Help,
            this.readerConfigToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new Padding(12, 4, 0, 4);
            this.menuStrip1.Size = new Size(1588, 45);
            this.menuStrip1.TabIndex = 49;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // File
            // 
            this.File.DropDownItems.AddRange(new ToolStripItem[] {
            this.fileLoggingToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.File.Name = "File";
            this.File.Size = new Size(67, 37);
            this.File.Text = "File";
            // 
            // fileLoggingToolStripMenuItem
            // 
            this.fileLoggingToolStripMenuItem.Name = "fileLoggingToolStripMenuItem";
            this.fileLoggingToolStripMenuItem.Size = new Size(256, 38);
            this.fileLoggingToolStripMenuItem.Text = "File Logging";
            this.fileLoggingToolStripMenuItem.Click += new EventHandler(this.fileLoggingToolStripMenuItem_Click);
            // 
            // readerConfigToolStripMenuItem
            // 
            this.readerConfigToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.configureHardwareToolStripMenuItem,
            this.configurePasswordsToolStripMenuItem});
            this.readerConfigToolStripMenuItem.Name = "readerConfigToolStripMenuItem";
            this.readerConfigToolStripMenuItem.Size = new Size(195, 37);
            this.readerConfigToolStripMenuItem.Text = "Reader Config";
            this.readerConfigToolStripMenuItem.Click += new EventHandler(this.readerConfigToolStripMenuItem_Click);
            // 
            // configureHardwareToolStripMenuItem
            // 
            this.configureHardwareToolStripMenuItem.Name = "configureHardwareToolStripMenuItem";
            this.configureHardwareToolStripMenuItem.Size = new Size(362, 38);
            this.configureHardwareToolStripMenuItem.Text = "Configure Hardware";
            this.configureHardwareToolStripMenuItem.Click += new EventHandler(this.configureHardwareToolStripMenuItem_Click);
            // 
            // configurePasswordsToolStripMenuItem
            // 
            this.configurePasswordsToolStripMenuItem.Name = "configurePasswordsToolStripMenuItem";
            this.configurePasswordsToolStripMenuItem.Size = new Size(362, 38);
            this.configurePasswordsToolStripMenuItem.Text = "Configure Passwords";
            this.configurePasswordsToolStripMenuItem.Click += new EventHandler(this.configurePasswordsToolStripMenuItem_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.bt_connect);
            this.groupBox1.Location = new Point(674, 65);
            this.groupBox1.Margin = new Padding(6, 6, 6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(6, 6, 6, 6);
            this.groupBox1.Size = new Size(874, 154);
            this.groupBox1.TabIndex = 47;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Reader Connection Status";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new Point(722, 123);
            this.label13.Margin = new Padding(6, 0, 6, 0);
            this.label13.Name = "label13";
            this.label13.Size = new Size(55, 24);
            this.label13.TabIndex = 7;
            this.label13.Text = "00.00";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new Point(632, 123);
            this.label12.Margin = new Padding(6, 0, 6, 0);
            this.label12.Name = "label12";
            this.label12.Size = new Size(83, 24);
            this.label12.TabIndex = 6;
            this.label12.Text = "FW Rev:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new Point(534, 123);
            this.label11.Margin = new Padding(6, 0, 6, 0);
            this.label11.Name = "label11";
            this.label11.Size = new Size(55, 24);
            this.label11.TabIndex = 5;
            this.label11.Text = "00.00";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new Point(444, 123);
            this.label10.Margin = new Padding(6, 0, 6, 0);
            this.label10.Name = "label10";
            this.label10.Size = new Size(85, 24);
            this.label10.TabIndex = 4;
            this.label10.Text = "HW Rev:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new Point(160, 123);
            this.label9.Margin = new Padding(6, 0, 6, 0);
            this.label9.Name = "label9";
            this.label9.Size = new Size(170, 24);
            this.label9.TabIndex = 3;
            this.label9.Text = "2011010112213112";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new Point(16, 123);
            this.label4.Margin = new Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(133, 24);
            this.label4.TabIndex = 2;
            this.label4.Text = "Serial number:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(478, 48);
            this.label1.Margin = new Padding(6, 0, 6, 0);
            this.label1.MinimumSize = new Size(300, 67);
            this.label1.Name = "label1";
            this.label1.Size = new Size(300, 67);
            this.label1.TabIndex = 1;
            this.label1.Text = "label1";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(1378, 13);
            this.label3.Margin = new Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(206, 25);
            this.label3.TabIndex = 60;
            this.label3.Text = "r1.10.0 - 15.04.2019";
            // 
            // ReaderControlUHF
            // 
            this.AutoScaleDimensions = new SizeF(12F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1588, 1283);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.TagInfo);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(6, 6, 6, 6);
            this.Name = "ReaderControlUHF";
            this.Text = "ReaderControlUHF";
            this.FormClosing += new FormClosingEventHandler(this.ReaderControlUHF_FormClosing_1);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.TagInfo.ResumeLayout(false);
            this.TagInfo.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((ISupportInitialize)(this.Logo)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        }
    }
