using System.Windows.Forms;

namespace WellaTo.Support
{
    partial class FormNotice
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
            this.notice = new System.Windows.Forms.RichTextBox();
            this.doNotDisplay = new System.Windows.Forms.CheckBox();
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
            // notice
            // 
            this.notice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.notice.BackColor = System.Drawing.SystemColors.Window;
            this.notice.Location = new System.Drawing.Point(12, 78);
            this.notice.Name = "notice";
            this.notice.ReadOnly = true;
            this.notice.Size = new System.Drawing.Size(536, 253);
            this.notice.TabIndex = 1;
            this.notice.Text = "";
            // 
            // doNotDisplay
            // 
            this.doNotDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.doNotDisplay.AutoSize = true;
            this.doNotDisplay.Location = new System.Drawing.Point(12, 340);
            this.doNotDisplay.Name = "doNotDisplay";
            this.doNotDisplay.Size = new System.Drawing.Size(241, 17);
            this.doNotDisplay.TabIndex = 2;
            this.doNotDisplay.UseVisualStyleBackColor = true;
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
            // FormNotice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 400);
            this.Controls.Add(this.doNotDisplay);
            this.Controls.Add(this.notice);
            this.Controls.Add(this.header);
            this.Controls.Add(this.footer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNotice";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Notice";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal Elvito.Onyx.Header header;
        private RichTextBox notice;
        internal CheckBox doNotDisplay;
        private Elvito.Onyx.Footer footer;
    }
}
