/*
 * Drives the whiteboard's drawing tools from end to end. Each test opens a fresh art, feeds mouse
 * events to its scene control, and waits until the client's frame has changed and matches the
 * server's copy of the same art. Stroke picks a tool and replays one left-button down, move and up
 * between two points. DrawnOnBothSides snapshots the current frame first and then polls for the
 * server's echo, so the pixel assertions that follow read a state both sides agree on. At reads
 * one pixel of the current frame on the UI thread.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PixelArtWhiteboard.NetworkMessages;
using Xunit;
using Point = System.Drawing.Point;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace PixelArtWhiteboard.Tests
{
	public partial class ProgramTests
	{
		/// <summary>
		/// Hands the scene control a mouse event as Windows Forms does.
		/// </summary>
		static void Mouse(SceneControl control, string name, MouseButtons button, Point location, int delta = 0)
		{
			// The protected handlers such as OnMouseDown are declared on Control, so they are
			// looked up there with NonPublic. Invoking one on the scene control still reaches any
			// override. The click count is always 1, and only the wheel uses delta.
			typeof(Control).GetMethod("On" + name, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(control, new object[] { new MouseEventArgs(button, 1, location.X, location.Y, delta) });
		}

		static void Stroke(Art art, DrawingTool tool, Point from, Point to)
		{
			// The tool is set on the hub before the mouse goes down, so every event of the stroke
			// uses it.
			Hub.SetTool(tool);
			Mouse(art.Document.SceneControl, "MouseDown", MouseButtons.Left, from);
			// The move keeps the left button held, so the tool sees a drag from the first point to
			// the second. For a single pixel, both points are equal.
			Mouse(art.Document.SceneControl, "MouseMove", MouseButtons.Left, to);
			Mouse(art.Document.SceneControl, "MouseUp", MouseButtons.Left, to);
		}

		static XnaColor At(Art art, int x, int y)
		{
			// Pixels are row-major. In a 32-wide art, (4, 2) is index 2 * 32 + 4 = 68.
			return Pixels(art, art.CurrentFrameIndex)[y * art.Width + x];
		}

		/// <summary>
		/// Runs the change on the UI thread and waits for the server's echo: the client's frame
		/// then differs from before and equals the server's.
		/// </summary>
		void DrawnOnBothSides(Art art, Action change)
		{
			// The server's art is looked up by the client art's name, so both copies of the same
			// frame can be compared.
			Art served = hub.Get(() => Hub.Server.ArtManager.GetArt(art.Name));
			int frame = hub.Get(() => art.CurrentFrameIndex);
			// The snapshot is taken before the change. The wait needs the frame to differ from it,
			// so a change that alters no pixel never satisfies the wait.
			XnaColor[] before = hub.Get(() => Pixels(art, frame));
			hub.Run(change);
			hub.WaitFor(() => !Pixels(art, frame).SequenceEqual(before) && Pixels(art, frame).SequenceEqual(Pixels(served, frame)));
		}

		Art OpenNewArt(string name)
		{
			// The art is 32 by 32 with three frames, and the frame-navigation test relies on that
			// third frame being the last.
			Art art = CreateArt(name, 32, 32, 3);
			OpenArt(art);
			// Strokes draw in red until a test picks another colour.
			hub.Run(() => Hub.ChangeColor(System.Drawing.Color.Red));
			return art;
		}

		[Fact]
		public void EachToolDrawsTheSamePixelsOnBothSides()
		{
			Art art = OpenNewArt("Tools");
			XnaColor red = new XnaColor(255, 0, 0, 255);

			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.Pencil, new Point(1, 1), new Point(4, 1)));
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.Line, new Point(0, 3), new Point(9, 3)));
			// The corners are given bottom-right first. The outline still covers (5, 10) and (10,
			// 7), and the inside point (7, 7) is left empty.
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.Rectangle, new Point(10, 10), new Point(5, 5)));
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.FilledRectangle, new Point(12, 5), new Point(14, 7)));
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.Oval, new Point(0, 12), new Point(10, 22)));
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.FilledOval, new Point(20, 12), new Point(30, 22)));
			hub.Run(() =>
			{
				// (4, 1) and (9, 3) are the end points of the pencil and line strokes. (4, 2) lies
				// between those strokes and is untouched.
				Assert.Equal(new[] { red, red, XnaColor.Transparent }, new[] { At(art, 4, 1), At(art, 9, 3), At(art, 4, 2) });
				Assert.Equal(new[] { red, red, XnaColor.Transparent, red }, new[] { At(art, 5, 10), At(art, 10, 7), At(art, 7, 7), At(art, 13, 6) });
				// (5, 17) and (25, 17) are the centres of the oval boxes. Only the filled oval
				// covers its centre.
				Assert.Equal(new[] { XnaColor.Transparent, red }, new[] { At(art, 5, 17), At(art, 25, 17) });
				// The colour switches to blue so the flood fill's pixels can be told apart from
				// the red shapes.
				Hub.ChangeColor(System.Drawing.Color.Blue);
			});

			// The fill spreads over the transparent area outside the shapes, not into the outline's inside.
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.FloodFill, new Point(31, 31), new Point(31, 31)));
			// (0, 31) is outside every shape and turns blue. (7, 7) is inside the rectangle
			// outline and stays transparent.
			hub.Run(() => Assert.Equal(new[] { new XnaColor(0, 0, 255, 255), XnaColor.Transparent }, new[] { At(art, 0, 31), At(art, 7, 7) }));

			// Clear Frame asks first; the answer is given on the box the program shows.
			DrawnOnBothSides(art, () =>
			{
				// Both calls are queued rather than run directly, so the question box opened by
				// the first call can be found by the second as the most recently opened form, and
				// its Yes button clicked.
				hub.MainForm.BeginInvoke((Action)(() => Hub.HandleClearTool(null, EventArgs.Empty)));
				hub.MainForm.BeginInvoke((Action)(() => Application.OpenForms.Cast<Form>().Last().Controls.OfType<Button>().Single(button => button.Text.Contains("Yes")).PerformClick()));
			});
			// Clearing fills the whole of frame 0 with the current colour, blue, rather than
			// making it transparent.
			hub.Run(() => Assert.True(Pixels(art, 0).All(pixel => pixel == new XnaColor(0, 0, 255, 255))));
		}

		[Fact]
		public void OvalsInAnOddHeightBoxStayInsideItAndTheOutlineIsClosed()
		{
			Art art = OpenNewArt("Ovals");
			// The box from (1, 1) to (9, 11) spans 11 rows, an odd height.
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.Oval, new Point(1, 1), new Point(9, 11)));
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.FilledOval, new Point(12, 1), new Point(20, 11)));
			hub.Run(() =>
			{
				for (int y = 0; y < art.Height; y++)
					for (int x = 0; x < art.Width; x++)
						Assert.True(At(art, x, y) == XnaColor.Transparent || (y >= 1 && y <= 11 && (x >= 1 && x <= 9 || x >= 12 && x <= 20)), "pixel (" + x + ", " + y + ") is set");
			});

			// A fill around the outline does not leak into it.
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.FloodFill, new Point(31, 31), new Point(31, 31)));
			// (5, 6) is the centre of the first box: (1 + 9) / 2 = 5 and (1 + 11) / 2 = 6. If it
			// stays empty, the outline has no gap for the fill to pass through.
			hub.Run(() => Assert.Equal(XnaColor.Transparent, At(art, 5, 6)));
		}

		[Fact]
		public void AFillSeededOutsideTheArtChangesNothingAndTheServerKeepsRunning()
		{
			Art art = OpenNewArt("Outside");
			// The Fill message is sent straight from the client with a seed of (-1, 40), which is
			// outside the 32 by 32 art, so it bypasses the tool.
			hub.Run(() => new Fill { ArtName = art.Name, Frame = 0, From = new Point(-1, 40), Color = System.Drawing.Color.Green }.Send(Hub.Client));
			// The pencil's echo arriving afterwards shows the server still handles messages.
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.Pencil, new Point(2, 2), new Point(2, 2)));
			// Exactly one pixel is set: the pencil's. The green fill changed nothing.
			hub.Run(() => Assert.Equal(1, Pixels(art, 0).Count(pixel => pixel != XnaColor.Transparent)));
		}

		[Fact]
		public void AUserWithoutEditRightsIsRefused()
		{
			Art art = OpenNewArt("ReadOnly");
			// The account is added on the UI thread, with CanEdit false.
			hub.Run(() => Hub.Settings.Accounts.Add(new Account { Username = "Viewer", Password = "viewer1", CanEdit = false }));
			// A second client logs in under that account and is disposed when the block ends.
			using (Peer viewer = new Peer(hub, "Viewer", "viewer1"))
			{
				// Waiting for ConnectComplete makes sure the Line message is sent only after login
				// has finished.
				viewer.Wait<ConnectComplete>();
				new Line { ArtName = art.Name, Frame = 0, From = new Point(0, 0), To = new Point(5, 5), Color = System.Drawing.Color.Red }.Send(viewer.Client);
				Assert.Equal("You do not have rights to edit art on the server.", viewer.Wait<Error>().Message);
			}
			// The server's frame 0 is still empty, so the refused line was not applied.
			hub.Run(() => Assert.True(Pixels(Hub.Server.ArtManager.GetArt(art.Name), 0).All(pixel => pixel == XnaColor.Transparent)));
		}

		[Fact]
		public void TheSceneControlTurnsTheMouseIntoThePixelUnderIt()
		{
			Art art = OpenNewArt("Zoomed");
			XnaColor red = new XnaColor(255, 0, 0, 255);
			DrawnOnBothSides(art, () =>
			{
				// At zoom 1 with an offset of (10, 6), the mouse at (15, 13) falls on pixel (15 -
				// 10, 13 - 6) = (5, 7).
				art.Document.SceneControl.ScrollOffset = new Microsoft.Xna.Framework.Vector2(10, 6);
				Stroke(art, DrawingTool.Pencil, new Point(15, 13), new Point(15, 13));
			});
			hub.Run(() => Assert.Equal(red, At(art, 5, 7)));

			// Three steps of the wheel zoom to 4, keeping the point under the cursor at (42, 38): the
			// art's corner moves to (42, 38) - 4 * (32, 32) = (-86, -90).
			DrawnOnBothSides(art, () =>
			{
				for (int i = 0; i < 3; i++)
					Mouse(art.Document.SceneControl, "MouseWheel", MouseButtons.None, new Point(42, 38), 120);
				// The point is the corner plus 4 * (25, 30) plus 2, which gives (16, 32). The
				// extra 2 lands inside the 4-pixel cell of art pixel (25, 30) rather than on its
				// edge.
				Stroke(art, DrawingTool.Pencil, new Point(-86 + 4 * 25 + 2, -90 + 4 * 30 + 2), new Point(-86 + 4 * 25 + 2, -90 + 4 * 30 + 2));
			});
			hub.Run(() => Assert.Equal(red, At(art, 25, 30)));

			DrawnOnBothSides(art, () =>
			{
				// After the reset, the mouse at (30, 29) is expected to hit pixel (30, 29). Both
				// the offset and the zoom are back to their starting values, since at zoom 4 the
				// same point would map to (7, 7).
				Hub.HandleCameraZeroZero(null, EventArgs.Empty);
				Stroke(art, DrawingTool.Pencil, new Point(30, 29), new Point(30, 29));
			});
			hub.Run(() => Assert.Equal(red, At(art, 30, 29)));
		}

		[Fact]
		public void TheCheckerboardToggleTakesTheCheckersOutOfTheSceneAndPutsThemBack()
		{
			Art art = OpenNewArt("Checkered");
			hub.Run(() =>
			{
				// The Checkers layer starts with its single actor. Each toggle removes it or puts
				// it back.
				Assert.Single(art.Scene["Checkers"].Actors);
				Hub.HandleToggleCheckers(null, EventArgs.Empty);
				Assert.Empty(art.Scene["Checkers"].Actors);
				Hub.HandleToggleCheckers(null, EventArgs.Empty);
				Assert.Single(art.Scene["Checkers"].Actors);
			});
		}

		[Fact]
		public void FrameNavigationClampsAtBothEndsAndJumpIgnoresAFramePastTheEnd()
		{
			Art art = OpenNewArt("Frames");
			hub.Run(() =>
			{
				// Going back from frame 0 stays at 0. Three steps forward go 0, 1, 2 and then stay
				// at 2.
				Hub.HandlePreviousFrame(null, EventArgs.Empty);
				Assert.Equal(0, art.CurrentFrameIndex);
				for (int i = 0; i < 3; i++)
					Hub.HandleNextFrame(null, EventArgs.Empty);
				Assert.Equal(2, art.CurrentFrameIndex);
				// JumpFrame4 would be index 3, past the last of three frames, so it is ignored.
				// JumpFrame2 selects index 1.
				Hub.HandleJumpFrame4(null, EventArgs.Empty);
				Assert.Equal(2, art.CurrentFrameIndex);
				Hub.HandleJumpFrame2(null, EventArgs.Empty);
				Assert.Equal(1, art.CurrentFrameIndex);
			});
		}

		[Fact]
		public void AReopenedArtShowsAndDrawsOnTheFrameItWasLeftAt()
		{
			Art art = OpenNewArt("Reopened");
			hub.Run(() =>
			{
				art.CurrentFrameIndex = 2;
				// Closing the document keeps the art's CurrentFrameIndex, which the reopened
				// document picks up.
				art.Document.Close();
			});
			OpenArt(art);
			hub.Run(() =>
			{
				Assert.Equal(2, art.CurrentFrameIndex);
				// The Background layer holds exactly the sprite of frame 2 and no other frame.
				Assert.Equal(new[] { art.Frames[2].Sprite }, art.Scene["Background"].Actors.ToArray());
			});
			// DrawnOnBothSides compares the current frame, so this checks that drawing lands on
			// frame 2 on both sides.
			DrawnOnBothSides(art, () => Stroke(art, DrawingTool.Pencil, new Point(3, 3), new Point(3, 3)));
		}
	}
}
