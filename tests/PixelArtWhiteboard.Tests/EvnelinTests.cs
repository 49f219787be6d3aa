/*
 * Checks the Evnelin engine directly: camera transforms and their inverse, maths helpers, ranges
 * and timelines, scene updates, rendering, the texture drawing helpers, and XML and binary
 * persistence. NewGame builds a game on a 64 by 48 device with one module, Main, at revision 1.
 * NewArtScene adds a scene whose Checkers layer comes first and whose alpha-blended Background
 * layer holds the given sprite. The persistence tests compare reloaded scenes against that layout.
 * Read copies a texture's pixels into a row-major array, so drawing results are checked by index y
 * * 16 + x.
 */
using System;
using System.IO;
using Evnelin;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace PixelArtWhiteboard.Tests
{
	public class EvnelinTests
	{
		// The game, module and art scene are built the way Hub.MainForm_Load and Art.Open do.
		static EvnelinGame NewGame()
		{
			var device = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, GraphicsProfile.Reach, new PresentationParameters { BackBufferWidth = 64, BackBufferHeight = 48 });
			// Designer setup comes before the game is built, because the game takes
			// Engine.DesignerGraphicsDevice.
			Engine.SetupDesigner(device);
			var game = new EvnelinGame(Engine.DesignerGraphicsDevice, new NoneTrackingContentManager(null, "Content"));
			game.SetProject(new EvnelinProject());
			game.Project.ClearColor = Color.Black;
			game.SetupRenderer();
			var module = new Module("Main", 1);
			game.Modules.Add(module);
			// Reference links the module to the game. The font and graphic tests call it again
			// after adding resources, so that names such as @Main\Tiles resolve.
			module.Reference(game);
			return game;
		}

		static Scene NewArtScene(EvnelinGame game, Actor sprite)
		{
			var scene = new Scene(game.Modules[0]) { CompositingMode = CompositingMode.Simple, Name = "Art" };
			game.Modules[0].Scenes.Add(scene);
			// Checkers is added before Background. AssertSameScene expects the layers in that
			// order after a reload.
			scene.Layers.Add(new Layer(scene) { Name = "Checkers" });
			// The Background layer blends source alpha over inverse source alpha, added together.
			scene.Layers.Add(new Layer(scene) { Name = "Background", ActorBlender = new Blender(Blend.SourceAlpha, Blend.InverseSourceAlpha, BlendFunction.Add, true) });
			scene["Background"].Actors.Add(sprite);
			return scene;
		}

		static Color[] Read(Texture2D texture)
		{
			var pixels = new Color[texture.Width * texture.Height];
			// Mip level 0 and a null rectangle read the whole texture.
			texture.GetData(0, null, pixels, 0, pixels.Length);
			return pixels;
		}

		[Fact]
		public void CameraMapsScreenPointsBackThroughAViewPortAndAStretchAndACopyKeepsItsView()
		{
			// The view port starts at (30, 40), so screen points are offset from camera points.
			// Each test calls GetMatrix after setting the properties and before transforming.
			var offset = new Camera { CustomViewPort = true, ViewPort = new Rectangle(30, 40, 200, 100), Location = new Vector2(100, 20) };
			offset.GetMatrix();
			Assert.Equal(new Vector2(110, 50), offset.ScreenPointToCamera(offset.TransformVector2(new Vector2(110, 50))));

			// The unequal scale and the 90 degree turn about (400, 300) make the inverse
			// nontrivial. The result is compared to three decimals to allow for float error.
			var stretched = new Camera { Location = new Vector2(100, 20), PivotPoint = new Vector2(400, 300), Scale = new Vector2(2, 1), RotationDegrees = 90 };
			stretched.GetMatrix();
			var back = stretched.ScreenPointToCamera(stretched.TransformVector2(new Vector2(110, 50)));
			Assert.Equal(110f, back.X, 3);
			Assert.Equal(50f, back.Y, 3);

			// The copy gets its own GetMatrix call and must transform the same point to the same
			// screen point.
			var copy = stretched.Copy();
			copy.GetMatrix();
			Assert.Equal(stretched.TransformVector2(new Vector2(110, 50)), copy.TransformVector2(new Vector2(110, 50)));
		}

		[Fact]
		public void WrapFloorGradientAndLineWalksGiveTheMathematicalResults()
		{
			// The range 3 to 10 is 7 wide, so -2 wraps to -2 + 7 = 5.
			Assert.Equal(5, Mathematics.Wrap(-2, 3, 10));
			Assert.Equal(5f, Mathematics.Wrap(-2f, 3f, 10f));
			// 200 lies above 180 and wraps to 200 - 360 = -160.
			Assert.Equal(-160f, Mathematics.WrapAngle(200f, -180f, 180f));
			// Floor rounds toward negative infinity, so -1.5 becomes -2.
			Assert.Equal(new Vector2(-2, 2), Mathematics.Floor(new Vector2(-1.5f, 2.5f)));
			// From (0, 0) to (4, 2), the rise over the run is 2 / 4 = 0.5.
			Assert.Equal(0.5, Mathematics.GradientBetweenPoints(0, 0, 4, 2));
			Assert.Equal(0.5f, Mathematics.GradientBetweenPoints(0f, 0f, 4f, 2f));

			// A line that falls as X grows.
			var line = new LayerLine(new Vector2(0, 4), new Vector2(4, 0));
			// Both results lie on the line y = 4 - x, which runs from (0, 4) to (4, 0).
			Assert.Equal(new Vector2(1, 3), line.WalkLineY(1));
			Assert.Equal(new Vector2(3, 1), line.WalkLineX(1));
		}

		[Fact]
		public void RangesAndTimelinesKeepTheirAxesAndEnd()
		{
			var random = new Vector2Range(new Vector2(5, 0), new Vector2(6, 1)).Random();
			Assert.InRange(random.X, 5f, 6f);
			Assert.InRange(random.Y, 0f, 1f);

			var stream = new MemoryStream();
			// The range is written with the Cubic method. It is read into a default-constructed
			// range, and only its ends are checked.
			new Vector3Range(new Vector3(1, 2, 3), new Vector3(4, 5, 6), InterpolationMethod.Cubic).BinarySerialize(new BinaryWriter(stream));
			stream.Position = 0;
			var range = new Vector3Range();
			range.BinaryDeserialize(new BinaryReader(stream));
			Assert.Equal(new Vector3(1, 2, 3), range.Start);
			Assert.Equal(new Vector3(4, 5, 6), range.End);

			var timeline = new CurveTimeline { TimeMilliseconds = 40000 };
			// A timeline given TimeMilliseconds = 40000 enumerates keys that end at 40000.
			Assert.Equal(40000, System.Linq.Enumerable.Last(timeline).Key);
		}

		[Fact]
		public void SceneUpdatesMoveActorsFinishFadesAndCleanUpRemovesQueuedActors()
		{
			var game = NewGame();
			var sprite = SpriteActor.Create(new Texture2D(game.GraphicsDevice, 4, 4));
			var scene = NewArtScene(game, sprite);
			sprite.Velocity = new Vector2(3, -1);
			sprite.ScaleVelocity = new Vector2(0.5f, 0);
			scene.FadeOut(InterpolationMethod.Linear, TimeSpan.FromMilliseconds(100));

			// From the origin, two units of Advance move the sprite by 2 * (3, -1) = (6, -2). The
			// scale grows from 1 to 1 + 2 * 0.5 = 2 on X only.
			scene.Advance(2);
			Assert.Equal(6f, sprite.Location.X, 3);
			Assert.Equal(-2f, sprite.Location.Y, 3);
			Assert.Equal(2f, sprite.Scale.X, 3);
			Assert.Equal(1f, sprite.Scale.Y, 3);
			Assert.True(scene.IsFading);
			// After a further Advance(6), the 100 ms fade has finished and leaves the scene colour
			// transparent.
			scene.Advance(6);
			Assert.False(scene.IsFading);
			Assert.Equal(Color.Transparent, scene.Color);

			// Remove only queues the actor. It stays in the layer until the game's CleanUp runs.
			sprite.Remove();
			Assert.Single(scene["Background"].Actors);
			game.CleanUp();
			Assert.Empty(scene["Background"].Actors);
		}

		[Fact]
		public void RendererDrawsAFrameOnTheStandInDevice()
		{
			var game = NewGame();
			var scene = NewArtScene(game, SpriteActor.Create(new Texture2D(game.GraphicsDevice, 8, 8)));
			// The Checkers layer gets a tiled sprite and a circle primitive, and an
			// extra-compositing layer is added. Together these make the draw go through more than
			// the plain sprite path.
			scene["Checkers"].Actors.Add(new SpriteActor() { Mode = SpriteActorMode.Tiled, Scale = new Vector2(2, 2) });
			scene["Checkers"].Primitives.Add(new LayerCircle(new Vector2(5, 5), 3));
			scene.Layers.Add(new Layer(scene) { CompositingMode = CompositingMode.ExtraCompositing, ClearColor = Color.White });
			scene.Cameras[0].Scale = new Vector2(4, 4);

			// Drawing happens between BeginRendering and EndRendering.
			game.Renderer.BeginRendering();
			scene.Draw(UpdateState.CreateRealTimeUpdateState(game), false);
			game.Renderer.EndRendering();

			var chain = game.Renderer.SwapChain;
			// After targeting swap buffer 1, the current index and buffer are 1. TargetDefault
			// then switches back.
			chain.TargetSwapBuffer(1);
			Assert.Equal(1, chain.CurrentSwapIndex);
			Assert.Same(chain[1], chain.Current);
			chain.TargetDefault();
			Assert.Equal(Color.Red, new RectangleBrush(3, 3, Color.Red, Color.White).Color);
		}

		[Fact]
		public void PixelToolsChangeTheRightPixels()
		{
			var red = new Color(255, 0, 0, 255);
			var texture = new Texture2D(null, 16, 16);
			// The line from (-2, -2) to (3, 3) is clipped, leaving only (0, 0) to (3, 3) on the 16
			// by 16 texture.
			texture.DrawLine(new Point(-2, -2), new Point(3, 3), red);
			// The 5 by 5 rectangle at (14, 13) is clipped to columns 14 and 15 and rows 13 to 15.
			texture.DrawFilledRectangle(new Rectangle(14, 13, 5, 5), red);
			var pixels = Read(texture);
			for (int i = 0; i < pixels.Length; i++)
			{
				int x = i % 16, y = i / 16;
				Assert.Equal((x == y && x <= 3) || (x >= 14 && y >= 13) ? red : Color.Transparent, pixels[i]);
			}

			// A closed square outline: the fill stays inside it, a seed off the texture does nothing.
			texture = new Texture2D(null, 16, 16);
			// The four lines close a square outline from (2, 2) to (8, 8).
			texture.DrawLine(new Point(2, 2), new Point(8, 2), red);
			texture.DrawLine(new Point(8, 2), new Point(8, 8), red);
			texture.DrawLine(new Point(8, 8), new Point(2, 8), red);
			texture.DrawLine(new Point(2, 8), new Point(2, 2), red);
			texture.FloodFill(new Point(5, 5), Color.White);
			// Seeds at (16, 0) and (-1, 5) are each one step off the texture.
			texture.FloodFill(new Point(16, 0), Color.White);
			texture.FloodFill(new Point(-1, 5), Color.White);
			pixels = Read(texture);
			// (3, 3) and (7, 7) are inside the square. (5, 8) is on its bottom edge, and (5, 9)
			// just below it. (0, 0) is outside and is touched by neither the fill nor the
			// off-texture seeds.
			Assert.Equal(Color.White, pixels[3 * 16 + 3]);
			Assert.Equal(Color.White, pixels[7 * 16 + 7]);
			Assert.Equal(red, pixels[8 * 16 + 5]);
			Assert.Equal(Color.Transparent, pixels[9 * 16 + 5]);
			Assert.Equal(Color.Transparent, pixels[0]);
		}

		[Fact]
		public void OvalsStayInTheirRectangleAndFillOnlyWhenAsked()
		{
			var red = new Color(255, 0, 0, 255);
			var outline = new Texture2D(null, 16, 16);
			// The rectangle (2, 2, 10, 8) covers columns 2 to 11 and rows 2 to 9. Its centre pixel
			// (7, 6) is checked in both ovals.
			outline.DrawOval(new Rectangle(2, 2, 10, 8), red, false);
			var filled = new Texture2D(null, 16, 16);
			filled.DrawOval(new Rectangle(2, 2, 10, 8), red, true);
			// Crossing the right edge must not wrap onto the next row's first column.
			var clipped = new Texture2D(null, 16, 16);
			// This rectangle reaches column 23, past the texture's last column, 15.
			clipped.DrawOval(new Rectangle(10, 2, 14, 8), red, true);

			var o = Read(outline);
			var f = Read(filled);
			var c = Read(clipped);
			Assert.Equal(Color.Transparent, o[6 * 16 + 7]);
			Assert.Equal(red, f[6 * 16 + 7]);
			for (int i = 0; i < o.Length; i++)
			{
				int x = i % 16, y = i / 16;
				bool inside = x >= 2 && x < 12 && y >= 2 && y < 10;
				// Every outline pixel must also be set in the filled oval.
				if (o[i] == red)
					Assert.Equal(red, f[i]);
				Assert.True(inside || f[i] == Color.Transparent, "filled oval outside its rectangle at " + x + "," + y);
				// A pixel wrapped past column 15 would land at a low column of the next row, so
				// every set pixel must have x of at least 10.
				Assert.True(x >= 10 || c[i] == Color.Transparent, "clipped oval wrapped to " + x + "," + y);
			}
			// (7, 2) is on the top edge and (2, 6) on the left edge. (15, 6) is where the clipped
			// oval meets the texture's right edge.
			Assert.Equal(red, o[2 * 16 + 7]);
			Assert.Equal(red, o[6 * 16 + 2]);
			Assert.Equal(red, c[6 * 16 + 15]);
		}

		[Fact]
		public void ProjectModuleAndSceneRoundTripThroughXmlAndBinary()
		{
			var game = NewGame();
			var module = game.Modules[0];
			var graphic = new Graphic(module) { Name = "Tiles" };
			graphic.Frames.Add(new GraphicFrame(new Rectangle(0, 0, 8, 4)));
			module.Graphics.Add(graphic);
			var sprite = SpriteActor.Create(new Texture2D(game.GraphicsDevice, 4, 4));
			sprite.Name = "Frame";
			sprite.Location = new Vector2(1.5f, -2);
			sprite.Color = new Color(10, 20, 30, 40);
			// The key and value contain '=', ';' and '\', so the round trip checks that these
			// characters survive.
			sprite.SetAttribute("a=b;c", "d\\e");
			var scene = NewArtScene(game, sprite);
			scene["Checkers"].Primitives.Add(new LayerCircle(new Vector2(5, 6), 3));
			// A copied second camera is added, and AssertSameScene expects two cameras after
			// reloading.
			scene.Cameras.Add(scene.Cameras[0].Copy());
			game.Project.Name = "Board";
			game.Project.RenderResolution = new Evnelin.Size(320, 200);
			game.Project.GlobalLayoutRounding = true;
			// One temporary file is used for the project and then overwritten by the module. It is
			// deleted in finally.
			string path = Path.GetTempFileName();
			try
			{
				game.Project.Save(path);
				var project = EvnelinProject.Load(path, game);
				module.Save(path);
				var loaded = Module.Load(path);
				Assert.Equal("Board", project.Name);
				Assert.Equal(Color.Black, project.ClearColor);
				Assert.Equal(200, project.RenderResolution.Height);
				// The module starts at revision 1 and reads back as revision 2 after Save.
				Assert.Equal(2, loaded.Revision);
				Assert.Equal(new Rectangle(0, 0, 8, 4), loaded.Graphics["Tiles"].Frames[0].Rectangle);
				AssertSameScene(scene, loaded.Scenes[0]);
			}
			finally
			{
				File.Delete(path);
			}

			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			// Project, module and scene are written one after another to one stream and read back
			// in the same order. Each deserializer must consume exactly its own bytes.
			game.Project.BinarySerialize(writer);
			module.BinarySerialize(writer);
			scene.BinarySerialize(writer);
			stream.Position = 0;
			var reader = new BinaryReader(stream);
			var binaryProject = new EvnelinProject();
			binaryProject.BinaryDeserialize(reader);
			var binaryModule = new Module();
			binaryModule.BinaryDeserialize(reader);
			var binaryScene = new Scene();
			binaryScene.BinaryDeserialize(reader);
			Assert.Equal(320, binaryProject.RenderResolution.Width);
			Assert.True(binaryProject.GlobalLayoutRounding);
			Assert.Equal(Color.Black, binaryProject.ClearColor);
			Assert.Equal("Main", binaryModule.Name);
			// The binary write comes after the XML save, so it carries revision 2.
			Assert.Equal(2, binaryModule.Revision);
			AssertSameScene(scene, binaryScene);
		}

		static void AssertSameScene(Scene expected, Scene actual)
		{
			Assert.Equal(expected.Name, actual.Name);
			Assert.Equal(2, actual.Cameras.Count);
			Assert.Equal(new[] { "Checkers", "Background" }, new[] { actual[0].Name, actual[1].Name });
			// The circle was made with 3 and is expected to report a size of 6 by 6.
			Assert.Equal(new Evnelin.Size(6, 6), ((LayerCircle)actual["Checkers"].Primitives[0]).Size);
			// The actor is found by the name it was given, Frame.
			var sprite = (SpriteActor)actual["Background"]["Frame"];
			Assert.Equal(new Vector2(1.5f, -2), sprite.Location);
			Assert.Equal(new Color(10, 20, 30, 40), sprite.Color);
			Assert.Equal("d\\e", sprite.GetAttribute("a=b;c"));
			Assert.Equal(expected["Background"].ActorBlender.BlendState.ColorSourceBlend, actual["Background"].ActorBlender.BlendState.ColorSourceBlend);
			// The Checkers layer had no blender set, and its default source blend of One must
			// survive the reload.
			Assert.Equal(Blend.One, actual["Checkers"].ActorBlender.BlendState.ColorSourceBlend);
		}

		[Fact]
		public void RotatedCameraMapsAScreenPointBackToItsScenePoint()
		{
			var game = NewGame();
			var camera = NewArtScene(game, SpriteActor.Create(new Texture2D(game.GraphicsDevice, 4, 4))).Cameras[0];
			camera.Location = new Vector2(100, 20);
			camera.PivotPoint = new Vector2(400, 300);
			// A 90 degree turn about a pivot far from the point, mapped to the screen and back,
			// must return (110, 50) to three decimals.
			camera.RotationDegrees = 90;
			camera.GetMatrix();
			var screen = camera.TransformVector2(new Vector2(110, 50));
			var back = camera.ScreenPointToCamera(screen);
			Assert.Equal(110f, back.X, 3);
			Assert.Equal(50f, back.Y, 3);
		}

		[Fact]
		public void UnnamedActorAndExactVectorsRoundTripThroughXml()
		{
			var game = NewGame();
			var sprite = SpriteActor.Create(new Texture2D(game.GraphicsDevice, 4, 4));
			// Thirds have no short exact decimal form, so equality holds only if the XML keeps
			// every bit of each float.
			sprite.Location = new Vector2(1f / 3, 2f / 3);
			NewArtScene(game, sprite);
			string path = Path.GetTempFileName();
			try
			{
				game.Modules[0].Save(path);
				var loaded = Module.Load(path).Scenes[0]["Background"].Actors[0];
				Assert.Equal(new Vector2(1f / 3, 2f / 3), loaded.Location);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void ActorScaleAndPivotAndCurveTimelineRoundTripThroughBinary()
		{
			var game = NewGame();
			var sprite = SpriteActor.Create(new Texture2D(game.GraphicsDevice, 4, 4));
			sprite.Scale = new Vector2(2, 3);
			sprite.PivotPoint = new Vector2(4, 5);
			var timeline = new CurveTimeline { Mode = CurveTimelineMode.Linear };
			// A single point at time 50 with value 100. The comparison at time 10 checks that the
			// mode and the point came back together.
			timeline.AddPoint(50, 100);
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			sprite.BinarySerialize(writer);
			timeline.BinarySerialize(writer);
			stream.Position = 0;
			var reader = new BinaryReader(stream);
			var binarySprite = new SpriteActor();
			binarySprite.BinaryDeserialize(reader);
			var binaryTimeline = new CurveTimeline();
			binaryTimeline.BinaryDeserialize(reader);
			Assert.Equal(new Vector2(2, 3), binarySprite.Scale);
			Assert.Equal(new Vector2(4, 5), binarySprite.PivotPoint);
			Assert.Equal(timeline.Evaluate(10), binaryTimeline.Evaluate(10));
		}

		[Fact]
		public void RectangleColliderPushesOutAlongTheAxisMoved()
		{
			var collider = new RectangleCollider();
			// The first rectangle is a wall covering x from 10 to 20 and y from 0 to 10. The
			// second is a floor below it, covering x from 0 to 20 and y from 10 to 20.
			collider.AddRectangle(10, 0, 10, 10);
			collider.AddRectangle(0, 10, 20, 10);
			// Moving right to x = 8 puts the right edge at 13, which is 3 into the wall, so the
			// box is pushed back by (-3, 0). Moving down to y = 8 overlaps the floor by 3 the same
			// way.
			Assert.Equal(new Vector2(-3, 0), collider.Collide(new RectangleF(0, 0, 5, 5), new RectangleF(8, 0, 5, 5)));
			Assert.Equal(new Vector2(0, -3), collider.Collide(new RectangleF(0, 0, 5, 5), new RectangleF(0, 8, 5, 5)));
			// At x = 2 the right edge is at 7, clear of the wall, so there is no push.
			Assert.Equal(Vector2.Zero, collider.Collide(new RectangleF(0, 0, 5, 5), new RectangleF(2, 0, 5, 5)));
			// A zero-size rectangle at (20, 0) lies on the wall's right edge and still counts as
			// intersecting.
			Assert.True(collider.Intersects(new RectangleF(20, 0, 0, 0)));
		}

		[Fact]
		public void RangesInterpolatorsAndCurvesGiveTheExpectedValues()
		{
			Assert.Equal(5f, new FloatRange(0, 10, InterpolationMethod.Linear).Interpolate(0.5f));
			// Cubic eases as 3t^2 - 2t^3. At t = 0.25 that is 0.1875 - 0.03125 = 0.15625, times 10
			// gives 1.5625.
			Assert.Equal(1.5625f, new FloatRange(0, 10, InterpolationMethod.Cubic).Interpolate(0.25f));
			Assert.Equal(3.75f, new FloatRange(0, 10, InterpolationMethod.CubicToLinear).Interpolate(0.5f));
			// Halfway from 0 to 255 is 127.5, which rounds to 128 in the green channel.
			Assert.Equal(new Color(0, 128, 255, 255), new ColorRange(new Color(0, 0, 255, 255), new Color(0, 255, 255, 255)).Interpolate(0.5f));

			var game = NewGame();
			// A fixed time step makes each Update with the same state advance the bounce by the
			// same amount.
			game.IsFixedTimeStep = true;
			var frame = UpdateState.CreateRealTimeUpdateState(game);
			var bounce = new BounceInterpolator(InterpolationMethod.Linear, 0, 10, 0.75f);
			bounce.Update(frame);
			bounce.Update(frame);
			Assert.Equal(10f, bounce.Value);
			bounce.Update(frame);
			Assert.Equal(2.5f, bounce.Value);

			var timeline = new CurveTimeline { Mode = CurveTimelineMode.Linear };
			timeline.AddPoint(50, 100);
			// The linear curve rises to 100 at time 50 and falls back, giving 50 halfway on either
			// side and 0 past the end.
			Assert.Equal(50, timeline.Evaluate(25));
			Assert.Equal(50, timeline.Evaluate(75));
			Assert.Equal(0, timeline.Evaluate(150));
			timeline.Mode = CurveTimelineMode.Cubic;
			Assert.Equal(100, timeline.Evaluate(50));
			// The cubic curve keeps the peak, and at time 25 it lies strictly between the linear
			// value and the peak.
			Assert.InRange(timeline.Evaluate(25), 51, 99);

			// Along the vertical line from (0, 0) to (0, 10), distance 5 is (0, 5).
			Assert.Equal(new Point(0, 5), new PointPair(0, 0, 0, 10).ComputePointAlongLineAt(5));
		}

		[Fact]
		public void GraphicFontMeasuresAString()
		{
			var game = NewGame();
			var module = game.Modules[0];
			var graphic = new Graphic(module) { Name = "Letters", Texture = new Texture2D(game.GraphicsDevice, 12, 10) };
			graphic.Frames.Add(new GraphicFrame(new Rectangle(0, 0, 5, 10)));
			graphic.Frames.Add(new GraphicFrame(new Rectangle(5, 0, 7, 8)));
			module.Graphics.Add(graphic);
			var font = new GraphicFont { Name = "Font" };
			// Each glyph names the graphic and a frame index, 5 by 10 for 'a' and 7 by 8 for 'b'.
			font.Glyphs.Add('a', new Glyph(font, 'a', @"@Main\Letters", 0));
			font.Glyphs.Add('b', new Glyph(font, 'b', @"@Main\Letters", 1));
			module.Fonts.Add(font);
			// Reference runs again after the graphic and font are added, so the glyph names
			// resolve.
			module.Reference(game);

			Assert.Equal(new Evnelin.Size(13, 10), font.MeasureString("ab"));
			Assert.Equal(new Evnelin.Size(20, 21), font.MeasureString("abz\nb"));
		}

		[Fact]
		public void GraphicReferencesFollowNewFramesAndRenamedModulesOnly()
		{
			var game = NewGame();
			var module = game.Modules[0];
			var graphic = new Graphic(module) { Name = "Tiles", Texture = new Texture2D(game.GraphicsDevice, 8, 4) };
			graphic.Frames.Add(new GraphicFrame(new Rectangle(0, 0, 4, 4)));
			graphic.Frames.Add(new GraphicFrame(new Rectangle(4, 0, 4, 4)));
			module.Graphics.Add(graphic);
			module.Reference(game);

			var reference = new GraphicFrameReference(game, @"@Main\Tiles", 0);
			reference.FrameIndex = 1;
			// The reference was made for frame 0. Changing FrameIndex to 1 makes Area follow frame
			// 1's rectangle.
			Assert.Equal(new Rectangle(4, 0, 4, 4), reference.Area);

			// A layer not yet in a scene: the graphic is resolved later, in Reference.
			var sprite = new SpriteActor(new Layer(), @"@Main\Tiles", 0);
			sprite.FrameIndex = 1;
			Assert.Equal(1, sprite.FrameIndex);

			// Renaming module "Main" moves names under it, not those under "MainPlus".
			var renamed = new Module("Renamed", 1);
			var other = new SpriteActor { ShallowCopyName = @"@MainPlus\Hero", GraphicName = @"@MainPlus\Tiles" };
			var own = new SpriteActor { ShallowCopyName = @"@Main\Hero", GraphicName = @"@Main\Tiles" };
			// Only a name whose module part is exactly Main is moved. The longer module name
			// MainPlus, which starts with the same letters, is left alone.
			other.UpdateResource("@Main", renamed);
			own.UpdateResource("@Main", renamed);
			Assert.Equal(@"@MainPlus\Hero", other.ShallowCopyName);
			Assert.Equal(@"@MainPlus\Tiles", other.GraphicName);
			Assert.Equal(@"@Renamed\Hero", own.ShallowCopyName);
			Assert.Equal(@"@Renamed\Tiles", own.GraphicName);
		}
	}
}
