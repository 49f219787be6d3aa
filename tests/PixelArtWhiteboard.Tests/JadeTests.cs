/*
 * Exercises a serialization and utility library: an XML settings object that falls back to its
 * field defaults, a dictionary serialized inside another object, gzip followed by password
 * encryption, string and object extension helpers, a reflective lookup of an event's handler, and
 * image scaling. xUnit builds a new instance for every test, so each test gets its own GUID-named
 * temporary folder, which Dispose deletes, and no two tests share files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Elvito.Jade;
using Xunit;

namespace PixelArtWhiteboard.Tests
{
	/// <summary>
	/// The field initializers are what a load yields when the file is missing or unreadable. The
	/// tests call Save with no path after Load, so the object keeps the path it was loaded from.
	/// </summary>
	public class JadeSettings : SerializableObject
	{
		public string Name = "new";
		public List<SerializableColor> Swatch = new List<SerializableColor>();

		public static JadeSettings Load(string path)
		{
			return TryLoad<JadeSettings>(path);
		}
	}

	/// <summary>
	/// After is declared after the dictionary, so a round trip shows that reading the dictionary
	/// stops at its own end and leaves the next field intact.
	/// </summary>
	public class JadeHolder
	{
		public SerializableDictionary<string, string> Items;
		public string After;
	}

	public class JadeTests : IDisposable
	{
		string folder = Path.Combine(Path.GetTempPath(), "jade-" + Guid.NewGuid());

		public void Dispose()
		{
			Paths.DeleteDirectory(folder);
		}

		[Fact]
		public void SettingsSaveAndLoadBackWithColours()
		{
			string path = Path.Combine(folder, "Settings.xml");
			// Neither the file nor its folder exists yet, so this load returns defaults, and the
			// test expects the following Save to succeed at this path.
			JadeSettings settings = JadeSettings.Load(path);
			Assert.Equal("new", settings.Name);
			settings.Name = "saved";
			// Alpha 128 checks that transparency survives. Colours are compared with ToArgb
			// because Color equality also compares how the colour was made, not only its channels.
			settings.Swatch.Add(new SerializableColor(Color.FromArgb(128, 10, 20, 30)));
			settings.Save();

			JadeSettings loaded = JadeSettings.Load(path);
			Assert.Equal("saved", loaded.Name);
			Assert.Equal(Color.FromArgb(128, 10, 20, 30).ToArgb(), loaded.Swatch[0].Color.ToArgb());

			// A broken file gives a new object, which still saves back to that file.
			File.WriteAllText(path, "<JadeSettings><Name>broken");
			JadeSettings fresh = JadeSettings.Load(path);
			Assert.Equal("new", fresh.Name);
			fresh.Name = "mended";
			fresh.Save();
			Assert.Equal("mended", JadeSettings.Load(path).Name);
		}

		[Fact]
		public void DictionaryRoundTripsInsideAnotherObject()
		{
			string path = Path.Combine(folder, "sub", "Holder.xml");
			// Zero entries is the edge case where an empty dictionary must not swallow the After
			// field that follows it. The values hold angle brackets to check that they are
			// escaped.
			foreach (int count in new[] { 0, 2 })
			{
				JadeHolder holder = new JadeHolder { Items = new SerializableDictionary<string, string>(), After = "end" };
				for (int i = 0; i < count; i++)
					holder.Items["key" + i] = "<value " + i + ">";
				Serialize.SerializeToXmlFile(path, holder);

				JadeHolder loaded = Serialize.DeserializeFromXmlFile<JadeHolder>(path);
				Assert.Equal(count, loaded.Items.Count);
				Assert.Equal("end", loaded.After);
				if (count > 0)
					Assert.Equal("<value 1>", loaded.Items["key1"]);
			}
			// A missing file and a file that is not XML both give null rather than an exception.
			Assert.Null(Serialize.DeserializeFromXmlFile<JadeHolder>(Path.Combine(folder, "missing.xml")));
			File.WriteAllText(path, "not xml");
			Assert.Null(Serialize.DeserializeFromXmlFile<JadeHolder>(path));
		}

		[Fact]
		public void CompressAndEncryptRoundTripAndAWrongPasswordFails()
		{
			byte[] data = Encoding.UTF8.GetBytes(new string('x', 500) + "licence");
			// Compression runs before encryption: 500 repeated characters shrink well, which is
			// what makes the packed result shorter than the input.
			byte[] packed = Cryptography.EncryptAsBytes(Compress.GZipCompressBytes(data), "password");
			Assert.True(packed.Length < data.Length);
			Assert.Equal(data, Compress.GZipDecompressBytes(Cryptography.DecryptAsBytes(packed, "password")));

			Assert.Throws<CryptographicException>(() => Cryptography.DecryptAsBytes(packed, "other password"));
			Assert.ThrowsAny<Exception>(() => Compress.GZipDecompressBytes(data));
		}

		[Fact]
		public void ExtensionRules()
		{
			Assert.False(((object)null).Available());
			Assert.False("".Available());
			Assert.True(" ".Available());
			Assert.True(new object().Available());
			Assert.True(((string)null).Unavailable());

			string[] bad = { "..", "\\", "/" };
			// The last argument of ContainsAny sets case handling: false finds "b" in "ABC", true
			// does not. A null string contains nothing.
			Assert.True("a/b".ContainsAny(bad, false));
			Assert.False("name".ContainsAny(bad, false));
			Assert.False(((string)null).ContainsAny(bad, false));
			Assert.True("ABC".ContainsAny(new[] { "b" }, false));
			Assert.False("ABC".ContainsAny(new[] { "b" }, true));

			Assert.Equal("3 / 16", "{0} / {1}".Modify(3, 16));
			// SafeSubstring clamps the length to what is left: from index 2 of "abcde" only "cde"
			// remains, and a start equal to the length yields an empty string.
			Assert.Equal("cde", "abcde".SafeSubstring(2, 70));
			Assert.Equal("", "abc".SafeSubstring(3, 70));
			// 12646 / 1024 = 12.3496, which rounds to 12.35 KB at two places. 512 stays in bytes
			// with no decimals, and 1572864 / 1048576 = 1.5 MB.
			Assert.Equal("12.35 KB", (12646).ToFriendlyFilesize(true, 2));
			Assert.Equal("512 B", (512).ToFriendlyFilesize(true, 2));
			Assert.Equal("1.5 MB", (1572864).ToFriendlyFilesize(true, 1));

			Assert.True("HTTPS://example.org".IsWebAddress());
			Assert.True("www.example.org".IsWebAddress());
			Assert.False("help.html".IsWebAddress());
			Assert.False(((string)null).IsWebAddress());
		}

		[Fact]
		public void FindsTheClickHandlerOfAMenuItem()
		{
			using (ToolStripMenuItem item = new ToolStripMenuItem())
			{
				Assert.Null(Miscellaneous.GetSingleEventHandler(item, "Click"));
				EventHandler handler = (s, e) => { };
				item.Click += handler;
				Assert.Same(handler, Miscellaneous.GetSingleEventHandler(item, "Click"));
			}
		}

		[Fact]
		public void ResizedPreviewKeepsPixelsSharp()
		{
			using (Bitmap source = new Bitmap(2, 2))
			{
				source.SetPixel(0, 0, Color.Red);
				source.SetPixel(1, 1, Color.Blue);
				using (Bitmap preview = (Bitmap)GraphicsHelper.ResizeImage(source, 80, 80))
				{
					// Scaling 2×2 to 80×80 turns each source pixel into a 40-pixel block. So x 39
					// is still red, while x 40 already shows the never-set, fully transparent
					// pixel (1, 0), with no blending across the edge.
					Assert.Equal(Color.Red.ToArgb(), preview.GetPixel(39, 0).ToArgb());
					Assert.Equal(0, preview.GetPixel(40, 0).A);
					Assert.Equal(Color.Blue.ToArgb(), preview.GetPixel(79, 79).ToArgb());
				}
			}
		}
	}
}
