namespace ReaderControlUHF
{
    partial class WRForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxReadMemoryType = new System.Windows.Forms.ComboBox();
            this.lb_Read_Success = new System.Windows.Forms.Label();
            this.NumberBlocks = new System.Windows.Forms.MaskedTextBox();
            this.Startblock = new System.Windows.Forms.MaskedTextBox();
            this.HexCB = new System.Windows.Forms.CheckBox();
            this.textBoxDataRead = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ReadData = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBox_HexWrite = new System.Windows.Forms.CheckBox();
            this.comboBoxWriteMemoryType = new System.Windows.Forms.ComboBox();
            this.SuccessWrite = new System.Windows.Forms.Label();
            this.WriteButton = new System.Windows.Forms.Button();
            this.WriteStartBlock = new System.Windows.Forms.MaskedTextBox();
            this.textBox_WriteData = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labelLockSuccess = new System.Windows.Forms.Label();
            this.LockButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.TagID = new System.Windows.Forms.Label();
            this.Antenna = new System.Windows.Forms.Label();
            this.TagType = new System.Windows.Forms.Label();
            this.bt_Close = new System.Windows.Forms.Button();
            this.comboBoxBlockToLock = new System.Windows.Forms.ComboBox();
            this.comboBoxLockMode = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxReadMemoryType);
            this.groupBox1.Controls.Add(this.lb_Read_Success);
            this.groupBox1.Controls.Add(this.NumberBlocks);
            this.groupBox1.Controls.Add(this.Startblock);
            this.groupBox1.Controls.Add(this.HexCB);
            this.groupBox1.Controls.Add(this.textBoxDataRead);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.ReadData);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 43);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(492, 176);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Read Tag Data";
            // 
            // comboBoxReadMemoryType
            // 
            this.comboBoxReadMemoryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReadMemoryType.FormattingEnabled = true;
            this.comboBoxReadMemoryType.Location = new System.Drawing.Point(25, 26);
            this.comboBoxReadMemoryType.Name = "comboBoxReadMemoryType";
            this.comboBoxReadMemoryType.Size = new System.Drawing.Size(168, 21);
            this.comboBoxReadMemoryType.TabIndex = 9;
            this.comboBoxReadMemoryType.SelectedIndexChanged += new System.EventHandler(this.comboBoxReadMemoryType_SelectedIndexChanged);
            // 
            // lb_Read_Success
            // 
            this.lb_Read_Success.Location = new System.Drawing.Point(366, 124);
            this.lb_Read_Success.Name = "lb_Read_Success";
            this.lb_Read_Success.Size = new System.Drawing.Size(122, 30);
            this.lb_Read_Success.TabIndex = 8;
            this.lb_Read_Success.Text = "Success";
            this.lb_Read_Success.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // NumberBlocks
            // 
            this.NumberBlocks.Location = new System.Drawing.Point(25, 134);
            this.NumberBlocks.Mask = "000";
            this.NumberBlocks.Name = "NumberBlocks";
            this.NumberBlocks.PromptChar = ' ';
            this.NumberBlocks.Size = new System.Drawing.Size(47, 20);
            this.NumberBlocks.TabIndex = 7;
            this.NumberBlocks.Text = "1";
            this.NumberBlocks.TextChanged += new System.EventHandler(this.NumberBlocks_TextChanged);
            // 
            // Startblock
            // 
            this.Startblock.Location = new System.Drawing.Point(25, 87);
            this.Startblock.Mask = "000";
            this.Startblock.Name = "Startblock";
            this.Startblock.PromptChar = ' ';
            this.Startblock.Size = new System.Drawing.Size(49, 20);
            this.Startblock.TabIndex = 6;
            this.Startblock.Text = "0";
            this.Startblock.TextChanged += new System.EventHandler(this.Startblock_TextChanged);
            // 
            // HexCB
            // 
            this.HexCB.AutoSize = true;
            this.HexCB.Checked = true;
            this.HexCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.HexCB.Location = new System.Drawing.Point(352, 28);
            this.HexCB.Name = "HexCB";
            this.HexCB.Size = new System.Drawing.Size(88, 17);
            this.HexCB.TabIndex = 5;
            this.HexCB.Text = "Hex Notation";
            this.HexCB.UseVisualStyleBackColor = true;
            this.HexCB.CheckedChanged += new System.EventHandler(this.HexCB_CheckedChanged);
            // 
            // textBoxDataRead
            // 
            this.textBoxDataRead.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.textBoxDataRead.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDataRead.Location = new System.Drawing.Point(212, 51);
            this.textBoxDataRead.Multiline = true;
            this.textBoxDataRead.Name = "textBoxDataRead";
            this.textBoxDataRead.ReadOnly = true;
            this.textBoxDataRead.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxDataRead.Size = new System.Drawing.Size(228, 69);
            this.textBoxDataRead.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(209, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Data Read:";
            // 
            // ReadData
            // 
            this.ReadData.Location = new System.Drawing.Point(212, 126);
            this.ReadData.Name = "ReadData";
            this.ReadData.Size = new System.Drawing.Size(148, 27);
            this.ReadData.TabIndex = 2;
            this.ReadData.Text = "Read Tag Data";
            this.ReadData.UseVisualStyleBackColor = true;
            this.ReadData.Click += new System.EventHandler(this.ReadData_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(22, 118);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(135, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Number of Blocks to Read:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 67);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "First Block to Read:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBox_HexWrite);
            this.groupBox2.Controls.Add(this.comboBoxWriteMemoryType);
            this.groupBox2.Controls.Add(this.SuccessWrite);
            this.groupBox2.Controls.Add(this.WriteButton);
            this.groupBox2.Controls.Add(this.WriteStartBlock);
            this.groupBox2.Controls.Add(this.textBox_WriteData);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(12, 225);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(491, 172);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Write Tag Data";
            // 
            // checkBox_HexWrite
            // 
            this.checkBox_HexWrite.AutoSize = true;
            this.checkBox_HexWrite.Checked = true;
            this.checkBox_HexWrite.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_HexWrite.Location = new System.Drawing.Point(183, 101);
            this.checkBox_HexWrite.Name = "checkBox_HexWrite";
            this.checkBox_HexWrite.Size = new System.Drawing.Size(88, 17);
            this.checkBox_HexWrite.TabIndex = 10;
            this.checkBox_HexWrite.Text = "Hex Notation";
            this.checkBox_HexWrite.UseVisualStyleBackColor = true;
            this.checkBox_HexWrite.CheckedChanged += new System.EventHandler(this.checkBox_HexWrite_CheckedChanged);
            // 
            // comboBoxWriteMemoryType
            // 
            this.comboBoxWriteMemoryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWriteMemoryType.FormattingEnabled = true;
            this.comboBoxWriteMemoryType.Location = new System.Drawing.Point(25, 22);
            this.comboBoxWriteMemoryType.Name = "comboBoxWriteMemoryType";
            this.comboBoxWriteMemoryType.Size = new System.Drawing.Size(114, 21);
            this.comboBoxWriteMemoryType.TabIndex = 13;
            this.comboBoxWriteMemoryType.SelectedIndexChanged += new System.EventHandler(this.comboBoxWriteMemoryType_SelectedIndexChanged);
            // 
            // SuccessWrite
            // 
            this.SuccessWrite.Location = new System.Drawing.Point(289, 67);
            this.SuccessWrite.Name = "SuccessWrite";
            this.SuccessWrite.Size = new System.Drawing.Size(122, 30);
            this.SuccessWrite.TabIndex = 12;
            this.SuccessWrite.Text = "Success";
            this.SuccessWrite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WriteButton
            // 
            this.WriteButton.Location = new System.Drawing.Point(292, 22);
            this.WriteButton.Name = "WriteButton";
            this.WriteButton.Size = new System.Drawing.Size(148, 24);
            this.WriteButton.TabIndex = 11;
            this.WriteButton.Text = "Write Data to Tag";
            this.WriteButton.UseVisualStyleBackColor = true;
            this.WriteButton.Click += new System.EventHandler(this.WriteButton_Click);
            // 
            // WriteStartBlock
            // 
            this.WriteStartBlock.Location = new System.Drawing.Point(25, 73);
            this.WriteStartBlock.Mask = "000";
            this.WriteStartBlock.Name = "WriteStartBlock";
            this.WriteStartBlock.PromptChar = ' ';
            this.WriteStartBlock.Size = new System.Drawing.Size(49, 20);
            this.WriteStartBlock.TabIndex = 8;
            this.WriteStartBlock.Text = "0";
            this.WriteStartBlock.TextChanged += new System.EventHandler(this.WriteStartBlock_TextChanged);
            // 
            // textBox_WriteData
            // 
            this.textBox_WriteData.Location = new System.Drawing.Point(25, 128);
            this.textBox_WriteData.Name = "textBox_WriteData";
            this.textBox_WriteData.Size = new System.Drawing.Size(246, 20);
            this.textBox_WriteData.TabIndex = 10;
            this.textBox_WriteData.TextChanged += new System.EventHandler(this.WriteData_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(22, 105);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Data to Write:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 51);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(99, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "First Block to Write:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboBoxLockMode);
            this.groupBox3.Controls.Add(this.comboBoxBlockToLock);
            this.groupBox3.Controls.Add(this.labelLockSuccess);
            this.groupBox3.Controls.Add(this.LockButton);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Location = new System.Drawing.Point(12, 403);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(492, 141);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Lock Tag Block";
            // 
            // labelLockSuccess
            // 
            this.labelLockSuccess.Location = new System.Drawing.Point(397, 33);
            this.labelLockSuccess.Name = "labelLockSuccess";
            this.labelLockSuccess.Size = new System.Drawing.Size(79, 30);
            this.labelLockSuccess.TabIndex = 13;
            this.labelLockSuccess.Text = "Success";
            this.labelLockSuccess.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelLockSuccess.Click += new System.EventHandler(this.labelLockSuccess_Click);
            // 
            // LockButton
            // 
            this.LockButton.Location = new System.Drawing.Point(231, 37);
            this.LockButton.Name = "LockButton";
            this.LockButton.Size = new System.Drawing.Size(148, 22);
            this.LockButton.TabIndex = 2;
            this.LockButton.Text = "Set Block Lock Mode";
            this.LockButton.UseVisualStyleBackColor = true;
            this.LockButton.Click += new System.EventHandler(this.LockButton_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(22, 74);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(111, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Memory bank is to be:";
            // 
            // TagID
            // 
            this.TagID.AutoSize = true;
            this.TagID.Location = new System.Drawing.Point(24, 14);
            this.TagID.Name = "TagID";
            this.TagID.Size = new System.Drawing.Size(46, 13);
            this.TagID.TabIndex = 3;
            this.TagID.Text = "Tag ID: ";
            // 
            // Antenna
            // 
            this.Antenna.AutoSize = true;
            this.Antenna.Location = new System.Drawing.Point(178, 14);
            this.Antenna.Name = "Antenna";
            this.Antenna.Size = new System.Drawing.Size(53, 13);
            this.Antenna.TabIndex = 4;
            this.Antenna.Text = "Antenna: ";
            // 
            // TagType
            // 
            this.TagType.AutoSize = true;
            this.TagType.Location = new System.Drawing.Point(265, 14);
            this.TagType.Name = "TagType";
            this.TagType.Size = new System.Drawing.Size(34, 13);
            this.TagType.TabIndex = 5;
            this.TagType.Text = "EPC: ";
            // 
            // bt_Close
            // 
            this.bt_Close.Location = new System.Drawing.Point(409, 566);
            this.bt_Close.Margin = new System.Windows.Forms.Padding(2);
            this.bt_Close.Name = "bt_Close";
            this.bt_Close.Size = new System.Drawing.Size(95, 37);
            this.bt_Close.TabIndex = 6;
            this.bt_Close.Text = "Close";
            this.bt_Close.UseVisualStyleBackColor = true;
            this.bt_Close.Click += new System.EventHandler(this.bt_Close_Click);
            // 
            // comboBoxBlockToLock
            // 
            this.comboBoxBlockToLock.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBlockToLock.FormattingEnabled = true;
            this.comboBoxBlockToLock.Location = new System.Drawing.Point(25, 37);
            this.comboBoxBlockToLock.Name = "comboBoxBlockToLock";
            this.comboBoxBlockToLock.Size = new System.Drawing.Size(187, 21);
            this.comboBoxBlockToLock.TabIndex = 14;
            this.comboBoxBlockToLock.SelectedIndexChanged += new System.EventHandler(this.comboBoxBlockToLock_SelectedIndexChanged);
            // 
            // comboBoxLockMode
            // 
            this.comboBoxLockMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLockMode.FormattingEnabled = true;
            this.comboBoxLockMode.Location = new System.Drawing.Point(25, 92);
            this.comboBoxLockMode.Name = "comboBoxLockMode";
            this.comboBoxLockMode.Size = new System.Drawing.Size(461, 21);
            this.comboBoxLockMode.TabIndex = 15;
            // 
            // WRForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 614);
            this.Controls.Add(this.bt_Close);
            this.Controls.Add(this.TagType);
            this.Controls.Add(this.Antenna);
            this.Controls.Add(this.TagID);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "WRForm";
            this.Text = "Write/Read Tag Data";
            this.Load += new System.EventHandler(this.WRForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WRForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button ReadData;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MaskedTextBox NumberBlocks;
        private System.Windows.Forms.MaskedTextBox Startblock;
        private System.Windows.Forms.CheckBox HexCB;
        private System.Windows.Forms.TextBox textBoxDataRead;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label SuccessWrite;
        private System.Windows.Forms.Button WriteButton;
        private System.Windows.Forms.MaskedTextBox WriteStartBlock;
        private System.Windows.Forms.TextBox textBox_WriteData;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button LockButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelLockSuccess;
        private System.Windows.Forms.Label TagID;
        private System.Windows.Forms.Label Antenna;
        private System.Windows.Forms.Label TagType;
        private System.Windows.Forms.Button bt_Close;
        private System.Windows.Forms.Label lb_Read_Success;
        private System.Windows.Forms.ComboBox comboBoxReadMemoryType;
        private System.Windows.Forms.ComboBox comboBoxWriteMemoryType;
        private System.Windows.Forms.CheckBox checkBox_HexWrite;
        private System.Windows.Forms.ComboBox comboBoxLockMode;
        private System.Windows.Forms.ComboBox comboBoxBlockToLock;
    }
}
