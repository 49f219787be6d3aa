/*
 * Tests a message library over a loopback connection. Each test gets a new server and client, both
 * on single-threaded invokers, so nothing moves until Pump calls Update on both ends. Message
 * types are registered by namespace on each side. Every connection the server accepts gets the
 * handlers of one namespace, and they receive the shared Received object as their client argument,
 * which is how the tests see what arrived.
 */
using System;
using System.Drawing;
using Elvito.Lapis;
using Xunit;
using PixelArtWhiteboard.Tests.LapisMessages;

namespace PixelArtWhiteboard.Tests.LapisMessages
{
	/// <summary>
	/// Each field has a different serialized type. Nothing and NoData are never set, which checks
	/// that a null string and a null array arrive as null.
	/// </summary>
	public class Sample : NetworkMessage
	{
		public string Text;
		public int Number;
		public short Small;
		public byte Tiny;
		public bool Flag;
		public long Big;
		public byte[] Data;
		public Color Color;
		public Point Point;
		public Rectangle Area;
		public string Nothing;
		public byte[] NoData;
	}
}

namespace PixelArtWhiteboard.Tests.LapisHandlers
{
	public class SampleHandler : EncapsulatedMessageHandler<Sample, LapisTests.Received>
	{
		public override void HandleMessage(Sample message, LapisTests.Received client)
		{
			client.Single = message;
		}

		public override void HandleMultiMessage(MultiMessage messages, LapisTests.Received client)
		{
			client.Multi = messages;
		}
	}
}

namespace PixelArtWhiteboard.Tests.LapisHandlers.Other
{
	/// <summary>
	/// Throws, so any dispatch to a handler from a nested namespace fails the test.
	/// </summary>
	public class SampleHandler : EncapsulatedMessageHandler<Sample, LapisTests.Received>
	{
		public override void HandleMessage(Sample message, LapisTests.Received client)
		{
			throw new InvalidOperationException("the handler of another namespace was called");
		}
	}
}

namespace PixelArtWhiteboard.Tests
{
	public class LapisTests : IDisposable
	{
		public class Received
		{
			public Sample Single;
			public MultiMessage Multi;
		}

		const int Port = 25601;
		Server<Client> server = new Server<Client>(new SingleThreadedInvoker());
		Client client = new Client(new SingleThreadedInvoker());
		Received received = new Received();

		public LapisTests()
		{
			server.RegisterMessageTypes(typeof(Sample).Assembly, "PixelArtWhiteboard.Tests.LapisMessages");
			client.RegisterMessageTypes(typeof(Sample).Assembly, "PixelArtWhiteboard.Tests.LapisMessages");
			server.NewClient += (s, e) => e.Client.RegisterEncapsulatedMessageHandlers(typeof(Sample).Assembly, "PixelArtWhiteboard.Tests.LapisHandlers", received);
			server.Listen(Port, 10);
			client.Connect("127.0.0.1", Port);
			// Waits for the accept, so every test starts with exactly one entry in server.Clients.
			Pump(() => server.Clients.Count == 1);
		}

		public void Dispose()
		{
			client.Close();
			server.DisconnectAll();
			server.Close();
		}

		void Pump(Func<bool> done)
		{
			// Pumps both ends every 5 ms for at most 5 seconds, then asserts the condition, so a
			// stall fails with "timed out" instead of hanging.
			DateTime end = DateTime.Now.AddSeconds(5);
			while (!done() && DateTime.Now < end)
			{
				server.Update();
				client.Update();
				System.Threading.Thread.Sleep(5);
			}
			Assert.True(done(), "timed out");
		}

		static Sample MakeSample(string text)
		{
			// The values reach the edges of their types: a negative int, a byte above 127, a long
			// beyond 32 bits, a negative coordinate and a partly transparent colour.
			return new Sample
			{
				Text = text, Number = -123456, Small = 1234, Tiny = 200, Flag = true, Big = 1L << 40,
				Data = new byte[] { 1, 2, 3 }, Color = Color.FromArgb(10, 20, 30, 40), Point = new Point(-5, 7),
				Area = new Rectangle(1, 2, 3, 4)
			};
		}

		static void AssertSame(Sample expected, Sample actual)
		{
			Assert.Equal(expected.Text, actual.Text);
			Assert.Equal(expected.Number, actual.Number);
			Assert.Equal(expected.Small, actual.Small);
			Assert.Equal(expected.Tiny, actual.Tiny);
			Assert.Equal(expected.Flag, actual.Flag);
			Assert.Equal(expected.Big, actual.Big);
			Assert.Equal(expected.Data, actual.Data);
			Assert.Equal(expected.Color.ToArgb(), actual.Color.ToArgb());
			Assert.Equal(expected.Point, actual.Point);
			Assert.Equal(expected.Area, actual.Area);
			Assert.Null(actual.Nothing);
			Assert.Null(actual.NoData);
		}

		[Fact]
		public void MessagesReachTheHandlerOfTheirExactNamespaceIntact()
		{
			Sample sent = MakeSample("héllo");
			client.Send(sent);
			Pump(() => received.Single != null);
			AssertSame(sent, received.Single);

			// A MultiMessage goes to HandleMultiMessage, not HandleMessage. Its second sample has
			// null text.
			MultiMessage multi = new MultiMessage { MakeSample("one"), MakeSample(null) };
			client.Send(multi);
			Pump(() => received.Multi != null);
			Assert.Equal(2, received.Multi.Count);
			AssertSame((Sample)multi[0], (Sample)received.Multi[0]);
			AssertSame((Sample)multi[1], (Sample)received.Multi[1]);
		}

		[Fact]
		public void CompressedMessageArrivesIntact()
		{
			Sample sent = MakeSample(new string('x', 5000));
			sent.Data = new byte[20000];
			// The true argument requests compression, and the 5000 repeated characters and 20000
			// zero bytes give it something to shrink.
			client.Send(sent, true);
			Pump(() => received.Single != null);
			AssertSame(sent, received.Single);
		}

		[Fact]
		public void UnknownMessageTypeDeserializesToNull()
		{
			// Frames a message under a name that no type was registered for. Decoding it is
			// expected to yield null rather than throw.
			byte[] frame = MessageStructure.PackageMessage("Unknown", false, false, Encoders.ANSIEncoder, new byte[4]);
			Assert.Null(NetworkMessage.DeserializeSingle(frame, client.NetworkMessageTypes, Encoders.ANSIEncoder, 1000));
		}

		[Fact]
		public void ClientReconnectedAfterAnUnansweredPingStaysConnected()
		{
			// A zero interval and timeout make the next Update send a ping that is overdue at
			// once, and the server is never pumped to answer it. The test expects a fresh Connect
			// to clear that pending ping, so that the following Update with a 10-second interval
			// keeps the connection.
			client.PingInterval = TimeSpan.Zero;
			client.PingTimeout = TimeSpan.Zero;
			System.Threading.Thread.Sleep(20);
			client.Update(); // pings; the server never pumps, so no pong comes
			System.Threading.Thread.Sleep(20);
			client.Connect("127.0.0.1", Port);
			client.PingInterval = TimeSpan.FromSeconds(10);
			client.Update();
			Assert.True(client.IsConnected);
		}

		[Fact]
		public void ControlInvokerRunsTheActionAndAThreadedClientReportsAHandlerErrorAndCloses()
		{
			bool ran = false;
			using (System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel())
				new MultiThreadedInvoker(panel).Invoke(() => ran = true);
			Assert.True(ran);

			// This client updates itself (UpdateMethod.Threaded), so Pump drives only the server
			// and the fixture client while it receives. A throwing MessageReceived handler is
			// expected to surface through Error and close the connection.
			Client threaded = new Client(new SingleThreadedInvoker());
			threaded.RegisterMessageTypes(typeof(Sample).Assembly, "PixelArtWhiteboard.Tests.LapisMessages");
			threaded.UpdateMethod = UpdateMethod.Threaded;
			threaded.MessageReceived += (s, e) => { throw new FormatException("handler failed"); };
			Exception error = null;
			threaded.Error += (s, e) => error = e.Exception;
			threaded.Connect("127.0.0.1", Port);
			// Index 0 is the fixture client, so the test takes the newer connection to be at index
			// 1.
			Pump(() => server.Clients.Count == 2);
			server.Clients[1].Send(MakeSample("boom"));
			Pump(() => !threaded.IsConnected);
			Assert.Equal("handler failed", error.Message);
		}

		[Fact]
		public void ClosedClientLeavesTheServerList()
		{
			// No Pump is needed, since closing the server-side connection is expected to remove it
			// from the list at once.
			server.Clients[0].Close();
			Assert.Empty(server.Clients);
		}
	}
}
