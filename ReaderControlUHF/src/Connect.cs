/*
 * Builds an IUHFReader from the chosen model, connection and standard. It then applies the stored
 * RF power, expected tag count and power save setting, and only then publishes the reader through
 * the shared static fields ReaderControlUHF._Reader and isEthernet. The constructor clears _Reader
 * first, so after the dialog closes the field is non-null only if a connection succeeded. Choosing
 * a model refills the standard list, and choosing a connection enables only the fields that
 * connection uses. Both happen in SelectedIndexChanged handlers, which the default selections at
 * the end of the constructor also trigger.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using UHFdevices;

namespace ReaderControlUHF
{
    /// <summary>
    /// Connects a reader: the model, the connection (TCP/IP, serial port or USB) and the RF
    /// standard. On success it leaves the reader in ReaderControlUHF._Reader and closes; the main
    /// window finishes the job in conn_FormClosed.
    /// </summary>
    public class Connect : System.Windows.Forms.Form
    {
        #region Designer

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelReaderType;
        private System.Windows.Forms.ComboBox comboBoxReaderType;
        private System.Windows.Forms.Label labelInterface;
        private System.Windows.Forms.ComboBox comboBoxInterface;
        private System.Windows.Forms.Label labelIPAddress;
        private System.Windows.Forms.TextBox textBoxIPAddress;
        private System.Windows.Forms.Label labelTCPPort;
        private System.Windows.Forms.TextBox textBoxTCPPort;
        private System.Windows.Forms.Label labelSerialPort;
        private System.Windows.Forms.ComboBox comboBoxSerialPort;
        private System.Windows.Forms.Label labelUSBDevice;
        private System.Windows.Forms.ComboBox comboBoxUSBDevice;
        private System.Windows.Forms.Label labelStandard;
        private System.Windows.Forms.ComboBox comboBoxStandard;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonCancel;

        #endregion

        /// <summary>
        /// USB readers found when the dialog opened, in the same order as comboBoxUSBDevice's
        /// items, so that box's selected index picks the matching entry here.
        /// </summary>
        private List<USBDevice> _usbDevices;

        public Connect()
        {
            InitializeComponent();

            // Whatever reader was there before is gone; Cancel leaves none.
            ReaderControlUHF._Reader = null;

            comboBoxReaderType.Items.AddRange(new object[] { "DeskID_UHF", "PulsarMX", "DwarfG2", "DwarfG2_MINI", "DwarfG2_XR", "DwarfG2_ISR" });
            // Items in the order of InterfaceType, so SelectedIndex is the interface type.
            comboBoxInterface.Items.AddRange(new object[] { "Serial Port", "TCP/IP", "USB" });
            // Port names are read once when the dialog opens. A device plugged in later shows up
            // only after the dialog is reopened.
            comboBoxSerialPort.Items.AddRange(SerialPort.GetPortNames());
            // Each description is added in list order, which keeps the combo box index equal to
            // the _usbDevices index.
            _usbDevices = new USBDeviceFinder().FindUSBDevices();
            foreach (USBDevice device in _usbDevices)
            {
                comboBoxUSBDevice.Items.Add(device.Description);
            }
            // The defaults must come after the items are added, since setting SelectedIndex needs
            // existing items and raises the handlers.
            textBoxTCPPort.Text = "10001";
            // Index 2 is "DwarfG2". Selecting it fills comboBoxStandard through
            // comboBoxReaderType_SelectedIndexChanged.
            comboBoxReaderType.SelectedIndex = 2;
            // Selecting TCP/IP runs comboBoxInterface_SelectedIndexChanged, which enables the IP
            // address and port fields and disables the others.
            comboBoxInterface.SelectedIndex = (int)InterfaceType.IPBased;
        }

        private void comboBoxReaderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // DwarfG2_ISR takes only the ISR standard, the other models ETSI or FCC.
            comboBoxStandard.Items.Clear();
            // The box is a drop-down list, so Text is always the selected item's string.
            if (comboBoxReaderType.Text == "DwarfG2_ISR")
            {
                comboBoxStandard.Items.Add("ISR");
            }
            else
            {
                comboBoxStandard.Items.Add("ETSI");
                comboBoxStandard.Items.Add("FCC");
            }
            // Selecting the first entry means comboBoxStandard.Text is never empty once a model is
            // chosen.
            comboBoxStandard.SelectedIndex = 0;
        }

        private void comboBoxInterface_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast depends on the item order noted in the constructor. Reordering the items
            // would pick the wrong connection type.
            InterfaceType connection = (InterfaceType)comboBoxInterface.SelectedIndex;
            // Disabled fields keep their text. buttonConnect_Click reads all of them but passes on
            // only those the chosen connection uses.
            textBoxIPAddress.Enabled = (connection == InterfaceType.IPBased);
            textBoxTCPPort.Enabled = (connection == InterfaceType.IPBased);
            comboBoxSerialPort.Enabled = (connection == InterfaceType.COMPort);
            comboBoxUSBDevice.Enabled = (connection == InterfaceType.USB);
        }

        private void textBoxTCPPort_TextChanged(object sender, EventArgs e)
        {
            // Only digits are taken; the character just typed is removed otherwise.
            if (textBoxTCPPort.Text.Length > 0 && !int.TryParse(textBoxTCPPort.Text, out int port))
            {
                textBoxTCPPort.Text = textBoxTCPPort.Text.Substring(0, textBoxTCPPort.Text.Length - 1);
            }
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            InterfaceType connection = (InterfaceType)comboBoxInterface.SelectedIndex;
            string ip = textBoxIPAddress.Text;
            string com = comboBoxSerialPort.Text;
            string standard = comboBoxStandard.Text;
            IUHFReader reader = null;
            try
            {
                // The result of TryParse is ignored, so an empty port box gives port 0, which is
                // passed to the TCP/IP constructors.
                int.TryParse(textBoxTCPPort.Text, out int port);
                // With no USB reader selected, null is passed to the USB constructors.
                USBDevice usb = (comboBoxUSBDevice.SelectedIndex > -1) ? _usbDevices[comboBoxUSBDevice.SelectedIndex] : null;
                // Each case string must match an item added to comboBoxReaderType in the
                // constructor. If no case matched, reader would stay null and the next call would
                // throw into the catch below.
                switch (comboBoxReaderType.Text)
                {
                    case "DeskID_UHF":
                        // TCP/IP passes address, port and standard, the serial port passes its
                        // name and standard, and any other connection type falls through to the
                        // USB constructor.
                        reader = (connection == InterfaceType.IPBased) ? new DeskID_UHF(ip, port, standard) : (connection == InterfaceType.COMPort) ? new DeskID_UHF(com, standard) : new DeskID_UHF(usb, standard);
                        break;
                    case "PulsarMX":
                        reader = (connection == InterfaceType.IPBased) ? new PulsarMX(ip, port, standard) : (connection == InterfaceType.COMPort) ? new PulsarMX(com, standard) : new PulsarMX(usb, standard);
                        break;
                    case "DwarfG2":
                        reader = (connection == InterfaceType.IPBased) ? new DwarfG2(ip, port, standard) : (connection == InterfaceType.COMPort) ? new DwarfG2(com, standard) : new DwarfG2(usb, standard);
                        break;
                    case "DwarfG2_MINI":
                        reader = (connection == InterfaceType.IPBased) ? new DwarfG2_MINI(ip, port, standard) : (connection == InterfaceType.COMPort) ? new DwarfG2_MINI(com, standard) : new DwarfG2_MINI(usb, standard);
                        break;
                    case "DwarfG2_XR":
                        reader = (connection == InterfaceType.IPBased) ? new DwarfG2_XR(ip, port, standard) : (connection == InterfaceType.COMPort) ? new DwarfG2_XR(com, standard) : new DwarfG2_XR(usb, standard);
                        break;
                    case "DwarfG2_ISR":
                        reader = (connection == InterfaceType.IPBased) ? new DwarfG2_ISR(ip, port, standard) : (connection == InterfaceType.COMPort) ? new DwarfG2_ISR(com, standard) : new DwarfG2_ISR(usb, standard);
                        break;
                }
                // The settings the program keeps (configReader.txt) go to the new reader.
                reader.RFPower(ReaderControlUHF._RF_Power);
                reader.SetExpectedTagCount(ReaderControlUHF._Expected_TagCount);
                reader.RFFieldEnabled(!ReaderControlUHF._SPM);
            }
            catch (Exception ex)
            {
                // A non-null reader here means the constructor succeeded and one of the settings
                // calls failed. Closing it releases the connection before the message is shown.
                if (reader != null)
                {
                    reader.Close();
                }
                MessageBox.Show("Reader could not be connected: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : ""));
                return;
            }
            // The reader is published only after all three settings were accepted, so a failed
            // attempt never leaves a half-configured reader in the shared field.
            ReaderControlUHF._Reader = reader;
            // Records whether the connection is TCP/IP, for code elsewhere that reads this shared
            // flag.
            ReaderControlUHF.isEthernet = (connection == InterfaceType.IPBased);
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // _Reader stays null, as the constructor left it.
            this.Close();
        }

        #region Winform Generated Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelReaderType = new System.Windows.Forms.Label();
            this.comboBoxReaderType = new System.Windows.Forms.ComboBox();
            this.labelInterface = new System.Windows.Forms.Label();
            this.comboBoxInterface = new System.Windows.Forms.ComboBox();
            this.labelIPAddress = new System.Windows.Forms.Label();
            this.textBoxIPAddress = new System.Windows.Forms.TextBox();
            this.labelTCPPort = new System.Windows.Forms.Label();
            this.textBoxTCPPort = new System.Windows.Forms.TextBox();
            this.labelSerialPort = new System.Windows.Forms.Label();
            this.comboBoxSerialPort = new System.Windows.Forms.ComboBox();
            this.labelUSBDevice = new System.Windows.Forms.Label();
            this.comboBoxUSBDevice = new System.Windows.Forms.ComboBox();
            this.labelStandard = new System.Windows.Forms.Label();
            this.comboBoxStandard = new System.Windows.Forms.ComboBox();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelReaderType
            // 
            this.labelReaderType.AutoSize = true;
            this.labelReaderType.Location = new System.Drawing.Point(12, 15);
            this.labelReaderType.Name = "labelReaderType";
            this.labelReaderType.Text = "Reader Type:";
            // 
            // comboBoxReaderType
            // 
            this.comboBoxReaderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReaderType.Location = new System.Drawing.Point(120, 12);
            this.comboBoxReaderType.Name = "comboBoxReaderType";
            this.comboBoxReaderType.Size = new System.Drawing.Size(160, 21);
            this.comboBoxReaderType.TabIndex = 0;
            this.comboBoxReaderType.SelectedIndexChanged += new System.EventHandler(this.comboBoxReaderType_SelectedIndexChanged);
            // 
            // labelInterface
            // 
            this.labelInterface.AutoSize = true;
            this.labelInterface.Location = new System.Drawing.Point(12, 45);
            this.labelInterface.Name = "labelInterface";
            this.labelInterface.Text = "Connection:";
            // 
            // comboBoxInterface
            // 
            this.comboBoxInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInterface.Location = new System.Drawing.Point(120, 42);
            this.comboBoxInterface.Name = "comboBoxInterface";
            this.comboBoxInterface.Size = new System.Drawing.Size(160, 21);
            this.comboBoxInterface.TabIndex = 1;
            this.comboBoxInterface.SelectedIndexChanged += new System.EventHandler(this.comboBoxInterface_SelectedIndexChanged);
            // 
            // labelIPAddress
            // 
            this.labelIPAddress.AutoSize = true;
            this.labelIPAddress.Location = new System.Drawing.Point(12, 75);
            this.labelIPAddress.Name = "labelIPAddress";
            this.labelIPAddress.Text = "IP Address:";
            // 
            // textBoxIPAddress
            // 
            this.textBoxIPAddress.Location = new System.Drawing.Point(120, 72);
            this.textBoxIPAddress.Name = "textBoxIPAddress";
            this.textBoxIPAddress.Size = new System.Drawing.Size(160, 20);
            this.textBoxIPAddress.TabIndex = 2;
            // 
            // labelTCPPort
            // 
            this.labelTCPPort.AutoSize = true;
            this.labelTCPPort.Location = new System.Drawing.Point(12, 105);
            this.labelTCPPort.Name = "labelTCPPort";
            this.labelTCPPort.Text = "TCP Port:";
            // 
            // textBoxTCPPort
            // 
            this.textBoxTCPPort.Location = new System.Drawing.Point(120, 102);
            this.textBoxTCPPort.Name = "textBoxTCPPort";
            this.textBoxTCPPort.Size = new System.Drawing.Size(160, 20);
            this.textBoxTCPPort.TabIndex = 3;
            this.textBoxTCPPort.TextChanged += new System.EventHandler(this.textBoxTCPPort_TextChanged);
            // 
            // labelSerialPort
            // 
            this.labelSerialPort.AutoSize = true;
            this.labelSerialPort.Location = new System.Drawing.Point(12, 135);
            this.labelSerialPort.Name = "labelSerialPort";
            this.labelSerialPort.Text = "Serial Port:";
            // 
            // comboBoxSerialPort
            // 
            this.comboBoxSerialPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSerialPort.Location = new System.Drawing.Point(120, 132);
            this.comboBoxSerialPort.Name = "comboBoxSerialPort";
            this.comboBoxSerialPort.Size = new System.Drawing.Size(160, 21);
            this.comboBoxSerialPort.TabIndex = 4;
            // 
            // labelUSBDevice
            // 
            this.labelUSBDevice.AutoSize = true;
            this.labelUSBDevice.Location = new System.Drawing.Point(12, 165);
            this.labelUSBDevice.Name = "labelUSBDevice";
            this.labelUSBDevice.Text = "USB Reader:";
            // 
            // comboBoxUSBDevice
            // 
            this.comboBoxUSBDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUSBDevice.Location = new System.Drawing.Point(120, 162);
            this.comboBoxUSBDevice.Name = "comboBoxUSBDevice";
            this.comboBoxUSBDevice.Size = new System.Drawing.Size(160, 21);
            this.comboBoxUSBDevice.TabIndex = 5;
            // 
            // labelStandard
            // 
            this.labelStandard.AutoSize = true;
            this.labelStandard.Location = new System.Drawing.Point(12, 195);
            this.labelStandard.Name = "labelStandard";
            this.labelStandard.Text = "RF Standard:";
            // 
            // comboBoxStandard
            // 
            this.comboBoxStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStandard.Location = new System.Drawing.Point(120, 192);
            this.comboBoxStandard.Name = "comboBoxStandard";
            this.comboBoxStandard.Size = new System.Drawing.Size(160, 21);
            this.comboBoxStandard.TabIndex = 6;
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(40, 230);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(100, 30);
            this.buttonConnect.TabIndex = 7;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(160, 230);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 30);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // Connect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 275);
            this.Controls.Add(this.labelReaderType);
            this.Controls.Add(this.comboBoxReaderType);
            this.Controls.Add(this.labelInterface);
            this.Controls.Add(this.comboBoxInterface);
            this.Controls.Add(this.labelIPAddress);
            this.Controls.Add(this.textBoxIPAddress);
            this.Controls.Add(this.labelTCPPort);
            this.Controls.Add(this.textBoxTCPPort);
            this.Controls.Add(this.labelSerialPort);
            this.Controls.Add(this.comboBoxSerialPort);
            this.Controls.Add(this.labelUSBDevice);
            this.Controls.Add(this.comboBoxUSBDevice);
            this.Controls.Add(this.labelStandard);
            this.Controls.Add(this.comboBoxStandard);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.buttonCancel);
            this.Name = "Connect";
            this.Text = "Connect Reader";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
