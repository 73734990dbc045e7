/*
 * Shows a fixed-size dialog with the application's product name and version, read when the dialog
 * is built. OK closes it, and it is also the accept button, so Enter closes it too.
 */
using System;
using System.Windows.Forms;

namespace ReaderControlUHF
{
    /// <summary>
    /// Names the program and its version.
    /// </summary>
    public class AboutBox : System.Windows.Forms.Form
    {
        #region Designer

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Button buttonOK;

        #endregion

        public AboutBox()
        {
            InitializeComponent();
            // The label text can only be set after InitializeComponent has created the label. The
            // newline puts the version on a second line.
            labelProduct.Text = Application.ProductName + "\nVersion " + Application.ProductVersion;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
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
            this.labelProduct = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProduct
            // 
            this.labelProduct.Location = new System.Drawing.Point(12, 12);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new System.Drawing.Size(260, 50);
            this.labelProduct.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(97, 70);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 30);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // AboutBox
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 112);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelProduct);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AboutBox";
            this.Text = "About ReaderControlUHF";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
