/*
 * Loads the shared logging file name, the on/off flag and the interval into the controls, and
 * copies them back only when OK is pressed. The dialog writes no file itself. Browsing only fills
 * the text box through a save dialog that offers .csv files. The interval box is filtered as it is
 * typed, so OK can parse whatever is left in it.
 */
using System;
using System.Windows.Forms;

namespace ReaderControlUHF
{
    /// <summary>
    /// Sets the file logging of the tag list: the log file, logging on or off and the interval in
    /// seconds. OK puts them into ReaderControlUHF's fields, which the main window saves to
    /// configLogging.txt when this dialog closes; Cancel leaves them as they were.
    /// </summary>
    public class Logging : System.Windows.Forms.Form
    {
        #region Designer

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelFileName;
        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.CheckBox checkBoxLoggingOn;
        private System.Windows.Forms.Label labelInterval;
        private System.Windows.Forms.TextBox textBoxInterval;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.SaveFileDialog saveFileDialogLog;

        #endregion

        public Logging()
        {
            InitializeComponent();

            textBoxFileName.Text = ReaderControlUHF._loggingFileName;
            checkBoxLoggingOn.Checked = ReaderControlUHF._loggingOn;
            // Format "d" shows the interval as a plain integer number of seconds.
            textBoxInterval.Text = ReaderControlUHF._loggingInterval.ToString("d");
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // If the file dialog is cancelled, the previous name stays in the text box.
            if (saveFileDialogLog.ShowDialog() == DialogResult.OK)
            {
                textBoxFileName.Text = saveFileDialogLog.FileName;
            }
        }

        private void textBoxInterval_TextChanged(object sender, EventArgs e)
        {
            // Only whole seconds are taken; the character just typed is removed otherwise.
            if (textBoxInterval.Text.Length > 0 && !int.TryParse(textBoxInterval.Text, out int interval))
            {
                textBoxInterval.Text = textBoxInterval.Text.Substring(0, textBoxInterval.Text.Length - 1);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            ReaderControlUHF._loggingFileName = textBoxFileName.Text;
            ReaderControlUHF._loggingOn = checkBoxLoggingOn.Checked;
            // An empty interval box keeps the previous interval, while the file name and on/off
            // flag are still taken.
            if (textBoxInterval.Text.Length > 0)
            {
                // Parse cannot fail here, because the filter above leaves only text that
                // int.TryParse accepts.
                ReaderControlUHF._loggingInterval = int.Parse(textBoxInterval.Text);
            }
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The shared logging fields keep their earlier values.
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
            this.labelFileName = new System.Windows.Forms.Label();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.checkBoxLoggingOn = new System.Windows.Forms.CheckBox();
            this.labelInterval = new System.Windows.Forms.Label();
            this.textBoxInterval = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.saveFileDialogLog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = true;
            this.labelFileName.Location = new System.Drawing.Point(12, 15);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Text = "Log File:";
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Location = new System.Drawing.Point(100, 12);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(220, 20);
            this.textBoxFileName.TabIndex = 0;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(330, 10);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 24);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // checkBoxLoggingOn
            // 
            this.checkBoxLoggingOn.AutoSize = true;
            this.checkBoxLoggingOn.Location = new System.Drawing.Point(100, 45);
            this.checkBoxLoggingOn.Name = "checkBoxLoggingOn";
            this.checkBoxLoggingOn.TabIndex = 2;
            this.checkBoxLoggingOn.Text = "Logging On";
            this.checkBoxLoggingOn.UseVisualStyleBackColor = true;
            // 
            // labelInterval
            // 
            this.labelInterval.AutoSize = true;
            this.labelInterval.Location = new System.Drawing.Point(12, 78);
            this.labelInterval.Name = "labelInterval";
            this.labelInterval.Text = "Interval (s):";
            // 
            // textBoxInterval
            // 
            this.textBoxInterval.Location = new System.Drawing.Point(100, 75);
            this.textBoxInterval.Name = "textBoxInterval";
            this.textBoxInterval.Size = new System.Drawing.Size(60, 20);
            this.textBoxInterval.TabIndex = 3;
            this.textBoxInterval.TextChanged += new System.EventHandler(this.textBoxInterval_TextChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(110, 110);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 30);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(215, 110);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 30);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // saveFileDialogLog
            // 
            this.saveFileDialogLog.DefaultExt = ".csv";
            this.saveFileDialogLog.Filter = "Comma separated values|*.csv";
            this.saveFileDialogLog.Title = "Select File to log Data to";
            // 
            // Logging
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 155);
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.textBoxFileName);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.checkBoxLoggingOn);
            this.Controls.Add(this.labelInterval);
            this.Controls.Add(this.textBoxInterval);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "Logging";
            this.Text = "File Logging";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
