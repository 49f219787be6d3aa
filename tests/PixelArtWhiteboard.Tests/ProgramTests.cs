using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Elvito.Plateau;
using PixelArtWhiteboard;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace PixelArtWhiteboard.Tests
{
	/// <summary>
	/// Starts the program once, through Hub.Launch on its own UI thread, with its settings in a
	/// folder of its own; the notice is switched off through its own "do not show again" file.
	/// </summary>
	public class HubFixture
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "paw-" + Guid.NewGuid().ToString("N"));
		public Form MainForm;
		public Thread Thread;

		public HubFixture()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
			Directory.CreateDirectory(Path.Combine(Folder, "PixelArtWhiteboard"));
			File.WriteAllText(Path.Combine(Folder, "PixelArtWhiteboard", "Notice.bool"), "1");
			Thread = new Thread(() => Hub.Launch(new string[0]));
			Thread.SetApartmentState(ApartmentState.STA);
			Thread.IsBackground = true;
			Thread.Start();
			// Mono marshals calls to the window's thread only once the window has loaded.
			Wait(() => Hub.Game != null && Hub.Configuration.Window.MainForm.InvokeRequired, 30);
			MainForm = Hub.Configuration.Window.MainForm;

			// The program's own server on a free port (its setting is a short), and its client
			// logged in to it as an account that may edit and administer art.
			Port = FreePort();
			Run(() =>
			{
				Hub.Settings.ListenWindow.Port = (short)Port;
				Hub.Settings.ListenWindow.Publish = false;
				Hub.Settings.ListenWindow.AllowGuests = true;
				Hub.Settings.ListenWindow.GuestsCanEdit = true;
				Hub.Settings.Accounts.Add(new Account { Username = "Host", Password = "hostpass", CanEdit = true, CanAdministerArt = true });
				Hub.Settings.LoginWindow.ServerPort = (short)Port;
				Hub.Settings.LoginWindow.Username = "Host";
				Hub.Settings.LoginWindow.Password = "hostpass";
			});
			ListenAndConnect();
		}

		public int Port;

		public static int FreePort()
		{
			for (int port = new Random().Next(20000, 30000); ; port++)
			{
				try
				{
					TcpListener probe = new TcpListener(IPAddress.Any, port);
					probe.Start();
					probe.Stop();
					return port;
				}
				catch (SocketException)
				{
				}
			}
		}

		public void ListenAndConnect()
		{
			Run(() =>
			{
				Hub.Listen();
				Hub.Connect();
			});
			WaitFor(() => Hub.Client.LoggedIn);
		}

		public static void Wait(Func<bool> done, int seconds = 10)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Runs the action on the program's UI thread.
		/// </summary>
		public void Run(Action action)
		{
			MainForm.Invoke(action);
		}

		public T Get<T>(Func<T> value)
		{
			return (T)MainForm.Invoke(value);
		}

		/// <summary>
		/// Waits, while the program pumps its client and server, until the condition holds on its UI thread.
		/// </summary>
		public void WaitFor(Func<bool> done)
		{
			Wait(() => Get(done));
		}
	}

	/// <summary>
	/// Runs the test that closes the program last.
	/// </summary>
	public class CloseLastOrderer : ITestCaseOrderer
	{
		public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
		{
			return testCases.OrderBy(test => test.TestMethod.Method.Name == "ClosingTheWindowSavesTheSettings");
		}
	}

	[TestCaseOrderer("PixelArtWhiteboard.Tests.CloseLastOrderer", "PixelArtWhiteboard.Tests")]
	public partial class ProgramTests : IClassFixture<HubFixture>
	{
		readonly HubFixture hub;

		public ProgramTests(HubFixture hub)
		{
			this.hub = hub;
		}

		static string[] Shown(ToolStripMenuItem root)
		{
			return root.DropDownItems.Cast<ToolStripItem>().Where(item => item.Available && !(item is ToolStripSeparator))
				.Select(item => item.Text.Replace("&", "") + (item is ToolStripMenuItem && ((ToolStripMenuItem)item).ShortcutKeys != Keys.None ? " " + ((ToolStripMenuItem)item).ShortcutKeys : "")).ToArray();
		}

		static IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
		}

		[Fact]
		public void StartingOpensTheMainWindowWithItsMenusToolbarsAndDocks()
		{
			hub.Run(() =>
			{
				Form form = hub.MainForm;
				Assert.Equal("PixelArt Whiteboard", form.Text);
				Assert.True(form.Visible);

				Menus menus = Hub.Configuration.Menus;
				Assert.Equal(new[] { "Connect", "Listen", "Quit" }, Shown(menus.GetRootMenuItem(InternalRootMenu.File)).Select(text => text.Split(' ')[0]).ToArray());
				Assert.Equal(new[] { "Pencil Tool F1", "Line Tool F2", "Rectangle tool F3", "Filled Rectangle Tool F4", "Oval tool F5", "Filled Oval Tool F6", "Flood Fill Tool F7", "Select Tool F8", "Stamp Tool F9" },
					Shown(menus.GetRootMenuItem(InternalRootMenu.Edit)));
				Assert.Equal(new[] { "File", "Edit", "View", "Animation", "Help" },
					form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().Where(item => item.Available).Select(item => item.Text.Replace("&", "")).ToArray());

				// One button of each toolbar: Connection, Administration, Tools and Community.
				string[] buttons = All(form).OfType<ToolStrip>().Where(strip => !(strip is MenuStrip) && strip.Visible)
					.SelectMany(strip => strip.Items.Cast<ToolStripItem>()).SelectMany(item => new[] { item.Text, item.ToolTipText }).ToArray();
				Assert.Subset(new HashSet<string>(buttons), new HashSet<string> { "Connect to Server", "Edit Accounts", "Pencil Tool", "Discussion Forums" });
				foreach (Control dock in new Control[] { Hub.ChatDock, Hub.LogDock, Hub.ArtDock, Hub.UsersDock, Hub.SwatchDock, Hub.FramesDock, Hub.PreviewDock })
					Assert.Same(form, dock.FindForm());
			});
			hub.WaitFor(() => All(Hub.LogDock).OfType<RichTextBox>().Single().Text.Contains("Welcome to PixelArt Whiteboard v"));
		}

		[Fact]
		public void ClosingTheWindowSavesTheSettings()
		{
			string settings = Path.Combine(hub.Folder, "PixelArtWhiteboard", "ServerSettings.xml");
			hub.Run(() =>
			{
				File.Delete(settings);
				Hub.Settings.ListenWindow.ServerName = "Saved At Close";
				hub.MainForm.Close();
			});
			Assert.True(hub.Thread.Join(TimeSpan.FromSeconds(20)));
			Assert.Contains("Saved At Close", File.ReadAllText(settings));
		}
	}
}
