using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Elvito.Jade;
using Elvito.Onyx;
using GameDirectory;
using WellaTo.Support;
using Xunit;

namespace PixelArtWhiteboard.Tests
{
	public class WellaToTests
	{
		const string Friendly = "PixelArt Whiteboard";
		const string Begin = "----------------------[ Begin PixelArt Whiteboard KeyFile ]---------------------\r\n";
		const string End = "-----------------------[ End PixelArt Whiteboard KeyFile ]----------------------";

		public WellaToTests()
		{
			WellaToApplication.ApplicationFriendlyName = Friendly;
			WellaToApplication.ApplicationProductName = "PixelArtWhiteboard";
			WellaToApplication.SiteUpdateIdentifier = "PixelArtWhiteboard";
		}

		// Starts the directory stand-in on a free loopback port and points both addresses at it.
		static GameDirectoryServer StandIn(string version)
		{
			int port = HubFixture.FreePort();
			GameDirectoryServer server = new GameDirectoryServer(port, version);
			server.Start();
			WellaToApplication.ServerBrowserAddress = "http://127.0.0.1:" + port + "/";
			WellaToApplication.UpdateCheckAddress = WellaToApplication.ServerBrowserAddress + "FileServe/GetLatestVersion/";
			return server;
		}

		// Runs show (which opens a modal window) while a timer hands the newest open form to act until
		// act returns true, then closes that form. Past 20 seconds it closes every form left open.
		static void WhileShown(Action show, Func<Form, bool> act)
		{
			DateTime deadline = DateTime.Now.AddSeconds(20);
			bool done = false;
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					Form form = Application.OpenForms.Cast<Form>().LastOrDefault();
					if (form == null) return;
					if (DateTime.Now > deadline) form.Close();
					else if (!done && act(form))
					{
						done = true;
						form.Close();
					}
				};
				timer.Start();
				show();
			}
		}

		// Opens the server browser as the program does, waits until the list has left the busy
		// state, keeps its rows and picks the first one when pick is set.
		// Posts to the thread that made its control, as the program's UI thread context does.
		class ThisThreadContext : SynchronizationContext
		{
			readonly Control control;
			public ThisThreadContext(Control control) { this.control = control; }
			public override void Post(SendOrPostCallback d, object state) { control.BeginInvoke(d, state); }
		}

		static ServerItem Browse(List<string> rows, bool pick)
		{
			// Mono's WindowsFormsSynchronizationContext posts to the first thread that made a control,
			// which need not be this test's thread; the replies must come back to this one.
			SynchronizationContext context = SynchronizationContext.Current;
			WindowsFormsSynchronizationContext.AutoInstall = false;
			using (Control control = new Control())
			{
				control.CreateControl();
				SynchronizationContext.SetSynchronizationContext(new ThisThreadContext(control));
				try
				{
					return BrowseOnce(rows, pick);
				}
				finally
				{
					SynchronizationContext.SetSynchronizationContext(context);
					WindowsFormsSynchronizationContext.AutoInstall = true;
				}
			}
		}

		static ServerItem BrowseOnce(List<string> rows, bool pick)
		{
			ServerItem chosen = null;
			WhileShown(() => chosen = WellaToApplication.ShowServerBrowser("1", new[] { "Creative" }, ClientType.Clients), form =>
			{
				ListViewEx list = form.Controls.OfType<ListViewEx>().SingleOrDefault();
				if (list == null || list.Items.Count == 0) return false;
				rows.AddRange(list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
				if (pick)
				{
					list.Items[0].Selected = true;
					form.Controls.OfType<Footer>().Single().OKButton.PerformClick();
				}
				return true;
			});
			return chosen;
		}

		static string Listed()
		{
			using (WebClient client = new WebClient())
			{
				return client.UploadString(WellaToApplication.ServerBrowserAddress + "ServerBrowser/List", "protocolVersion=1&appName=PixelArtWhiteboard");
			}
		}

		// Opens the server browser on a directory that answers every request with reply and picks
		// the first row; returns the server picked as name:port, else the rows.
		static string BrowseReplying(string reply)
		{
			int port = HubFixture.FreePort();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			WellaToApplication.ServerBrowserAddress = "http://127.0.0.1:" + port + "/";
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = listener.GetContext();
						byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reply);
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
						context.Response.Close();
					}
				}
				catch (Exception)
				{
				}
			}) { IsBackground = true }.Start();
			try
			{
				List<string> rows = new List<string>();
				ServerItem chosen = Browse(rows, true);
				return chosen != null ? chosen.Name + ":" + chosen.Port : string.Join("\n", rows);
			}
			finally
			{
				listener.Stop();
			}
		}

		static void WaitFor(Func<bool> condition)
		{
			DateTime deadline = DateTime.Now.AddSeconds(20);
			while (!condition() && DateTime.Now < deadline)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		[Fact]
		public void PublishedServerIsListedPickedAndRemoved()
		{
			GameDirectoryServer directory = StandIn("1.0.0.0");
			try
			{
				using (ServerBrowserService publisher = new ServerBrowserService("1"))
				{
					publisher.BeginPublishing("Test Server", 25551, "Creative", true, 2, 16);
					WaitFor(() => Listed().Contains("Test Server"));

					List<string> rows = new List<string>();
					ServerItem chosen = Browse(rows, true);
					Assert.Equal(new[] { "Test Server|Creative|2 / 16|Locked" }, rows);
					Assert.Equal("Test Server", chosen.Name);
					Assert.Equal("127.0.0.1", chosen.IpAddress);
					Assert.Equal(25551, chosen.Port);

					publisher.EndPublishing();
					WaitFor(() => !Listed().Contains("Test Server"));
					rows.Clear();
					Assert.Null(Browse(rows, false));
					Assert.Equal(new[] { "No servers available." }, rows);
				}
			}
			finally
			{
				directory.Stop();
			}
		}

		[Fact]
		public void UnreachableDirectoryShowsTheErrorRowAndPublishingStaysQuiet()
		{
			WellaToApplication.ServerBrowserAddress = "http://127.0.0.1:" + HubFixture.FreePort() + "/";
			List<string> rows = new List<string>();
			using (ServerBrowserService publisher = new ServerBrowserService("1"))
			{
				publisher.BeginPublishing("Test Server", 25551, "Creative", false, 0, 16);
				publisher.EndPublishing();
				// A message box from publishing would be the newest form here and leave no rows.
				Assert.Null(Browse(rows, false));
			}
			Assert.Equal(new[] { "An error has occurred, please try again later." }, rows);
		}

		[Fact]
		public void ServerOnAHighPortIsPickedAndAnUnreadableListShowsTheErrorRow()
		{
			string high = "{\"Clients\":1,\"Id\":7,\"IpAddress\":\"127.0.0.1\",\"Locked\":false,\"MaxClients\":8,\"Mode\":\"Creative\",\"Name\":\"High\",\"Port\":40000}";
			Assert.Equal("High:40000", BrowseReplying("{\"ErrorCode\":0,\"Message\":null,\"Success\":true,\"Servers\":[" + high + "]}"));
			Assert.Equal("An error has occurred, please try again later.", BrowseReplying("null"));
			Assert.Equal("An error has occurred, please try again later.", BrowseReplying("<html>Not Found</html>"));
		}

		[Fact]
		public void NoticeShowsUntilDoNotDisplayIsTicked()
		{
			string app = "WellaToTests-" + Guid.NewGuid().ToString("N");
			string flag = Path.Combine(Paths.EnsureAppDataPath(app), "Notice.bool");
			Action show = () => WellaToApplication.ShowNoticeDialog("Welcome", "Notice Title", "Read this.", typeof(WellaToApplication).Assembly, "Missing.rtf", app);
			List<string> seen = new List<string>();
			try
			{
				WhileShown(show, form => { seen.Add(form.Text + "|" + form.Controls.OfType<Header>().Single().Title); return true; });
				Assert.Equal("0", File.ReadAllText(flag));
				WhileShown(show, form =>
				{
					seen.Add(form.Controls.OfType<CheckBox>().Single().Text);
					form.Controls.OfType<CheckBox>().Single().Checked = true;
					form.Controls.OfType<Footer>().Single().OKButton.PerformClick();
					return true;
				});
				Assert.Equal("1", File.ReadAllText(flag));
				WhileShown(show, form => { seen.Add("shown again"); return true; });
				Assert.Equal(new[] { "Welcome|Notice Title", "Do not display this notice again at startup" }, seen);
			}
			finally
			{
				Paths.DeleteDirectory(Path.GetDirectoryName(flag));
			}
		}

		[Fact]
		public void LicenceKeysNotSignedByTheShippedKeyAreRefused()
		{
			string shipped = typeof(WellaToApplication).Assembly.GetEmbeddedDocumentString("WellaTo.Support.PublicKey.xml");
			Assert.Contains("<Modulus>", shipped);
			Assert.DoesNotContain("<D>", shipped);

			Assert.Null(WellaToApplication.LoadLicenceFileFromString("not a key at all"));
			Assert.Null(WellaToApplication.LoadLicenceFileFromString(Begin + "@@ not base64 @@\r\n" + End));
			using (RSA other = RSA.Create())
			{
				string key = new LicenceFile { ApplicationName = Friendly, FullName = "Someone" }.GenerateKey(other.ToXmlString(true));
				// Well formed: the key that signed it accepts it, the shipped key does not.
				Assert.Equal("Someone", LicenceFile.LoadKey(other.ToXmlString(false), key).FullName);
				Assert.Null(WellaToApplication.LoadLicenceFileFromString(key));
			}
		}

		// Runs the update check against a stand-in that answers version; returns the caption of the
		// message box it shows.
		static string UpdateCheckCaption(string version)
		{
			GameDirectoryServer directory = StandIn(version);
			string caption = null;
			try
			{
				using (Form owner = new Form())
				{
					// MessageBoxes hands a box from the check's thread to the first open form.
					owner.Show();
					WhileShown(() =>
					{
						WellaToApplication.CheckForUpdates();
						WaitFor(() => caption != null);
					}, form =>
					{
						if (form == owner) return false;
						caption = form.Text;
						return true;
					});
				}
			}
			finally
			{
				directory.Stop();
			}
			return caption;
		}

		[Fact]
		public void UpdateCheckReportsNewerAndEqualVersions()
		{
			// The test host has no entry assembly, so the check reads ProductVersion from the
			// assembly that calls it, WellaTo.Support.
			Version current = new Version(typeof(WellaToApplication).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion);
			Assert.Equal("New Version Available!", UpdateCheckCaption(new Version(current.Major + 1, 0, 0, 0).ToString()));
			Assert.Equal("No Update Available", UpdateCheckCaption(current.ToString()));
		}
	}
}
