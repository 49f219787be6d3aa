/*
 * Lets the user view and edit menu keyboard shortcuts in a two-column list. Reset fills the list
 * from the configuration's flat menu items, keeping each MenuItem in its row's Tag and its
 * shortcut as text in the second column. Edits only change that text and set Modified. Apply later
 * parses every row back into MenuItem.Shortcut and saves the shortcuts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Jade;
using Elvito.Onyx;

namespace Elvito.Plateau
{
	public class OptionsKeyboard : OptionsPageControl
	{
		private IContainer components;
		
		#region Controls
		
		private ShortcutBox enterShortcut;
		private Label shortcutsLabel;
		private Elvito.Onyx.ListViewEx shortcuts;
		private ColumnHeader actionHeader;
		private ColumnHeader shortcutHeader;
		private ImageList shortcutIcons;
		private PictureBox listIcon;
		private Label shortcutItem;
		private Button clear;
		private Button resetButton;
		private LinkLabel resetAll;
		private ToolTip toolTip;
		
		#endregion
		
		#region Selection
		
		/// <summary>
		/// Set while a selection change copies the row into enterShortcut, so
		/// enterShortcut_ShortcutChanged does not treat that copy as a user edit.
		/// </summary>
		private bool selecting;
		
		#endregion
		
		#region Exit Code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsKeyboard));
			this.shortcutIcons = new System.Windows.Forms.ImageList(this.components);
			this.clear = new System.Windows.Forms.Button();
			this.listIcon = new System.Windows.Forms.PictureBox();
			this.shortcutItem = new System.Windows.Forms.Label();
			this.shortcutsLabel = new System.Windows.Forms.Label();
			this.enterShortcut = new Elvito.Onyx.ShortcutBox();
			this.shortcuts = new Elvito.Onyx.ListViewEx();
			this.actionHeader = new System.Windows.Forms.ColumnHeader();
			this.shortcutHeader = new System.Windows.Forms.ColumnHeader();
			this.resetButton = new System.Windows.Forms.Button();
			this.resetAll = new System.Windows.Forms.LinkLabel();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.listIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// shortcutIcons
			// 
			this.shortcutIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.shortcutIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.shortcutIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// clear
			// 
			this.clear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.clear.Enabled = false;
			this.clear.Location = new System.Drawing.Point(473, 348);
			this.clear.Name = "clear";
			this.clear.Size = new System.Drawing.Size(49, 23);
			this.clear.TabIndex = 6;
			this.clear.Text = "Clear";
			this.toolTip.SetToolTip(this.clear, "Click here to turn off keyboard shortcuts for the selected action.");
			this.clear.UseVisualStyleBackColor = true;
			this.clear.Click += new System.EventHandler(this.clear_Click);
			// 
			// listIcon
			// 
			this.listIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.listIcon.BackColor = System.Drawing.Color.Transparent;
			this.listIcon.Location = new System.Drawing.Point(8, 351);
			this.listIcon.Name = "listIcon";
			this.listIcon.Size = new System.Drawing.Size(16, 16);
			this.listIcon.TabIndex = 5;
			this.listIcon.TabStop = false;
			// 
			// shortcutItem
			// 
			this.shortcutItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.shortcutItem.BackColor = System.Drawing.Color.Transparent;
			this.shortcutItem.Location = new System.Drawing.Point(28, 352);
			this.shortcutItem.Name = "shortcutItem";
			this.shortcutItem.Size = new System.Drawing.Size(196, 13);
			this.shortcutItem.TabIndex = 3;
			this.shortcutItem.Text = "Not Selected";
			this.toolTip.SetToolTip(this.shortcutItem, "This is the selected item from the list above.");
			// 
			// shortcutsLabel
			// 
			this.shortcutsLabel.AutoSize = true;
			this.shortcutsLabel.BackColor = System.Drawing.Color.Transparent;
			this.shortcutsLabel.Location = new System.Drawing.Point(5, 5);
			this.shortcutsLabel.Name = "shortcutsLabel";
			this.shortcutsLabel.Size = new System.Drawing.Size(103, 13);
			this.shortcutsLabel.TabIndex = 0;
			this.shortcutsLabel.Text = "Keyboard Shortcuts:";
			// 
			// enterShortcut
			// 
			this.enterShortcut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.enterShortcut.BackColor = System.Drawing.SystemColors.Control;
			this.enterShortcut.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.Pixel;
			this.enterShortcut.Enabled = false;
			this.enterShortcut.Location = new System.Drawing.Point(230, 348);
			this.enterShortcut.Name = "enterShortcut";
			this.enterShortcut.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
			this.enterShortcut.Size = new System.Drawing.Size(182, 22);
			this.enterShortcut.TabIndex = 4;
			this.toolTip.SetToolTip(this.enterShortcut, resources.GetString("enterShortcut.ToolTip"));
			this.enterShortcut.ShortcutChanged += new System.EventHandler(this.enterShortcut_ShortcutChanged);
			// 
			// shortcuts
			// 
			this.shortcuts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.shortcuts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.actionHeader,
            this.shortcutHeader});
			this.shortcuts.Cursor = System.Windows.Forms.Cursors.Default;
			this.shortcuts.FullRowSelect = true;
			this.shortcuts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.shortcuts.HideSelection = false;
			this.shortcuts.Location = new System.Drawing.Point(6, 23);
			this.shortcuts.MultiSelect = false;
			this.shortcuts.Name = "shortcuts";
			this.shortcuts.Size = new System.Drawing.Size(516, 319);
			this.shortcuts.SmallImageList = this.shortcutIcons;
			this.shortcuts.TabIndex = 2;
			this.shortcuts.UseCompatibleStateImageBehavior = false;
			this.shortcuts.View = System.Windows.Forms.View.Details;
			this.shortcuts.SelectedIndexChanged += new System.EventHandler(this.shortcuts_SelectedIndexChanged);
			// 
			// actionHeader
			// 
			this.actionHeader.Text = "Action";
			this.actionHeader.Width = 271;
			// 
			// shortcutHeader
			// 
			this.shortcutHeader.Text = "Shortcut";
			this.shortcutHeader.Width = 206;
			// 
			// resetButton
			// 
			this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.resetButton.Enabled = false;
			this.resetButton.Location = new System.Drawing.Point(418, 348);
			this.resetButton.Name = "resetButton";
			this.resetButton.Size = new System.Drawing.Size(49, 23);
			this.resetButton.TabIndex = 5;
			this.resetButton.Text = "Reset";
			this.toolTip.SetToolTip(this.resetButton, "Click here to reset the selected option to the value it had when the options firs" +
			"t loaded.");
			this.resetButton.UseVisualStyleBackColor = true;
			this.resetButton.Click += new System.EventHandler(this.reset_Click);
			// 
			// resetAll
			// 
			this.resetAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.resetAll.AutoSize = true;
			this.resetAll.BackColor = System.Drawing.Color.Transparent;
			this.resetAll.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))); 
			this.resetAll.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.resetAll.LinkColor = System.Drawing.Color.Brown;
			this.resetAll.Location = new System.Drawing.Point(370, 5);
			this.resetAll.Name = "resetAll";
			this.resetAll.Size = new System.Drawing.Size(152, 17);
			this.resetAll.TabIndex = 1;
			this.resetAll.TabStop = true;
			this.resetAll.Text = "Reset All Shortcuts to Default";
			this.toolTip.SetToolTip(this.resetAll, "If you click this button you can fully reset every keyboard shortcut to the value\r\n" +
			"it had when the application was first launched.\r\n" +
			"You must select OK after clicking this link to save the changes.");
			this.resetAll.UseCompatibleTextRendering = true;
			this.resetAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.resetAll_LinkClicked);
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 20000;
			this.toolTip.InitialDelay = 1000;
			this.toolTip.IsBalloon = true;
			this.toolTip.ReshowDelay = 100;
			this.toolTip.StripAmpersands = true;
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = "Help";
			// 
			// OptionsKeyboard
			// 
			this.Controls.Add(this.resetAll);
			this.Controls.Add(this.resetButton);
			this.Controls.Add(this.clear);
			this.Controls.Add(this.listIcon);
			this.Controls.Add(this.enterShortcut);
			this.Controls.Add(this.shortcutItem);
			this.Controls.Add(this.shortcutsLabel);
			this.Controls.Add(this.shortcuts);
			this.Name = "OptionsKeyboard";
			this.Size = new System.Drawing.Size(526, 376);
			((System.ComponentModel.ISupportInitialize)(this.listIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		#endregion

		#region Methods
		
		public override void Reset(PlateauConfiguration configuration)
		{
			ShortcutsToList(configuration);
		}
		
		public override void Apply(PlateauConfiguration configuration)
		{
			foreach(ListViewItem item in shortcuts.Items)
			{
				MenuItem menu = (MenuItem)item.Tag;
				// Row text must round-trip through KeysToHumanString and HumanStringToKeys, or the
				// saved shortcut differs from what the list showed.
				menu.Shortcut = ShortcutBox.HumanStringToKeys(item.SubItems[1].Text);
			}
			
			configuration.Menus.SaveShortcuts(configuration.GetPath(ApplicationLocations.Shortcuts));
		}
		
		#endregion
		
		#region Methods: Private
		
		/// <summary>
		/// Icons are cleared with the rows so each index returned by Images.Add matches the new
		/// rows; Fuchsia pixels are drawn transparent.
		/// </summary>
		private void ShortcutsToList(PlateauConfiguration configuration)
		{
			shortcuts.Items.Clear();
			shortcutIcons.Images.Clear();

			List<MenuItem> items = configuration.Menus.GetFlatMenuItems();
			
			foreach(MenuItem menu in items)
			{
				if (!menu.AllowUserShortcutModification)
					continue;
				
				// Original versions of Plateau incorrectly used Ctrl+Z and Ctrl+Y as menu shortcuts. Now that Ctrl+Z
				// and Ctrl+Y are used in text boxes, we reset them for those people. Additionally, we have to do this
				// before we retrieve their shortcut so that the listbox contains the proper text.
				if (menu.Shortcut == (Keys.Y | Keys.Control) || menu.Shortcut == (Keys.Z | Keys.Control))
					menu.Shortcut = Keys.None;
				
				int imageIndex = -1;
				
				if (menu.Image != null)
					imageIndex = shortcutIcons.Images.Add(menu.Image, Color.Fuchsia);
					
				// Ampersand mnemonic markers are stripped from the Action column text.
				ListViewItem item = new ListViewItem(menu.Text.Replace("&", ""));
				item.Tag = menu;
				item.SubItems.Add(ShortcutBox.KeysToHumanString(menu.Shortcut));
				
				if (imageIndex > -1)
					item.ImageIndex = imageIndex;

				shortcuts.Items.Add(item);
			}
		}
		
		#endregion
		
		#region Methods: Protected
		
		public OptionsKeyboard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		#endregion
		
		#region Event Handlers
		
		private void shortcuts_SelectedIndexChanged(object sender, EventArgs e)
		{
			selecting = true;

			clear.Enabled = 
				resetButton.Enabled = 
				enterShortcut.Enabled = 
					shortcuts.HasSelection;
			
			// The image list hands out a new copy on every read, so the one shown before is released.
			if (listIcon.Image != null)
				listIcon.Image.Dispose();

			if (shortcuts.HasSelection)
			{
				// Reads the row text, not the MenuItem, so the box shows any edit not yet applied.
				Keys key = ShortcutBox.HumanStringToKeys(shortcuts.FirstSelectedItem.SubItems[1].Text);

				enterShortcut.Shortcut = key;
				
				shortcutItem.Text = shortcuts.FirstSelectedItem.Text;
				
				int index = shortcuts.FirstSelectedItem.ImageIndex;
				
				if (index >= 0)
					listIcon.Image = shortcutIcons.Images[index];
				else
					listIcon.Image = null;
			}
			else
			{
				enterShortcut.Shortcut = Keys.None;
				shortcutItem.Text = "Not Selected";
				listIcon.Image = null;
			}

			selecting = false;
		}
		
		private void enterShortcut_ShortcutChanged(object sender, EventArgs e)
		{
			// Original versions of Plateau incorrectly used Ctrl+Z and Ctrl+Y as menu shortcuts. Now that Ctrl+Z
			// and Ctrl+Y are used in text boxes, we reset them for those people.
			if (enterShortcut.Shortcut == (Keys.Y | Keys.Control) || enterShortcut.Shortcut == (Keys.Z | Keys.Control))
			{
				enterShortcut.Shortcut = Keys.None;
				return;
			}
			
			// Update the shortcut
			if (!selecting && shortcuts.HasSelection)
			{
				// The row text is the pending value that Apply commits.
				shortcuts.FirstSelectedItem.SubItems[1].Text = ShortcutBox.KeysToHumanString(enterShortcut.Shortcut);
				
				Modified = true;
			}
		}
		
		/// <summary>
		/// Restores the MenuItem's current Shortcut, which changes only in Apply, so this undoes
		/// edits made since loading or the last Apply.
		/// </summary>
		private void reset_Click(object sender, EventArgs e)
		{
			if (shortcuts.HasSelection)
			{
				MenuItem menu = shortcuts.SelectedTag<MenuItem>();
				
				shortcuts.FirstSelectedItem.SubItems[1].Text = ShortcutBox.KeysToHumanString(menu.Shortcut);
				
				enterShortcut.Shortcut = menu.Shortcut;
			}
		}
		
		private void clear_Click(object sender, EventArgs e)
		{
			if (shortcuts.HasSelection)
			{
				// The row is blanked through enterShortcut_ShortcutChanged when the box raises
				// ShortcutChanged.
				enterShortcut.Shortcut = Keys.None;
			}
		}
		
		private void resetAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (MessageBoxes.AskYesNoQuestion("Reset All", "Are you sure you want to reset all menu shortcuts to their defaults?"))
			{
				foreach(ListViewItem item in shortcuts.Items)
				{
					MenuItem menu = (MenuItem)item.Tag;
					
					// Uses OriginalShortcut, unlike the single-row Reset, which uses Shortcut.
					item.SubItems[1].Text = ShortcutBox.KeysToHumanString(menu.OriginalShortcut);
				}
				
				Modified = true;

				shortcuts.SelectedItems.Clear();
			}
		}
		
		#endregion
	}
}
