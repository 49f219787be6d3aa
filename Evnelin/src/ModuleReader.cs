using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    public class ModuleReader : ContentTypeReader<Module>
    {
        protected override Module Read(ContentReader input, Module existingInstance)
        {
            // The read order must match the order in which the file was written: module header,
            // then graphics, fonts, actors and scenes, each section preceded by its name and
            // count.
            Module module = new Module();
            module.BinaryDeserialize(input);
            
            // Graphics
            {
                // All textures are stored in a block before the graphic records, and texture i
                // belongs to graphic i, so both loops use the same count.
                int sectionCount = ReadSectionCount(input, "GRAPHICS");
                Texture2D[] textures = new Texture2D[sectionCount];

                // Texture2D cannot be read inside the deserialize of Graphic/GraphicFont because the
                // serialization of the module blows up. This reads off the textures from the file and
                // then assigns them directly to the graphics/graphic fonts later.
                for (int i = 0; i < sectionCount; ++i)
                {
                    textures[i] = input.ReadObject<Texture2D>();
                }

                for (int i = 0; i < sectionCount; ++i)
                {
                    Graphic graphic = new Graphic(module);
                    graphic.BinaryDeserialize(input);
                    graphic.Texture = textures[i];

                    module.Graphics.Add(graphic);
                }
            }

            // Fonts
            {
                int sectionCount = ReadSectionCount(input, "FONTS");
                for (int i = 0; i < sectionCount; ++i)
                {
                    GraphicFont font = new GraphicFont(module);
                    font.BinaryDeserialize(input);
                    module.Fonts.Add(font);
                }
            }
            
            // Actors
            {
                int sectionCount = ReadSectionCount(input, "ACTORS");
                for (int i = 0; i < sectionCount; ++i)
                {
                    string actorName = input.ReadString();
                    string actorBaseType = input.ReadStringNullAware();
                    // The base type name may be null; the engine helper is called with the actor
                    // name as its fallback.
                    Actor actor = Engine.CreateActorFromBaseTypeWithFallback(actorBaseType, actorName);
                    actor.BinaryDeserialize(input);
                    module.Actors.Add(actor);
                }
            }

            // Scenes
            {
                int sectionCount = ReadSectionCount(input, "SCENES");
                for (int i = 0; i < sectionCount; ++i)
                {
                    string sceneBaseType = input.ReadStringNullAware();

                    Scene scene = null;
                    // If the scene has no type, it must have derived from scene (since scene cannot be null)
                    if (String.IsNullOrEmpty(sceneBaseType))
                    {
                        scene = new Scene();
                    }
                    else
                    {
                        scene = Engine.CreateSceneFromBaseType(sceneBaseType);
                        // if the derived scene object could not be resolved, then fallback to creating a scene (this will
                        // mean the derived scene logic will not be available)
                        if (scene == null)
                        {
                            scene = new Scene();
                        }
                    }
                    // Deserialization must still run on the fallback Scene, or the rest of the
                    // stream would be read out of step.
                    scene.BinaryDeserialize(input);
                    module.Scenes.Add(scene);
                }
            }

            return module;
        }

        /// <summary>
        /// Reads the expected header for a section, returning the section count.
        /// If the header does not match what is expected, an InvalidOperationException
        /// is thrown.
        /// </summary>
        public int ReadSectionCount(ContentReader input, string expectedSectionName)
        {
            string sectionHeader = input.ReadString();
            // A header mismatch means the stream is out of step or is a different layout, so
            // reading stops with an exception instead of producing wrong data.
            if (sectionHeader != expectedSectionName)
            {
                throw new InvalidOperationException(
                    "Unexpected data when reading section header. Expected section: " +
                    expectedSectionName + ", but got: " + sectionHeader);
            }

            return input.ReadInt32();
        }
    }
}
