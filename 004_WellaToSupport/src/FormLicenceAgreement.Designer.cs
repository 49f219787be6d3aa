using System.Windows.Forms;

namespace WellaTo.Support
{
    partial class FormLicenceAgreement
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
            this.header = new Elvito.Onyx.Header();
            this.licence = new System.Windows.Forms.RichTextBox();
            this.accept = new System.Windows.Forms.CheckBox();
            this.footer = new Elvito.Onyx.Footer();
            this.SuspendLayout();
            // 
            // header
            // 
            this.header.Dock = System.Windows.Forms.DockStyle.Top;
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(560, 66);
            this.header.TabIndex = 0;
            // 
            // licence
            // 
            this.licence.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licence.BackColor = System.Drawing.SystemColors.Window;
            this.licence.Location = new System.Drawing.Point(12, 78);
            this.licence.Name = "licence";
            this.licence.ReadOnly = true;
            this.licence.Size = new System.Drawing.Size(536, 253);
            this.licence.TabIndex = 1;
            this.licence.Text = "";
            // 
            // accept
            // 
            this.accept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.accept.AutoSize = true;
            this.accept.Location = new System.Drawing.Point(12, 340);
            this.accept.Name = "accept";
            this.accept.Size = new System.Drawing.Size(400, 17);
            this.accept.TabIndex = 2;
            this.accept.UseVisualStyleBackColor = true;
            // 
            // footer
            // 
            this.footer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footer.Location = new System.Drawing.Point(0, 366);
            this.footer.Name = "footer";
            this.footer.ShowCancelButton = false;
            this.footer.Size = new System.Drawing.Size(560, 34);
            this.footer.TabIndex = 3;
            this.footer.OkClicked += new System.EventHandler(this.footer_OkClicked);
            // 
            // FormLicenceAgreement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 400);
            this.Controls.Add(this.accept);
            this.Controls.Add(this.licence);
            this.Controls.Add(this.header);
            this.Controls.Add(this.footer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicenceAgreement";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Licence Agreement";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal Elvito.Onyx.Header header;
        private RichTextBox licence;
        internal CheckBox accept;
        private Elvito.Onyx.Footer footer;
    }
}
