namespace PixelArtWhiteboard
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Elvito.Onyx;
    using Elvito.Plateau;
    using PixelArtWhiteboard.NetworkMessages;

    partial class ChatDockWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private HistoryTextBox chat;
        private Elvito.Onyx.Controls.RichTextLog log;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chat = new HistoryTextBox();
            this.log = new Elvito.Onyx.Controls.RichTextLog();
            this.SuspendLayout();
            // 
            // chat
            // 
            this.chat.Dock = DockStyle.Bottom;
            this.chat.Location = new System.Drawing.Point(0, 210);
            this.chat.Name = "chat";
            this.chat.Size = new System.Drawing.Size(682, 20);
            this.chat.TabIndex = 0;
            this.chat.MessageEntered += chat_MessageEntered;
            // 
            // log
            // 
            this.log.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.None;
            this.log.Dock = DockStyle.Fill;
            this.log.Location = new System.Drawing.Point(0, 0);
            this.log.Name = "log";
            this.log.PixelBorderColor = SystemColors.ControlDark;
            this.log.Size = new System.Drawing.Size(682, 210);
            this.log.TabIndex = 1;
            this.log.Text = "richTextLog1";
            // 
            // ChatDockWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.log);
            this.Controls.Add(this.chat);
            this.Name = "ChatDockWindow";
            this.Size = new System.Drawing.Size(682, 230);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
