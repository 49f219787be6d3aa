/*
 * Holds one piece of pixel art as an ordered list of frames, each pairing a GPU texture sprite
 * with System.Drawing previews. It moves the art between PNG folders on disk, a length-prefixed
 * byte bundle for the network, and an editing document. Art is built by FromFrameCount, FromFolder
 * or InsertByteBundle, which set DataLoaded; Open and Close do nothing until then. Open builds the
 * document and a Scene whose Background layer shows only the current frame's sprite, which
 * CurrentFrameIndex and AttachFrameSprite keep in step. Per-frame Modified flags decide which
 * previews GeneratePreviews rebuilds, while the art-level Modified flag decides whether Save
 * writes anything.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Elvito.Jade;
using Elvito.Onyx;
using Evnelin;
using Microsoft.Xna.Framework;
using PixelArtWhiteboard.NetworkMessages;
using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

#endregion

namespace PixelArtWhiteboard
{
    public class Art : IDisposable
    {
        public string Name;
        public List<ArtFrame> Frames = new List<ArtFrame>();
        /// <summary>
        /// Art-level flag read here only by Save; it is separate from each frame's Modified flag,
        /// which drives preview rebuilding.
        /// </summary>
        public bool Modified;
        /// <summary>
        /// When positive, each Virtual field overrides what Width, Height or FrameCount would read
        /// from Frames, so those can report a value even while Frames is empty.
        /// </summary>
        public int VirtualFrameCount;
        public int VirtualWidth;
        public int VirtualHeight;
        /// <summary>
        /// Set by the three builders and cleared by ClearArtData; Open and Close return early while
        /// it is false.
        /// </summary>
        public bool DataLoaded;
        public Scene Scene;
        public SceneDocument Document;
        public event EventHandler CurrentFrameIndexChanged;

        protected virtual void OnCurrentFrameIndexChanged()
        {
            if (CurrentFrameIndexChanged != null)
                CurrentFrameIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts at 0, so a new art shows and edits its first frame.
        /// </summary>
        int memberCurrentFrameIndex = 0;

        public int CurrentFrameIndex
        {
            get { return memberCurrentFrameIndex; }
            // Runs only on a real change. The field is set before the event, so handlers read the
            // new index; the sprite swap then needs the Scene built by Open.
            set
            {
                if (memberCurrentFrameIndex != value)
                {
                    memberCurrentFrameIndex = value;
                    OnCurrentFrameIndexChanged();
                    AttachFrameSprite(value);
                    Hub.OnArtCurrentFrameIndexChanged(this);
                }
            }
        }

        /// <summary>
        /// Index of the frame whose sprite is currently in the Background layer, or -1 when that
        /// layer holds none.
        /// </summary>
        private int previousIndex = -1;

        public ArtFrame CurrentArtFrame
        {
            // Throws when Frames is empty, even at the default index 0.
            get { return Frames[CurrentFrameIndex]; }
        }

        public void Close()
        {
            if (!DataLoaded)
                return;
            if (Document != null)
                Document.Close();
        }

        /// <summary>
        /// The first call builds the document, scene and view; later calls only activate the
        /// existing document, until Document_Closed sets Document back to null.
        /// </summary>
        public void Open()
        {
            if (!DataLoaded)
                return;
            if (Document == null)
            {
                Document = Hub.Configuration.Documents.AddStaticDocument(typeof(SceneDocument), Guid.NewGuid(), "Art", true, Properties.Resources.ArtBoard, false) as SceneDocument;
                Document.Art = this;
                Document.Title = Name;
                Document.Closed += Document_Closed;
                Document.Open();

                // The scene always goes into the first game module, and Document_Closed removes it
                // from that same module.
                var module = Hub.Game.Modules[0];
                Scene = new Scene(module);
                Scene.CompositingMode = CompositingMode.Simple;

                Scene.Name = Name;
                module.Scenes.Add(Scene);

                var checkers = new Layer(Scene);
                checkers.CompositingMode = CompositingMode.Simple;
                checkers.Name = "Checkers";

                var background = new Layer(Scene);
                background.CompositingMode = CompositingMode.Simple;
                background.Name = "Background";
                // Source-alpha over inverse-source-alpha with Add is standard alpha blending, so
                // transparent pixels of the frame let the checkers layer show through.
                background.ActorBlender = new Blender(Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha, Microsoft.Xna.Framework.Graphics.Blend.InverseSourceAlpha, Microsoft.Xna.Framework.Graphics.BlendFunction.Add, true);

                Scene.Layers.Add(checkers);
                Scene.Layers.Add(background);

                // The new scene holds no sprite yet; the frame shown is the one strokes go to.
                previousIndex = -1;
                AttachFrameSprite(CurrentFrameIndex);

                var sceneControl = new SceneControl();
                sceneControl.Art = this;
                sceneControl.Renderer = Hub.Game.Renderer;
                sceneControl.Module = module;
                sceneControl.Scene = Scene;
                sceneControl.Configuration = Hub.Configuration;
                sceneControl.Dock = DockStyle.Fill;
                sceneControl.Cursor = System.Windows.Forms.Cursors.Cross;
                Document.Controls.Add(sceneControl);
            }
            else
                Document.Activate();
        }

        /// <summary>
        /// Tears down everything Open built. It also unloads the frame data, so a later Open does
        /// nothing until data is inserted again.
        /// </summary>
        void Document_Closed(object sender, EventArgs e)
        {
            var module = Hub.Game.Modules[0];
            module.Scenes.Remove(Scene);

            var doc = sender as SceneDocument;
            var art = doc.Art;
            art.ClearArtData();

            if (Hub.Client.IsConnected)
            {
                // Tells the server to stop sending this art's updates, but only when a connection
                // exists to carry the message.
                new Unsubscribe() { Name = Name }.Send(Hub.Client);
                Hub.Log("You have unsubscribed from events to art: " + Name, LogType.Server);
            }

            // Unhooking and nulling Document lets the next Open build a fresh document instead of
            // activating a closed one.
            Document.Closed -= Document_Closed;
            Document = null;
        }

        /// <summary>
        /// Swaps which frame sprite the Background layer holds. For example, going from index 0 to
        /// 2 removes Frames[0].Sprite and adds Frames[2].Sprite, so only one frame is ever drawn.
        /// </summary>
        public void AttachFrameSprite(int index)
        {
            if (previousIndex != -1)
                Scene["Background"].Actors.Remove(Frames[previousIndex].Sprite);
            Scene["Background"].Actors.Add(Frames[index].Sprite);
            previousIndex = index;
        }

        /// <summary>
        /// Frames start marked modified, so the first GeneratePreviews builds their previews, and
        /// the art is marked modified, so the first Save writes it.
        /// </summary>
        public static Art FromFrameCount(int count, int width, int height)
        {
            var result = new Art();
            // A count of 3 yields frames with Index 0, 1 and 2; a count of 0 yields no frames yet
            // still sets DataLoaded. Name is left unset.
            for (int i = 1; i <= count; i++)
            {
                var texture = new Microsoft.Xna.Framework.Graphics.Texture2D(Hub.Game.GraphicsDevice, width, height);
                var sprite = SpriteActor.Create(texture);
                var artFrame = new ArtFrame() { Art = result, Index = i - 1, Modified = true, Sprite = sprite };
                result.Frames.Add(artFrame);
            }
            result.DataLoaded = true;
            result.Modified = true;
            return result;
        }

        public void Save(string artworkFolder, bool deleteFirst)
        {
            if (Modified)
            {
                string artPath = Path.Combine(artworkFolder, Name);
                // Without deleteFirst, files are overwritten one frame at a time. A FrameN.png
                // beyond the current frame count would then stay on disk, and FromFolder would
                // load it back as an extra frame.
                if (deleteFirst)
                    Paths.DeleteDirectory(artPath);
                Paths.CreateDirectoryIfNotExists(artPath);
                int frameNumber = 1;
                foreach (ArtFrame frame in Frames)
                {
                    string filename = Path.Combine(artPath, "Frame" + frameNumber + ".png");
                    // FileMode.CreateNew fails if the file already exists, so any old copy is
                    // deleted first.
                    File.Delete(filename);
                    var fileStream = new FileStream(filename, FileMode.CreateNew);
                    frame.Sprite.Texture.SaveAsPng(fileStream, frame.Sprite.Size.Width, frame.Sprite.Size.Height);
                    fileStream.Dispose();
                    frameNumber++;
                }
            }
            Modified = false;
        }

        /// <summary>
        /// Reads Frame1.png, Frame2.png and so on until the first missing number. If Frame3.png is
        /// absent, any Frame4.png is ignored. The art's Name is the folder's last path segment.
        /// </summary>
        public static Art FromFolder(string folder)
        {
            var art = new Art();
            art.Name = Path.GetFileName(folder);
            int frameNumber = 1;
            while (true)
            {
                string filename = Path.Combine(folder, "Frame" + frameNumber + ".png");
                if (!File.Exists(filename))
                    break;
                Microsoft.Xna.Framework.Graphics.Texture2D texture;
                using (var fileStream = new FileStream(filename, FileMode.Open))
                    texture = Microsoft.Xna.Framework.Graphics.Texture2D.FromStream(Hub.Game.GraphicsDevice, fileStream);
                var sprite = SpriteActor.Create(texture);
                // Frames start modified so that the first GeneratePreviews builds their previews;
                // the art-level Modified stays false, so an immediate Save writes nothing.
                var frame = new ArtFrame() { Art = art, Index = frameNumber - 1, Modified = true, Sprite = sprite };
                art.Frames.Add(frame);
                frameNumber++;
            }
            art.DataLoaded = true;
            return art;
        }

        /// <summary>
        /// Uses VirtualWidth when positive, otherwise the first frame's width (a 32-pixel frame
        /// gives 32), and 0 with no frames; Height follows the same rule.
        /// </summary>
        public int Width
        {
            get
            {
                if (VirtualWidth > 0)
                    return VirtualWidth;
                if (Frames.Count > 0)
                    return Frames[0].Sprite.Size.Width;
                return 0;
            }
        }

        public int Height
        {
            get
            {
                if (VirtualHeight > 0)
                    return VirtualHeight;
                if (Frames.Count > 0)
                    return Frames[0].Sprite.Size.Height;
                return 0;
            }
        }

        public int FrameCount
        {
            get
            {
                if (VirtualFrameCount > 0)
                    return VirtualFrameCount;
                return Frames.Count;
            }
            // Assignments are ignored; the getter always derives the count from VirtualFrameCount
            // or Frames.
            set
            {
            }
        }


        /// <summary>
        /// Layout is an Int32 frame count, then for each frame an Int32 byte length followed by
        /// that frame's PNG bytes. Two frames of 100 and 120 bytes give 4 + 4 + 100 + 4 + 120 = 232
        /// bytes. InsertByteBundle reads the same layout.
        /// </summary>
        public byte[] ToByteBundle()
        {
            byte[] itemBytes;

            using (var networkStream = new MemoryStream())
            {
                var networkWriter = new BinaryWriter(networkStream);
                networkWriter.Write(Frames.Count);
                foreach (ArtFrame artFrame in Frames)
                {
                    var sprite = artFrame.Sprite;

                    using (var artStream = new MemoryStream())
                    {
                        sprite.Texture.SaveAsPng(artStream, sprite.Size.Width, sprite.Size.Height);
                        var data = artStream.ToArray();
                        networkWriter.Write(data.Length);
                        networkWriter.Write(data);
                    }
                }
                itemBytes = networkStream.ToArray();
            }

            return itemBytes;
        }

        public void InsertByteBundle(byte[] data)
        {
            // Disposes and drops the existing frames first, so the bundle replaces the art's data
            // rather than appending to it.
            ClearArtData();
            using (var networkStream = new MemoryStream(data))
            {
                var networkReader = new BinaryReader(networkStream);
                int frameCount = networkReader.ReadInt32();
                // Each frame needs at least its 4-byte length prefix. With 20 bytes left, a count
                // above 5 cannot fit and is rejected before any allocation. If this throws,
                // DataLoaded stays false from the clear.
                if (frameCount < 0 || frameCount > (networkStream.Length - networkStream.Position) / sizeof(int))
                    throw new InvalidDataException("Invalid frame count in art bundle.");
                for (int i = 0; i < frameCount; i++)
                {
                    int length = networkReader.ReadInt32();
                    // A length larger than the bytes left is rejected, so the buffer never exceeds
                    // what the stream can still supply.
                    if (length < 0 || length > networkStream.Length - networkStream.Position)
                        throw new InvalidDataException("Invalid frame length in art bundle.");
                    var buffer = new Byte[length];

                    networkStream.Read(buffer, 0, length);

                    using (var bufferStream = new MemoryStream(buffer))
                    {
                        var texture = Microsoft.Xna.Framework.Graphics.Texture2D.FromStream(Hub.Game.GraphicsDevice, bufferStream);
                        var sprite = SpriteActor.Create(texture);
                        var artFrame = new ArtFrame() { Art = this, Index = i, Sprite = sprite, Modified = true };
                        Frames.Add(artFrame);
                    }
                }
            }
            // Previews are built while the new frames are still marked modified; then every frame
            // is marked clean.
            GenerateAllPreviews();
            MarkAllModified(false);

            DataLoaded = true;
        }

        /// <summary>
        /// Releases each frame's previews and texture, then marks the art unloaded, which turns
        /// Open and Close into no-ops.
        /// </summary>
        public void ClearArtData()
        {
            foreach (ArtFrame artFrame in Frames)
                artFrame.Dispose();
            Frames.Clear();
            DataLoaded = false;
        }

        public void MarkModified(int index, bool modified)
        {
            Frames[index].Modified = modified;
        }

        public bool IsModified(int index)
        {
            return Frames[index].Modified;
        }

        public void MarkAllModified(bool modified)
        {
            for (int i = 0; i < Frames.Count; i++)
                Frames[i].Modified = modified;
        }

        public void GenerateAllPreviews()
        {
            foreach (ArtFrame frame in Frames)
                frame.GeneratePreviews();
        }

        #region IDisposable Members

        /// <summary>
        /// Both the Dispose and finalizer paths clear the frame data.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ClearArtData();
        }

        /// <summary>
        ///   Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefor, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///   Finalizes an instance of the <see cref="Art" /> class.
        /// </summary>
        ~Art()
        {
            Dispose(false);
        }

        #endregion
    }

    public class ArtFrame : IDisposable
    {
        public SpriteActor Sprite;
        public Image LargePreview;
        public Image SmallPreview;
        public bool Modified;
        public int Index;
        public Art Art;

        /// <summary>
        /// Does nothing for an unmodified frame. Otherwise it rebuilds both previews from the
        /// texture's PNG encoding, notifies the hub, and marks the frame clean.
        /// </summary>
        public void GeneratePreviews()
        {
            if (Modified)
            {
                // The old previews are released before being replaced, so repeated rebuilds do not
                // keep earlier images alive.
                Miscellaneous.CleanDispose(ref LargePreview);
                Miscellaneous.CleanDispose(ref SmallPreview);
                var memoryStream = new MemoryStream(5000);
                Sprite.Texture.SaveAsPng(memoryStream, Sprite.Texture.Width, Sprite.Texture.Height);
                memoryStream.Flush();
                memoryStream.Position = 0;
                // Copied, as an image read from a stream needs that stream for its whole life.
                using (var loaded = Image.FromStream(memoryStream))
                    LargePreview = new Bitmap(loaded);

                // The small preview is an 80 by 80 version of the large one, so it must be made
                // after the large preview exists.
                SmallPreview = GraphicsHelper.ResizeImage(LargePreview, 80, 80);
                memoryStream.Dispose();
                Hub.OnArtPreviewGenerated(this);
                Modified = false;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases both previews and the sprite's texture. Sprite must be set, as it is by all
        /// three Art builders.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Miscellaneous.CleanDispose(ref LargePreview);
            Miscellaneous.CleanDispose(ref SmallPreview);
            if (Sprite.Texture != null)
                Sprite.Texture.Dispose();
        }

        /// <summary>
        ///   Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefor, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///   Finalizes an instance of the <see cref="ArtFrame" /> class.
        /// </summary>
        ~ArtFrame()
        {
            Dispose(false);
        }

        #endregion
    }
}
