using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Elvito.Jade;
using TD.SandDock;

namespace Elvito.Plateau
{
	/// <summary>
	/// The tabbed documents of the main form: each DocumentControl sits in its own tab.
	/// </summary>
	public sealed class Documents
	{
		private List<TabbedDocument> memberTabs = new List<TabbedDocument>();

		/// <summary>
		/// Raised when another tab becomes the active one, with a null document when the last tab
		/// has closed.
		/// </summary>
		public event EventHandler<SelectedDocumentChangedEventArgs> SelectedDocumentChanged;

		internal Documents(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
			this.FileTypes = new List<FileType>();
			configuration.Window.MainForm.sandDockManager.ActiveTabbedDocumentChanged += sandDockManager_ActiveTabbedDocumentChanged;
		}

		public PlateauConfiguration Configuration { get; private set; }

		/// <summary>
		/// The file types that Open File offers and opens.
		/// </summary>
		public List<FileType> FileTypes { get; private set; }

		/// <summary>
		/// The document of the active tab, or null when no tab is open.
		/// </summary>
		public DocumentControl ActiveDocument
		{
			get
			{
				DockControl tab = this.Configuration.SandDockManager.ActiveTabbedDocument;
				return tab == null ? null : tab.Controls[0] as DocumentControl;
			}
		}

		/// <summary>
		/// The documents of the open tabs; a tab being closed is no longer among them.
		/// </summary>
		public List<DocumentControl> GetAllDocumentControls()
		{
			List<DocumentControl> result = new List<DocumentControl>();
			foreach (TabbedDocument tab in this.memberTabs)
			{
				if (tab.Parent != null)
				{
					result.Add((DocumentControl)tab.Controls[0]);
				}
			}
			return result;
		}

		/// <summary>
		/// Creates a document of that type in a new tab. When open is false the tab stays closed
		/// until the document's Open is called.
		/// </summary>
		public DocumentControl AddStaticDocument(Type documentControlType, Guid identifier, string title, bool useImageForTab, Image image, bool open)
		{
			DocumentControl control = (DocumentControl)Activator.CreateInstance(documentControlType);
			this.AddTab(control, identifier, title, useImageForTab ? image : null, open);
			return control;
		}

		public void AddBrowser(string url, bool open)
		{
			this.AddBrowser(url, false, open, Guid.NewGuid(), url, null);
		}

		/// <summary>
		/// Shows the page in a browser tab; without a browser engine the page opens in the system's
		/// browser instead.
		/// </summary>
		public void AddBrowser(string url, bool useImageForTab, bool open, Guid identifier, string title, Image tabImage)
		{
			if (!HasBrowserEngine())
			{
				Miscellaneous.GotoWebsite(url);
				return;
			}
			BrowserDocumentControl control = new BrowserDocumentControl();
			this.AddTab(control, identifier, title, useImageForTab ? tabImage : null, open);
			control.LoadDocument(url);
		}

		/// <summary>
		/// Mono's WebBrowser runs on its null engine, which shows nothing, when no browser engine
		/// is installed.
		/// </summary>
		private static bool HasBrowserEngine()
		{
			try
			{
				using (WebBrowser browser = new WebBrowser())
				{
					FieldInfo host = typeof(WebBrowserBase).GetField("webHost", BindingFlags.Instance | BindingFlags.NonPublic);
					return host == null || !host.GetValue(browser).GetType().FullName.StartsWith("Mono.NullBrowser.");
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void CloseAllBrowsers()
		{
			foreach (DocumentControl control in this.GetAllDocumentControls())
			{
				if (control is BrowserDocumentControl)
				{
					control.Close();
				}
			}
		}

		/// <summary>
		/// Asks for a file of one of the registered file types and opens it.
		/// </summary>
		public void Load()
		{
			if (!this.Configuration.AllowFileHandling)
			{
				return;
			}
			List<string> filters = new List<string>();
			foreach (FileType type in this.FileTypes)
			{
				List<string> patterns = new List<string>();
				foreach (string extension in type.Extensions)
				{
					patterns.Add("*." + extension.TrimStart('.'));
				}
				filters.Add(string.Format("{0} ({1})|{1}", type.FilterTypeName, string.Join(";", patterns.ToArray())));
			}
			using (OpenFileDialog dialog = new OpenFileDialog { Filter = string.Join("|", filters.ToArray()) })
			{
				if (dialog.ShowDialog(this.Configuration.Window.MainForm) == DialogResult.OK)
				{
					this.Load(dialog.FileName);
				}
			}
		}

		/// <summary>
		/// Opens the file in a new tab with the document type registered for its extension, and
		/// adds it to the recent files.
		/// </summary>
		public void Load(string path)
		{
			if (!this.Configuration.AllowFileHandling)
			{
				return;
			}
			string extension = Path.GetExtension(path).TrimStart('.');
			FileType type = this.FileTypes.Find(delegate(FileType each)
			{
				return each.Extensions.Exists(delegate(string e) { return string.Equals(e.TrimStart('.'), extension, StringComparison.OrdinalIgnoreCase); });
			});
			if (type == null)
			{
				return;
			}
			DocumentControl control = (DocumentControl)Activator.CreateInstance(type.DocumentControlType);
			control.Configuration = this.Configuration;
			if (!control.LoadDocument(path))
			{
				control.Dispose();
				return;
			}
			this.AddTab(control, Guid.NewGuid(), Path.GetFileName(path), type.UseImage16ForTab ? type.Image16 : null, true);
			if (this.Configuration.RecentFiles.Allowed)
			{
				this.Configuration.RecentFiles.Add(path);
			}
		}

		/// <summary>
		/// The control is put into its tab before it loads, so it hears the tab's Closing and
		/// Closed.
		/// </summary>
		private void AddTab(DocumentControl control, Guid identifier, string title, Image image, bool open)
		{
			control.Configuration = this.Configuration;
			control.Title = title;
			TabbedDocument tab = new TabbedDocument(this.Configuration.SandDockManager, control, title)
			{
				Guid = identifier,
				TabImage = image
			};
			this.memberTabs.Add(tab);
			tab.Disposed += delegate { this.memberTabs.Remove(tab); };
			if (open)
			{
				tab.Open();
			}
		}

		private void sandDockManager_ActiveTabbedDocumentChanged(object sender, EventArgs e)
		{
			if (this.SelectedDocumentChanged != null)
			{
				this.SelectedDocumentChanged(this, new SelectedDocumentChangedEventArgs(this.ActiveDocument));
			}
		}
	}
}
