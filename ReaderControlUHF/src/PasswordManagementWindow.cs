/*
 * Runs a dialog where the user enters an access password and a kill password, each as eight hex
 * digits, and picks one of eight slots for each. The typed text and the chosen slot index go to
 * the static ReaderControlUHF._Reader through its set, load and save calls. Every button starts
 * disabled. The text-changed and slot-changed handlers turn Set, Load and Save on or off from the
 * current text length and slot selection, so each click handler can rely on those conditions. A
 * failed call is reported in a message box and leaves the form open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace ReaderControlUHF
{
    public class PasswordManagementWindow : System.Windows.Forms.Form
    {
        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The only fields are controls, so the Enabled flags of the Set, Load and Save buttons are
        /// the form's whole validation state.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxAccessPassword;
        private System.Windows.Forms.Label labelAccessPassword;
        private System.Windows.Forms.Button buttonSetAccessPassword;
        private System.Windows.Forms.Button buttonLoadAccessPassword;
        private System.Windows.Forms.Button buttonSaveAccessPassword;
        private System.Windows.Forms.ComboBox comboBoxAccessSlot;
        private System.Windows.Forms.Label labelAccessSlot;
        private System.Windows.Forms.GroupBox groupBoxAccess;
        private System.Windows.Forms.GroupBox groupBoxKill;
        private System.Windows.Forms.Label labelKillSlot;
        private System.Windows.Forms.ComboBox comboBoxKillSlot;
        private System.Windows.Forms.Button buttonSaveKillPassword;
        private System.Windows.Forms.Button buttonLoadKillPassword;
        private System.Windows.Forms.Button buttonSetKillPassword;
        private System.Windows.Forms.Label labelKillPassword;
        private System.Windows.Forms.TextBox textBoxKillPassword;
        private System.Windows.Forms.Button buttonExit;


        #endregion

        public PasswordManagementWindow()
        {
            // This must run first, because the controls are created and their event handlers
            // attached inside InitializeComponent.
            InitializeComponent();

            // Items are added in order "0" to "7", so SelectedIndex equals the slot number shown
            // and is passed to the reader calls unchanged.
            for (int i = 0; i < 8; i++)
            {
                comboBoxAccessSlot.Items.Add(i.ToString());
                comboBoxKillSlot.Items.Add(i.ToString());
            }

            // Set and Save stay off until the text-changed handlers see eight characters. Load
            // stays off until a slot is selected.
            buttonLoadAccessPassword.Enabled = false;
            buttonLoadKillPassword.Enabled = false;
            buttonSaveAccessPassword.Enabled = false;
            buttonSaveKillPassword.Enabled = false;
            buttonSetAccessPassword.Enabled = false;
            buttonSetKillPassword.Enabled = false;
        }

        #region Access Password

        #region Events

        private void buttonSetAccessPassword_Click(object sender, EventArgs e)
        {
            try
            {
                // This button is enabled only after the text reached eight characters that parsed
                // as hex, so the text is passed on as the raw string.
                ReaderControlUHF._Reader.SetAccessPasswordToUse(textBoxAccessPassword.Text); 
            }
            catch (Exception ex)
            {
                // The inner exception's message is appended after a second colon when there is
                // one, for example "Access Password could not be set: A: B".
                MessageBox.Show("Access Password could not be set: "+ex.Message+ (ex.InnerException != null ? ": " + ex.InnerException.Message : ""));
            }
        }

        private void buttonLoadAccessPassword_Click(object sender, EventArgs e)
        {
            try
            {
                // Load is enabled only while SelectedIndex is above -1, so the index here is 0 to
                // 7.
                ReaderControlUHF._Reader.LoadAccessPassword(comboBoxAccessSlot.SelectedIndex);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Access Password could not be loaded: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : ""));
            }
        }

        private void buttonSaveAccessPassword_Click(object sender, EventArgs e)
        {
            try
            {
                ReaderControlUHF._Reader.SaveAccessPasswordOnReader(textBoxAccessPassword.Text, comboBoxAccessSlot.SelectedIndex);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Access Password could not be saved on reader: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : ""));
            }
        }

        private void textBoxAccessPassword_TextChanged(object sender, EventArgs e)
        {
            if (textBoxAccessPassword.Text.Length > 0)
            {
                try
                {
                    // int.Parse with AllowHexSpecifier accepts only hex digits and throws on
                    // anything else, white space too, or when the value exceeds int's range. An
                    // exception thrown here marks the text as invalid.
                    int.Parse(textBoxAccessPassword.Text, NumberStyles.AllowHexSpecifier);
                }
                catch
                {
                    // Only the last character is removed. Assigning Text raises TextChanged again,
                    // so the handler reruns on the shorter text. For example, typing G after
                    // "1234567" throws, the text becomes "1234567", and the rerun disables Set and
                    // Save because the length is 7. A ninth digit, as in "123456789", overflows
                    // int and is trimmed back to eight.
                    textBoxAccessPassword.Text = textBoxAccessPassword.Text.Substring(0, textBoxAccessPassword.Text.Length - 1);
                }

                // Set needs only a full eight-character password. Save also needs a slot, and the
                // slot handler checks the same length test from its side.
                if (textBoxAccessPassword.Text.Length == 8)
                {
                    buttonSetAccessPassword.Enabled = true;

                    if (comboBoxAccessSlot.SelectedIndex > -1)
                    {
                        buttonSaveAccessPassword.Enabled = true;
                    }
                    else
                    {
                        buttonSaveAccessPassword.Enabled = false;
                    }
                }
                else
                {
                    buttonSaveAccessPassword.Enabled = false;
                    buttonSetAccessPassword.Enabled = false;
                }
            }
            else
            {
                buttonSaveAccessPassword.Enabled = false;
                buttonSetAccessPassword.Enabled = false;
            }
        }

        private void comboBoxAccessSlot_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Load depends only on a slot being chosen, never on the text. Without a slot, Load
            // and Save are off.
            if (comboBoxAccessSlot.SelectedIndex > -1)
            {
                if (textBoxAccessPassword.Text.Length == 8)
                {
                    buttonSaveAccessPassword.Enabled = true;
                }
                else
                {
                    buttonSaveAccessPassword.Enabled = false;
                }

                buttonLoadAccessPassword.Enabled = true;
            }
            else
            {
                buttonSaveAccessPassword.Enabled = false;
                buttonLoadAccessPassword.Enabled = false;
            }
        }

        #endregion

        #endregion

        #region Kill Password

        #region Events

        private void buttonSetKillPassword_Click(object sender, EventArgs e)
        {
            try
            {
                ReaderControlUHF._Reader.SetKillPasswordToUse(textBoxKillPassword.Text);
            }
            catch (Exception ex)
            {
                // Same message format as the access password errors, with any inner exception
                // message appended.
                MessageBox.Show("Kill Password could not be set: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : ""));
            }
        }

        private void buttonLoadKillPassword_Click(object sender, EventArgs e)
        {
            try
            {
                // The index is 0 to 7 here, because the slot handler enables Load only when a slot
                // is selected.
                ReaderControlUHF._Reader.LoadKillPassword(comboBoxKillSlot.SelectedIndex);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Kill Password could not be loaded: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : ""));
            }
        }

        private void buttonSaveKillPassword_Click(object sender, EventArgs e)
        {
            try
            {
                ReaderControlUHF._Reader.SaveKillPasswordOnReader(textBoxKillPassword.Text, comboBoxKillSlot.SelectedIndex);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Kill Password could not be saved on reader: " + ex.Message + (ex.InnerException != null ? ": " + ex.InnerException.Message : ""));
            }
        }

        private void textBoxKillPassword_TextChanged(object sender, EventArgs e)
        {
            if (textBoxKillPassword.Text.Length > 0)
            {
                try
                {
                    int.Parse(textBoxKillPassword.Text, NumberStyles.AllowHexSpecifier);
                }
                catch
                {
                    // Trims the last character and reruns this handler through TextChanged,
                    // exactly as for the access password text box.
                    textBoxKillPassword.Text = textBoxKillPassword.Text.Substring(0, textBoxKillPassword.Text.Length - 1);
                }

                // An eight-character kill password enables Set. Save also requires a kill slot to
                // be selected.
                if (textBoxKillPassword.Text.Length == 8)
                {
                    buttonSetKillPassword.Enabled = true;

                    if (comboBoxKillSlot.SelectedIndex > -1)
                    {
                        buttonSaveKillPassword.Enabled = true;
                    }
                    else
                    {
                        buttonSaveKillPassword.Enabled = false;
                    }
                }
                else
                {
                    buttonSaveKillPassword.Enabled = false;
                    buttonSetKillPassword.Enabled = false;
                }
            }
            else
            {
                buttonSaveKillPassword.Enabled = false;
                buttonSetKillPassword.Enabled = false;
            }
        }

        private void comboBoxKillSlot_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Load depends only on the slot. Save still requires an eight-digit password in the
            // text box. Without a slot, both are off.
            if (comboBoxKillSlot.SelectedIndex > -1)
            {
                if (textBoxKillPassword.Text.Length == 8)
                {
                    buttonSaveKillPassword.Enabled = true;
                }
                else
                {
                    buttonSaveKillPassword.Enabled = false;
                }

                buttonLoadKillPassword.Enabled = true;
            }
            else
            {
                buttonSaveKillPassword.Enabled = false;
                buttonLoadKillPassword.Enabled = false;
            }
        }

        #endregion

        #endregion

        #region Winform Generated Code

        private void buttonExit_Click(object sender, EventArgs e)
        {
            // Close ends the dialog. Any password already sent to the reader through Set or Save
            // is not undone.
            this.Close();
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, the call comes from finalization, and managed components
            // are not touched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are built, then resumed with group boxes first
        /// and the form last. Locations inside each group box are relative to that box, which is
        /// why both groups use the same coordinates and TabIndex values.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxAccessPassword = new System.Windows.Forms.TextBox();
            this.labelAccessPassword = new System.Windows.Forms.Label();
            this.buttonSetAccessPassword = new System.Windows.Forms.Button();
            this.buttonLoadAccessPassword = new System.Windows.Forms.Button();
            this.buttonSaveAccessPassword = new System.Windows.Forms.Button();
            this.comboBoxAccessSlot = new System.Windows.Forms.ComboBox();
            this.labelAccessSlot = new System.Windows.Forms.Label();
            this.groupBoxAccess = new System.Windows.Forms.GroupBox();
            this.groupBoxKill = new System.Windows.Forms.GroupBox();
            this.labelKillSlot = new System.Windows.Forms.Label();
            this.comboBoxKillSlot = new System.Windows.Forms.ComboBox();
            this.buttonSaveKillPassword = new System.Windows.Forms.Button();
            this.buttonLoadKillPassword = new System.Windows.Forms.Button();
            this.buttonSetKillPassword = new System.Windows.Forms.Button();
            this.labelKillPassword = new System.Windows.Forms.Label();
            this.textBoxKillPassword = new System.Windows.Forms.TextBox();
            this.buttonExit = new System.Windows.Forms.Button();
            this.groupBoxAccess.SuspendLayout();
            this.groupBoxKill.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxAccessPassword
            // 
            this.textBoxAccessPassword.Location = new System.Drawing.Point(90, 44);
            this.textBoxAccessPassword.Name = "textBoxAccessPassword";
            this.textBoxAccessPassword.Size = new System.Drawing.Size(151, 20);
            this.textBoxAccessPassword.TabIndex = 0;
            this.textBoxAccessPassword.TextChanged += new System.EventHandler(this.textBoxAccessPassword_TextChanged);
            // 
            // labelAccessPassword
            // 
            this.labelAccessPassword.AutoSize = true;
            this.labelAccessPassword.Location = new System.Drawing.Point(6, 22);
            this.labelAccessPassword.Name = "labelAccessPassword";
            this.labelAccessPassword.Size = new System.Drawing.Size(160, 13);
            this.labelAccessPassword.TabIndex = 1;
            this.labelAccessPassword.Text = "Access Password (8 Hex Digits):";
            // 
            // buttonSetAccessPassword
            // 
            this.buttonSetAccessPassword.Location = new System.Drawing.Point(260, 20);
            this.buttonSetAccessPassword.Name = "buttonSetAccessPassword";
            this.buttonSetAccessPassword.Size = new System.Drawing.Size(135, 40);
            this.buttonSetAccessPassword.TabIndex = 2;
            this.buttonSetAccessPassword.Text = "Set Access Password";
            this.buttonSetAccessPassword.UseVisualStyleBackColor = true;
            this.buttonSetAccessPassword.Click += new System.EventHandler(this.buttonSetAccessPassword_Click);
            // 
            // buttonLoadAccessPassword
            // 
            this.buttonLoadAccessPassword.Location = new System.Drawing.Point(260, 70);
            this.buttonLoadAccessPassword.Name = "buttonLoadAccessPassword";
            this.buttonLoadAccessPassword.Size = new System.Drawing.Size(135, 40);
            this.buttonLoadAccessPassword.TabIndex = 3;
            this.buttonLoadAccessPassword.Text = "Load Access Password from Reader";
            this.buttonLoadAccessPassword.UseVisualStyleBackColor = true;
            this.buttonLoadAccessPassword.Click += new System.EventHandler(this.buttonLoadAccessPassword_Click);
            // 
            // buttonSaveAccessPassword
            // 
            this.buttonSaveAccessPassword.Location = new System.Drawing.Point(260, 120);
            this.buttonSaveAccessPassword.Name = "buttonSaveAccessPassword";
            this.buttonSaveAccessPassword.Size = new System.Drawing.Size(135, 40);
            this.buttonSaveAccessPassword.TabIndex = 4;
            this.buttonSaveAccessPassword.Text = "Save Access Password to Reader";
            this.buttonSaveAccessPassword.UseVisualStyleBackColor = true;
            this.buttonSaveAccessPassword.Click += new System.EventHandler(this.buttonSaveAccessPassword_Click);
            // 
            // comboBoxAccessSlot
            // 
            this.comboBoxAccessSlot.FormattingEnabled = true;
            this.comboBoxAccessSlot.Location = new System.Drawing.Point(90, 104);
            this.comboBoxAccessSlot.Name = "comboBoxAccessSlot";
            this.comboBoxAccessSlot.Size = new System.Drawing.Size(71, 21);
            this.comboBoxAccessSlot.TabIndex = 5;
            this.comboBoxAccessSlot.SelectedIndexChanged += new System.EventHandler(this.comboBoxAccessSlot_SelectedIndexChanged);
            // 
            // labelAccessSlot
            // 
            this.labelAccessSlot.AutoSize = true;
            this.labelAccessSlot.Location = new System.Drawing.Point(6, 86);
            this.labelAccessSlot.Name = "labelAccessSlot";
            this.labelAccessSlot.Size = new System.Drawing.Size(147, 13);
            this.labelAccessSlot.TabIndex = 6;
            this.labelAccessSlot.Text = "Access Password Slot to use:";
            // 
            // groupBoxAccess
            // 
            this.groupBoxAccess.Controls.Add(this.labelAccessSlot);
            this.groupBoxAccess.Controls.Add(this.comboBoxAccessSlot);
            this.groupBoxAccess.Controls.Add(this.buttonSaveAccessPassword);
            this.groupBoxAccess.Controls.Add(this.buttonLoadAccessPassword);
            this.groupBoxAccess.Controls.Add(this.buttonSetAccessPassword);
            this.groupBoxAccess.Controls.Add(this.labelAccessPassword);
            this.groupBoxAccess.Controls.Add(this.textBoxAccessPassword);
            this.groupBoxAccess.Location = new System.Drawing.Point(10, 10);
            this.groupBoxAccess.Name = "groupBoxAccess";
            this.groupBoxAccess.Size = new System.Drawing.Size(410, 180);
            this.groupBoxAccess.TabIndex = 7;
            this.groupBoxAccess.TabStop = false;
            this.groupBoxAccess.Text = "Access Password Management";
            // 
            // groupBoxKill
            // 
            this.groupBoxKill.Controls.Add(this.labelKillSlot);
            this.groupBoxKill.Controls.Add(this.comboBoxKillSlot);
            this.groupBoxKill.Controls.Add(this.buttonSaveKillPassword);
            this.groupBoxKill.Controls.Add(this.buttonLoadKillPassword);
            this.groupBoxKill.Controls.Add(this.buttonSetKillPassword);
            this.groupBoxKill.Controls.Add(this.labelKillPassword);
            this.groupBoxKill.Controls.Add(this.textBoxKillPassword);
            this.groupBoxKill.Location = new System.Drawing.Point(10, 200);
            this.groupBoxKill.Name = "groupBoxKill";
            this.groupBoxKill.Size = new System.Drawing.Size(410, 180);
            this.groupBoxKill.TabIndex = 8;
            this.groupBoxKill.TabStop = false;
            this.groupBoxKill.Text = "Kill Password Management";
            // 
            // labelKillSlot
            // 
            this.labelKillSlot.AutoSize = true;
            this.labelKillSlot.Location = new System.Drawing.Point(6, 86);
            this.labelKillSlot.Name = "labelKillSlot";
            this.labelKillSlot.Size = new System.Drawing.Size(125, 13);
            this.labelKillSlot.TabIndex = 6;
            this.labelKillSlot.Text = "Kill Password Slot to use:";
            // 
            // comboBoxKillSlot
            // 
            this.comboBoxKillSlot.FormattingEnabled = true;
            this.comboBoxKillSlot.Location = new System.Drawing.Point(90, 104);
            this.comboBoxKillSlot.Name = "comboBoxKillSlot";
            this.comboBoxKillSlot.Size = new System.Drawing.Size(71, 21);
            this.comboBoxKillSlot.TabIndex = 5;
            this.comboBoxKillSlot.SelectedIndexChanged += new System.EventHandler(this.comboBoxKillSlot_SelectedIndexChanged);
            // 
            // buttonSaveKillPassword
            // 
            this.buttonSaveKillPassword.Location = new System.Drawing.Point(260, 120);
            this.buttonSaveKillPassword.Name = "buttonSaveKillPassword";
            this.buttonSaveKillPassword.Size = new System.Drawing.Size(135, 40);
            this.buttonSaveKillPassword.TabIndex = 4;
            this.buttonSaveKillPassword.Text = "Save Kill Password to Reader";
            this.buttonSaveKillPassword.UseVisualStyleBackColor = true;
            this.buttonSaveKillPassword.Click += new System.EventHandler(this.buttonSaveKillPassword_Click);
            // 
            // buttonLoadKillPassword
            // 
            this.buttonLoadKillPassword.Location = new System.Drawing.Point(260, 70);
            this.buttonLoadKillPassword.Name = "buttonLoadKillPassword";
            this.buttonLoadKillPassword.Size = new System.Drawing.Size(135, 40);
            this.buttonLoadKillPassword.TabIndex = 3;
            this.buttonLoadKillPassword.Text = "Load Kill Password from Reader";
            this.buttonLoadKillPassword.UseVisualStyleBackColor = true;
            this.buttonLoadKillPassword.Click += new System.EventHandler(this.buttonLoadKillPassword_Click);
            // 
            // buttonSetKillPassword
            // 
            this.buttonSetKillPassword.Location = new System.Drawing.Point(260, 20);
            this.buttonSetKillPassword.Name = "buttonSetKillPassword";
            this.buttonSetKillPassword.Size = new System.Drawing.Size(135, 40);
            this.buttonSetKillPassword.TabIndex = 2;
            this.buttonSetKillPassword.Text = "Set Kill Password";
            this.buttonSetKillPassword.UseVisualStyleBackColor = true;
            this.buttonSetKillPassword.Click += new System.EventHandler(this.buttonSetKillPassword_Click);
            // 
            // labelKillPassword
            // 
            this.labelKillPassword.AutoSize = true;
            this.labelKillPassword.Location = new System.Drawing.Point(6, 22);
            this.labelKillPassword.Name = "labelKillPassword";
            this.labelKillPassword.Size = new System.Drawing.Size(138, 13);
            this.labelKillPassword.TabIndex = 1;
            this.labelKillPassword.Text = "Kill Password (8 Hex Digits):";
            // 
            // textBoxKillPassword
            // 
            this.textBoxKillPassword.Location = new System.Drawing.Point(90, 44);
            this.textBoxKillPassword.Name = "textBoxKillPassword";
            this.textBoxKillPassword.Size = new System.Drawing.Size(151, 20);
            this.textBoxKillPassword.TabIndex = 0;
            this.textBoxKillPassword.TextChanged += new System.EventHandler(this.textBoxKillPassword_TextChanged);
            // 
            // buttonExit
            // 
            this.buttonExit.Location = new System.Drawing.Point(145, 390);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(105, 40);
            this.buttonExit.TabIndex = 9;
            this.buttonExit.Text = "Exit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // PasswordManagementWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 446);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.groupBoxKill);
            this.Controls.Add(this.groupBoxAccess);
            this.Name = "PasswordManagementWindow";
            this.Text = "Password Management";
            this.groupBoxAccess.ResumeLayout(false);
            this.groupBoxAccess.PerformLayout();
            this.groupBoxKill.ResumeLayout(false);
            this.groupBoxKill.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
