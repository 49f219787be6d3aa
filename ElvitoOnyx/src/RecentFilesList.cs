using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Elvito.Jade;

namespace Elvito.Onyx {
	/// <summary>
	/// A most-recently-used file list shown in a menu, newest first. With
	/// AutoLoadSaveApplicationSettings it is read from
	/// &lt;ApplicationData&gt;/&lt;ProductFolder&gt;/&lt;SaveFileName&gt; when the attached form
	/// loads and written there when it has closed.
	/// </summary>
	public class RecentFilesList : Component, IEnumerable<string> {
		public delegate void OpenRecentFileEventHandler(object sender, RecentFilesListOpenRecentFileEventArgs e);

		private List<string> items = new List<string>();
		private Form memberAttachedForm;
		private ToolStripMenuItem memberToolStripMenuItem;
		private int memberCapacity = 10;
		private bool memberShowFullPath, memberAutoHandleInvalidItems;

		public RecentFilesList(IContainer container) {
			container.Add(this);
		}

		/// <summary>
		/// Raised when an entry of the menu is clicked.
		/// </summary>
		public event OpenRecentFileEventHandler OpenRecentFile;

		public Form AttachedForm {
			get { return memberAttachedForm; }
			set {
				if (memberAttachedForm != null) {
					memberAttachedForm.Load -= new EventHandler(AttachedForm_Load);
					memberAttachedForm.FormClosed -= new FormClosedEventHandler(AttachedForm_FormClosed);
				}
				memberAttachedForm = value;
				if (value != null) {
					value.Load += new EventHandler(AttachedForm_Load);
					value.FormClosed += new FormClosedEventHandler(AttachedForm_FormClosed);
				}
			}
		}

		public bool AutoLoadSaveApplicationSettings { get; set; }
		public string ProductFolder { get; set; }
		public string SaveFileName { get; set; }

		/// <summary>
		/// The menu item whose drop-down lists the files.
		/// </summary>
		public ToolStripMenuItem ToolStripMenuItem {
			get { return memberToolStripMenuItem; }
			set { memberToolStripMenuItem = value; RefreshMenu(); }
		}

		/// <summary>
		/// The most entries kept.
		/// </summary>
		public int Capacity {
			get { return memberCapacity; }
			set { memberCapacity = value; RefreshMenu(); }
		}

		/// <summary>
		/// The menu shows full paths instead of file names.
		/// </summary>
		public bool ShowFullPath {
			get { return memberShowFullPath; }
			set { memberShowFullPath = value; RefreshMenu(); }
		}

		/// <summary>
		/// Entries whose file no longer exists are dropped.
		/// </summary>
		public bool AutoHandleInvalidItems {
			get { return memberAutoHandleInvalidItems; }
			set { memberAutoHandleInvalidItems = value; RefreshMenu(); }
		}

		/// <summary>
		/// Puts the path at the top of the list, moving it there when it is already listed.
		/// </summary>
		public void AddRecentItem(string path) {
			items.Remove(path);
			items.Insert(0, path);
			RefreshMenu();
		}

		public void ClearAll() {
			items.Clear();
			RefreshMenu();
		}

		public IEnumerator<string> GetEnumerator() {
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		private void RefreshMenu() {
			if (memberAutoHandleInvalidItems)
				items.RemoveAll(path => !File.Exists(path));
			if (items.Count > memberCapacity)
				items.RemoveRange(memberCapacity, items.Count - memberCapacity);
			if (memberToolStripMenuItem == null)
				return;
			memberToolStripMenuItem.DropDownItems.Clear();
			foreach (string path in items) {
				ToolStripMenuItem item = new ToolStripMenuItem(memberShowFullPath ? path : Path.GetFileName(path));
				item.Tag = path;
				item.Click += new EventHandler(item_Click);
				memberToolStripMenuItem.DropDownItems.Add(item);
			}
			memberToolStripMenuItem.Enabled = items.Count > 0;
		}

		private void item_Click(object sender, EventArgs e) {
			if (OpenRecentFile != null)
				OpenRecentFile(this, new RecentFilesListOpenRecentFileEventArgs((string)((ToolStripItem)sender).Tag));
		}

		private void AttachedForm_Load(object sender, EventArgs e) {
			if (!AutoLoadSaveApplicationSettings)
				return;
			List<string> loaded = Serialize.DeserializeFromXmlFile<List<string>>(Paths.EnsureAppDataPath(ProductFolder, SaveFileName));
			if (loaded != null)
				items = loaded;
			RefreshMenu();
		}

		private void AttachedForm_FormClosed(object sender, FormClosedEventArgs e) {
			if (AutoLoadSaveApplicationSettings)
				Serialize.SerializeToXmlFile(Paths.EnsureAppDataPath(ProductFolder, SaveFileName), items);
		}
	}

	/// <summary>
	/// The recent file that was picked.
	/// </summary>
	public class RecentFilesListOpenRecentFileEventArgs : EventArgs {
		public RecentFilesListOpenRecentFileEventArgs(string recentFilePath) {
			RecentFilePath = recentFilePath;
		}

		public string RecentFilePath { get; private set; }
	}
}
