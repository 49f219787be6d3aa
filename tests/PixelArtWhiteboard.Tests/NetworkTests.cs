/*
 * Drives the whole program end to end. The host runs inside hub, and the tests reach its objects
 * through hub.Run, hub.Get and hub.WaitFor, while Peer plays a second user with a bare client that
 * logs in over loopback. The tests cover login rules, chat relaying, leaving, swatch colours, art
 * creation, requests and byte bundles, publishing to a local server directory, and art kept across
 * a stop and restart. Restart stops the host, runs a step while it is down, then listens and
 * connects again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;
using Xunit;

namespace PixelArtWhiteboard.Tests
{
	/// <summary>
	/// A second user: a bare Lapis client on the program's messages that logs in to the program's
	/// server and keeps what it receives.
	/// </summary>
	public class Peer : IDisposable
	{
		public readonly Client Client = new Client(new SingleThreadedInvoker());
		/// <summary>
		/// Every message is kept, whether it came alone or inside a MultiMessage, and nothing is
		/// ever removed, so Wait finds the same message however often it is asked.
		/// </summary>
		public readonly List<NetworkMessage> Received = new List<NetworkMessage>();

		public Peer(HubFixture hub, string name, string password = null)
		{
			Client.RegisterMessageTypes(typeof(Login).Assembly, "PixelArtWhiteboard.NetworkMessages");
			Client.MessageReceived += (sender, e) => Received.Add(e.Message);
			Client.MultiMessageReceived += (sender, e) => Received.AddRange(e.MultiMessage);
			Client.Connect("127.0.0.1", hub.Port);
			// Login is sent straight after Connect. The guest tests pass no password, while the
			// account test passes one.
			new Login { Name = name, Password = password, ProtocolVersion = 1 }.Send(Client);
		}

		/// <summary>
		/// The first message of the type that matches, once it has arrived.
		/// </summary>
		public T Wait<T>(Func<T, bool> match = null) where T : NetworkMessage
		{
			T found = null;
			// Each round calls Update, because the single-threaded client handles nothing
			// otherwise, and then scans everything received. A null match accepts the first
			// message of type T.
			HubFixture.Wait(() =>
			{
				Client.Update();
				found = Received.OfType<T>().FirstOrDefault(message => match == null || match(message));
				return found != null;
			});
			return found;
		}

		public int Identifier
		{
			// The tests treat the first User message a peer receives as its own.
			get { return Wait<User>().Identifier; }
		}

		public void Dispose()
		{
			Client.Close();
		}
	}

	public partial class ProgramTests
	{
		static string ChatText()
		{
			return All(Hub.ChatDock).OfType<RichTextBox>().Single().Text;
		}

		[Fact]
		public void GuestLoginIsAcceptedOnlyWhenGuestsAreAllowed()
		{
			try
			{
				// The finally restores AllowGuests even if the assertion fails, because other
				// tests log in as guests.
				hub.Run(() => Hub.Settings.ListenWindow.AllowGuests = false);
				using (Peer refused = new Peer(hub, "Visitor"))
					Assert.StartsWith("Guests are not allowed", refused.Wait<Refused>().Message);
			}
			finally
			{
				hub.Run(() => Hub.Settings.ListenWindow.AllowGuests = true);
			}
			using (Peer guest = new Peer(hub, "Visitor"))
			{
				guest.Wait<ConnectComplete>();
				Assert.True(guest.Wait<User>().IsGuest);
			}
		}

		[Fact]
		public void AccountLoginChecksThePassword()
		{
			hub.Run(() => Hub.Settings.Accounts.Add(new Account { Username = "Alice", Password = "secret1", CanEdit = false }));
			// The account is named Alice. The lowercase name still matches it, but a password that
			// differs only in case is refused. The accepted user reports the account's own
			// spelling and its CanEdit of false.
			using (Peer wrong = new Peer(hub, "alice", "Secret1"))
				Assert.Equal("Password is incorrect, please try again.", wrong.Wait<Refused>().Message);
			using (Peer right = new Peer(hub, "alice", "secret1"))
			{
				right.Wait<ConnectComplete>();
				User user = right.Wait<User>();
				Assert.Equal("Alice", user.Username);
				Assert.False(user.IsGuest || user.CanEdit);
			}
		}

		[Fact]
		public void ASecondLoginWithANameInUseIsRefused()
		{
			using (Peer second = new Peer(hub, "HOST"))
				Assert.StartsWith("There is already a player with the name", second.Wait<Refused>().Message);
		}

		[Fact]
		public void ChatReachesTheOtherClientAndAForgedSenderIsDropped()
		{
			using (Peer peer = new Peer(hub, "Chatter"))
			{
				// The first line carries the host's identifier instead of the sender's and is
				// expected to be dropped. The check for it comes only after the later, genuine
				// line has appeared.
				int me = hub.Get(() => Hub.Client.Me.Identifier);
				new Chat { FromIdentifier = me, Text = "forged line" }.Send(peer.Client);
				new Chat { FromIdentifier = peer.Identifier, Text = "hello from the peer" }.Send(peer.Client);
				hub.WaitFor(() => ChatText().Contains("hello from the peer"));
				Assert.DoesNotContain("forged line", hub.Get(ChatText));

				hub.Run(() => new Chat { FromIdentifier = Hub.Client.Me.Identifier, Text = "hello from the host" }.Send(Hub.Client));
				Assert.Equal(me, peer.Wait<Chat>(chat => chat.Text == "hello from the host").FromIdentifier);
			}
		}

		[Fact]
		public void ADisconnectRemovesTheUserFromTheOthersPeers()
		{
			Peer peer = new Peer(hub, "Leaver");
			// The peer is not disposed with using, because SendAndClose ends its connection. The
			// host must first list the id in Peers and then lose it.
			int id = peer.Identifier;
			hub.WaitFor(() => Hub.Client.Peers.ContainsKey(id));
			new Exit { Identifier = id }.SendAndClose(peer.Client, false, 0);
			peer.Client.Update();
			hub.WaitFor(() => !Hub.Client.Peers.ContainsKey(id));
			Assert.Contains("Leaver has left the server.", hub.Get(ChatText));
		}

		[Fact]
		public void ASwatchColourReachesTheOtherClientAndIsKeptInTheSettings()
		{
			Color color = Color.FromArgb(200, 10, 20, 30);
			using (Peer peer = new Peer(hub, "Painter"))
			{
				peer.Wait<ConnectComplete>();
				new SwatchColor { Index = 42, Color = color }.Send(peer.Client);
				// The colour at index 42, with alpha 200, is checked in both the swatch dock and
				// the saved settings.
				hub.WaitFor(() => Hub.SwatchDock.swatch.GetColorAtIndex(42) == color);
				Assert.Equal(color.ToArgb(), hub.Get(() => Hub.Settings.Swatch[42].Color.ToArgb()));
			}
		}

		/// <summary>
		/// Creates art the way the Art dock does and waits until the host's client lists it.
		/// </summary>
		Art CreateArt(string name, int width, int height, byte frames)
		{
			hub.Run(() => new ArtItem { FromIdentifier = Hub.Client.Me.Identifier, Name = name, Width = width, Height = height, FrameCount = frames }.Send(Hub.Client));
			hub.WaitFor(() => Hub.Client.ArtManager.GetArt(name) != null);
			return hub.Get(() => Hub.Client.ArtManager.GetArt(name));
		}

		/// <summary>
		/// Requests and opens the art the way a double click in the Art dock does.
		/// </summary>
		void OpenArt(Art art)
		{
			hub.Run(() => new RequestArt { Name = art.Name }.Send(Hub.Client));
			hub.WaitFor(() => art.Document != null && art.Document.SceneControl != null);
		}

		/// <summary>
		/// Pixels are read row by row, so (x, y) sits at y × width + x. For example, (2, 3) of the
		/// 6-wide art is index 20, and (3, 3) of the 4-wide art is index 15.
		/// </summary>
		static Microsoft.Xna.Framework.Color[] Pixels(Art art, int frame)
		{
			var texture = art.Frames[frame].Sprite.Texture;
			var pixels = new Microsoft.Xna.Framework.Color[texture.Width * texture.Height];
			texture.GetData(0, null, pixels, 0, pixels.Length);
			return pixels;
		}

		string ArtFolder(string name)
		{
			return Path.Combine(hub.Folder, "PixelArtWhiteboard", "Artwork", name);
		}

		[Fact]
		public void CreatingArtWritesItsFramesAndBroadcastsIt()
		{
			using (Peer peer = new Peer(hub, "Watcher"))
			{
				peer.Wait<ConnectComplete>();
				CreateArt("Created", 8, 4, 2);
				ArtItem item = peer.Wait<ArtItem>(message => message.Name == "Created");
				Assert.Equal(new[] { 8, 4, 2 }, new[] { item.Width, item.Height, item.FrameCount });
			}
			// Frame files are numbered from 1, and each PNG has the art's width and height.
			Assert.Equal(new[] { "Frame1.png", "Frame2.png" }, Directory.GetFiles(ArtFolder("Created")).Select(Path.GetFileName).OrderBy(file => file));
			using (Image frame = Image.FromFile(Path.Combine(ArtFolder("Created"), "Frame2.png")))
				Assert.Equal(new Size(8, 4), frame.Size);
		}

		[Fact]
		public void RequestedArtArrivesWithTheServersFrames()
		{
			Art art = CreateArt("Requested", 6, 5, 2);
			hub.Run(() =>
			{
				// One pixel is changed only in the server's copy before the client asks for the
				// art, so equal pixels prove that the frames came from the server.
				var texture = Hub.Server.ArtManager.GetArt("Requested").Frames[1].Sprite.Texture;
				texture.SetData(0, new Microsoft.Xna.Framework.Rectangle(2, 3, 1, 1), new[] { new Microsoft.Xna.Framework.Color(1, 2, 3, 4) }, 0, 1);
			});
			OpenArt(art);
			hub.Run(() =>
			{
				Art served = Hub.Server.ArtManager.GetArt("Requested");
				Assert.Equal(2, art.Frames.Count);
				Assert.Equal(Pixels(served, 1), Pixels(art, 1));
				Assert.Equal(new Microsoft.Xna.Framework.Color(1, 2, 3, 4), Pixels(art, 1)[3 * 6 + 2]);
				Assert.Same(art.Document, Hub.Configuration.Documents.ActiveDocument);
			});
		}

		[Fact]
		public void ABundleCarriesTheFramesLoadedWhateverFrameCountTheListGave()
		{
			CreateArt("Bundled", 4, 4, 2);
			hub.Run(() =>
			{
				// The frame counts 3 and 1 disagree with the 2 frames actually loaded. The copy
				// still ends with 2, so a bundle's frames do not follow VirtualFrameCount.
				Art listed = new Art { Name = "Bundled", VirtualFrameCount = 3 };
				listed.InsertByteBundle(Hub.Server.ArtManager.GetArt("Bundled").ToByteBundle());
				Art copy = new Art { Name = "Bundled", VirtualFrameCount = 1 };
				copy.InsertByteBundle(listed.ToByteBundle());
				Assert.Equal(2, copy.Frames.Count);
				listed.Dispose();
				copy.Dispose();
			});
		}

		/// <summary>
		/// Disconnects and stops the server as the user does, runs the action, and listens and connects again.
		/// </summary>
		void Restart(Action whileStopped)
		{
			hub.Run(() => Hub.Disconnect(true));
			hub.WaitFor(() => !Hub.Client.IsConnected);
			// Tool state is read after the disconnect but asserted only after ListenAndConnect, so
			// a failed assertion still leaves the host listening for later tests.
			bool toolsEnabled = hub.Get(() => Hub.ScenePencil.Enabled || Hub.SceneOval.Enabled || Hub.SceneOvalFilled.Enabled);
			hub.Run(() => Hub.StopListening());
			Assert.False(hub.Get(() => Hub.Server.IsListening));
			whileStopped();
			hub.ListenAndConnect();
			Assert.False(toolsEnabled);
		}

		[Fact]
		public void ListeningWithPublishAnnouncesTheServerAndStoppingWithdrawsIt()
		{
			int port = HubFixture.FreePort();
			// A directory server runs on a free local port, and the browser address is pointed at
			// it while the host is stopped. The listed function posts the list query to it, and
			// finally stops the directory.
			GameDirectory.GameDirectoryServer directory = new GameDirectory.GameDirectoryServer(port, "1.0.0.0");
			directory.Start();
			Func<string> listed = () =>
			{
				using (WebClient web = new WebClient())
					return web.UploadString(WellaTo.Support.WellaToApplication.ServerBrowserAddress + "ServerBrowser/List", "protocolVersion=1&appName=PixelArtWhiteboard");
			};
			try
			{
				Restart(() => hub.Run(() =>
				{
					WellaTo.Support.WellaToApplication.ServerBrowserAddress = "http://127.0.0.1:" + port + "/";
					Hub.Settings.ListenWindow.ServerName = "Published Board";
					Hub.Settings.ListenWindow.Publish = true;
				}));
				// Publishing is checked through the directory's listing. The server name must
				// first appear, and then, after Publish is turned off and the host restarted, it
				// must be gone.
				HubFixture.Wait(() => listed().Contains("Published Board"));
				Restart(() => hub.Run(() => Hub.Settings.ListenWindow.Publish = false));
				HubFixture.Wait(() => !listed().Contains("Published Board"));
			}
			finally
			{
				directory.Stop();
			}
		}

		[Fact]
		public void ArtLoadedAtListenIsTheArtSavedAtTheLastStop()
		{
			Art art = CreateArt("Kept", 4, 4, 1);
			OpenArt(art);
			// A red line from (0, 0) to (3, 3) on 4×4 art covers index 15, the corner (3, 3), but
			// not index 3, the corner (3, 0), which must still be transparent after the reload.
			hub.Run(() => new Line { ArtName = "Kept", Frame = 0, From = new Point(0, 0), To = new Point(3, 3), Color = Color.Red }.Send(Hub.Client));
			hub.WaitFor(() => Pixels(art, 0)[15] != Microsoft.Xna.Framework.Color.Transparent);

			// Stopping is expected to save the art and listening to load it again, so the server's
			// copy afterwards comes from disk.
			Restart(() => { });

			hub.Run(() =>
			{
				Art loaded = Hub.Server.ArtManager.GetArt("Kept");
				Assert.Equal(new Microsoft.Xna.Framework.Color(255, 0, 0, 255), Pixels(loaded, 0)[15]);
				Assert.Equal(Microsoft.Xna.Framework.Color.Transparent, Pixels(loaded, 0)[3]);
				Assert.NotNull(Hub.Client.ArtManager.GetArt("Kept"));
			});
		}
	}
}
