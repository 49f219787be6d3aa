namespace PixelArtWhiteboard {
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    
    
    public partial class FormEditAccounts : global::System.Windows.Forms.Form {
        
        private global::System.ComponentModel.IContainer components;


        
        private global::Elvito.Diamond.ObjectCollectionEditorControl editor;

        /// <summary>
        /// Keeps this window's position and size between sessions in the file set below.
        /// </summary>
        private global::Elvito.Onyx.FormPersist formPersist;

        private global::Elvito.Onyx.Header header;

        private global::Elvito.Onyx.Footer footer;

        #region Windows Form Designer generated code
        /// <summary>
        /// components owns formPersist; child controls are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(FormEditAccounts));
            this.editor = new global::Elvito.Diamond.ObjectCollectionEditorControl();
            this.formPersist = new global::Elvito.Onyx.FormPersist(this.components);
            this.footer = new global::Elvito.Onyx.Footer();
            this.header = new global::Elvito.Onyx.Header();
            this.SuspendLayout();
            // 
            // editor
            // 
            this.editor.Anchor = (global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
                        | global::System.Windows.Forms.AnchorStyles.Left) 
                        | global::System.Windows.Forms.AnchorStyles.Right));
            this.editor.ButtonAddImage = ((global::System.Drawing.Image)(resources.GetObject("editor.ButtonAddImage")));
            this.editor.ButtonAddText = "Add Account";
            this.editor.ButtonDeleteImage = ((global::System.Drawing.Image)(resources.GetObject("editor.ButtonDeleteImage")));
            this.editor.ButtonDeleteText = "Delete Account";
            this.editor.ButtonEditText = "Edit Account";
            this.editor.ListItemImage = ((global::System.Drawing.Image)(resources.GetObject("editor.ListItemImage")));
            this.editor.Location = new global::System.Drawing.Point(12, 77);
            this.editor.Name = "editor";
            this.editor.Size = new global::System.Drawing.Size(527, 313);
            this.editor.TabIndex = 1;
            // 
            // formPersist
            // 
            this.formPersist.AttachedForm = this;
            this.formPersist.AutoLoadSaveApplicationSettings = true;
            this.formPersist.ProductFolder = "PixelArtWhiteboard";
            this.formPersist.SaveFileName = "AcountsForm.xml";
            // 
            // footer
            // 
            this.footer.Angle = 0F;
            this.footer.BackgroundImagePadding = new global::System.Drawing.Point(6, 6);
            this.footer.BackgroundImageStyle = global::Elvito.Onyx.GradientPanel.ImageStyle.OnBorderRightBottom;
            this.footer.BorderStyle = global::Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.None;
            this.footer.Dock = global::System.Windows.Forms.DockStyle.Bottom;
            this.footer.EndColor = global::System.Drawing.SystemColors.Control;
            this.footer.Location = new global::System.Drawing.Point(0, 402);
            this.footer.Name = "footer";
            this.footer.PixelBorderColor = global::System.Drawing.SystemColors.Control;
            this.footer.ShowCancelButton = false;
            this.footer.Size = new global::System.Drawing.Size(551, 34);
            this.footer.StartColor = global::System.Drawing.SystemColors.Control;
            this.footer.TabIndex = 2;
            this.footer.Text = "footer1";
            this.footer.OkClicked += new System.EventHandler(this.footer_OkClicked);
            // 
            // header
            // 
            this.header.Description = "Use the controls below to edit accounts on the server. If Guests are disabled th" +
                "en only users with an account will be allowed access to the server.";
            this.header.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.header.Image = ((global::System.Drawing.Image)(resources.GetObject("header.Image")));
            this.header.Location = new global::System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new global::System.Drawing.Size(551, 66);
            this.header.TabIndex = 0;
            this.header.Title = "Edit Accounts";
            // 
            // FormEditAccounts
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(551, 436);
            this.Controls.Add(this.header);
            this.Controls.Add(this.footer);
            this.Controls.Add(this.editor);
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormEditAccounts";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Accounts";
            this.Load += new System.EventHandler(this.FormEditAccounts_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
