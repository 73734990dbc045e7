/*
 * Loads the reader's power limits, its current power and the shared settings from
 * ReaderControlUHF's static fields into the form. It needs a connected reader in
 * ReaderControlUHF._Reader, because the constructor queries that reader at once. OK first sends
 * each value to the reader and updates the shared fields, and only then writes configReader.txt.
 * The view button flips the shared _simpleConfig flag and leaves without applying anything, so
 * edits made before switching are lost.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ReaderControlUHF
{
    /// <summary>
    /// Sets the connected reader's RF power, expected tag count and, in the full view, power save
    /// mode, and keeps them in configReader.txt. The menu handler reopens this dialog until
    /// ReaderControlUHF._exitConfig is true; switching the view closes it without that, so it
    /// reopens in the other view.
    /// </summary>
    public class Configuration : System.Windows.Forms.Form
    {
        #region Designer

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelRFPower;
        private System.Windows.Forms.TextBox textBoxRFPower;
        private System.Windows.Forms.Label labelTagCount;
        private System.Windows.Forms.TextBox textBoxTagCount;
        private System.Windows.Forms.CheckBox checkBoxPowerSave;
        private System.Windows.Forms.Button buttonView;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        #endregion

        public Configuration()
        {
            InitializeComponent();

            // Closing the dialog in any other way than by switching the view ends the menu's loop.
            ReaderControlUHF._exitConfig = true;

            // Shows the reader's own limits beside the field, for example "RF Power (5 - 30):" if
            // the reader reports 5 and 30.
            labelRFPower.Text = "RF Power (" + ReaderControlUHF._Reader.GetMinRFPower() + " - " + ReaderControlUHF._Reader.GetMaxRFPower() + "):";
            // Calling RFPower with no argument reads the reader's present power. Format "d" writes
            // it as a plain integer.
            textBoxRFPower.Text = ReaderControlUHF._Reader.RFPower().ToString("d");
            textBoxTagCount.Text = ReaderControlUHF._Expected_TagCount.ToString("d");
            checkBoxPowerSave.Checked = ReaderControlUHF._SPM;
            // In the simple view the box is hidden but still holds _SPM, so OK sends the unchanged
            // power save setting back to the reader.
            checkBoxPowerSave.Visible = !ReaderControlUHF._simpleConfig;
            buttonView.Text = ReaderControlUHF._simpleConfig ? "Full View" : "Simple View";
        }

        private void textBoxNumber_TextChanged(object sender, EventArgs e)
        {
            // Only whole numbers are taken; the character just typed is removed otherwise.
            TextBox box = (TextBox)sender;
            // Both number boxes share this handler. Setting Text raises TextChanged again, so
            // characters are removed one at a time until the rest parses. Pasting "5x7" becomes
            // "5x" and then "5". A lone "-" or a number too big for int is also cut back.
            if (box.Text.Length > 0 && !int.TryParse(box.Text, out int number))
            {
                box.Text = box.Text.Substring(0, box.Text.Length - 1);
            }
        }

        private void buttonView_Click(object sender, EventArgs e)
        {
            // The view flag is stored in the shared field at once, but it reaches configReader.txt
            // only when OK is later pressed in the reopened dialog.
            ReaderControlUHF._simpleConfig = !ReaderControlUHF._simpleConfig;
            // This undoes the true set by the constructor, so the caller opens the dialog again in
            // the other view.
            ReaderControlUHF._exitConfig = false;
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The reader keeps the power within its limits and hands back what it set.
                ReaderControlUHF._RF_Power = ReaderControlUHF._Reader.RFPower(int.Parse(textBoxRFPower.Text));
                // An empty box makes int.Parse throw, and the catch below keeps the dialog open.
                // The steps run in order, so the power set just above stays applied when a later
                // step fails, and the file is not written.
                ReaderControlUHF._Reader.SetExpectedTagCount(int.Parse(textBoxTagCount.Text));
                ReaderControlUHF._Expected_TagCount = int.Parse(textBoxTagCount.Text);
                // The RF field is switched off when power save is checked and on when it is not.
                ReaderControlUHF._Reader.RFFieldEnabled(!checkBoxPowerSave.Checked);
                ReaderControlUHF._SPM = checkBoxPowerSave.Checked;
            }
            catch (Exception ex)
            {
                // The inner exception's message is appended when there is one, so a failure
                // reported by the reader library shows its cause.
                MessageBox.Show("Reader could not be configured: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : ""));
                return;
            }

            // The four-line layout the main window reads at start.
            StreamWriter sw = new StreamWriter("configReader.txt");
            // The line order is power save, RF power, expected tag count, view flag. The bools are
            // written as "True" or "False".
            sw.WriteLine(ReaderControlUHF._SPM.ToString());
            sw.WriteLine(ReaderControlUHF._RF_Power.ToString("d"));
            sw.WriteLine(ReaderControlUHF._Expected_TagCount.ToString("d"));
            sw.WriteLine(ReaderControlUHF._simpleConfig.ToString());
            sw.Close();
            // _exitConfig is still true here, so the dialog is not reopened.
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Neither the reader, the shared fields nor the file change on Cancel.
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
            this.labelRFPower = new System.Windows.Forms.Label();
            this.textBoxRFPower = new System.Windows.Forms.TextBox();
            this.labelTagCount = new System.Windows.Forms.Label();
            this.textBoxTagCount = new System.Windows.Forms.TextBox();
            this.checkBoxPowerSave = new System.Windows.Forms.CheckBox();
            this.buttonView = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelRFPower
            // 
            this.labelRFPower.AutoSize = true;
            this.labelRFPower.Location = new System.Drawing.Point(12, 15);
            this.labelRFPower.Name = "labelRFPower";
            this.labelRFPower.Text = "RF Power:";
            // 
            // textBoxRFPower
            // 
            this.textBoxRFPower.Location = new System.Drawing.Point(170, 12);
            this.textBoxRFPower.Name = "textBoxRFPower";
            this.textBoxRFPower.Size = new System.Drawing.Size(60, 20);
            this.textBoxRFPower.TabIndex = 0;
            this.textBoxRFPower.TextChanged += new System.EventHandler(this.textBoxNumber_TextChanged);
            // 
            // labelTagCount
            // 
            this.labelTagCount.AutoSize = true;
            this.labelTagCount.Location = new System.Drawing.Point(12, 45);
            this.labelTagCount.Name = "labelTagCount";
            this.labelTagCount.Text = "Expected Tag Count:";
            // 
            // textBoxTagCount
            // 
            this.textBoxTagCount.Location = new System.Drawing.Point(170, 42);
            this.textBoxTagCount.Name = "textBoxTagCount";
            this.textBoxTagCount.Size = new System.Drawing.Size(60, 20);
            this.textBoxTagCount.TabIndex = 1;
            this.textBoxTagCount.TextChanged += new System.EventHandler(this.textBoxNumber_TextChanged);
            // 
            // checkBoxPowerSave
            // 
            this.checkBoxPowerSave.AutoSize = true;
            this.checkBoxPowerSave.Location = new System.Drawing.Point(15, 75);
            this.checkBoxPowerSave.Name = "checkBoxPowerSave";
            this.checkBoxPowerSave.TabIndex = 2;
            this.checkBoxPowerSave.Text = "Power Save Mode";
            this.checkBoxPowerSave.UseVisualStyleBackColor = true;
            // 
            // buttonView
            // 
            this.buttonView.Location = new System.Drawing.Point(12, 110);
            this.buttonView.Name = "buttonView";
            this.buttonView.Size = new System.Drawing.Size(90, 30);
            this.buttonView.TabIndex = 3;
            this.buttonView.UseVisualStyleBackColor = true;
            this.buttonView.Click += new System.EventHandler(this.buttonView_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(112, 110);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 30);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(212, 110);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 30);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(315, 155);
            this.Controls.Add(this.labelRFPower);
            this.Controls.Add(this.textBoxRFPower);
            this.Controls.Add(this.labelTagCount);
            this.Controls.Add(this.textBoxTagCount);
            this.Controls.Add(this.checkBoxPowerSave);
            this.Controls.Add(this.buttonView);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "Configuration";
            this.Text = "Configure Hardware";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
