using System;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.ComponentModel;
using System.Globalization;

namespace Evnelin
{
    /// <summary>
    /// Static class responsible for a number of engine level operations and settings.
    /// </summary>
    public static class Engine
    {
        #region Design Time Type Cache

        internal static TypeCollection memberLayerPrimitiveTypes = new TypeCollection();

        private static TypeCollection memberActorTypes = new TypeCollection();

        /// <summary>
        /// Keyed by the baseType string exactly as passed in, before trimming, so "A,B" and "A, B"
        /// are cached separately. An entry is added only after an instance has been created
        /// successfully.
        /// </summary>
        private static Dictionary<String, Type> memberDynamicActorTypeCache = new Dictionary<String, Type>();
        private static Dictionary<String, Type> memberDynamicSceneTypeCache = new Dictionary<String, Type>();

        public static TypeCollection LayerPrimitiveTypes { get { return memberLayerPrimitiveTypes; } }

        public static TypeCollection ActorTypes { get { return memberActorTypes; } }

        public static Dictionary<String, Type> DynamicActorTypeCache { get { return memberDynamicActorTypeCache; } }

        public static Dictionary<String, Type> DynamicSceneTypeCache { get { return memberDynamicSceneTypeCache; } }
       
        private static TypeCollection memberControllerTypes = new TypeCollection();
       
        public static TypeCollection ControllerTypes { get { return memberControllerTypes; } }

        private static TypeCollection memberLayerEffectTypes = new TypeCollection();

        public static TypeCollection LayerEffectTypes { get { return memberLayerEffectTypes; } }

        /// <summary>
        /// This is set when the engine is running in the editor.
        /// </summary>
        internal static Boolean memberDesignMode = false;
        /// <summary>
        /// INTERNAL USE ONLY. Used to toggle design time mode in the editor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Boolean DesignMode { get { return memberDesignMode; } set { memberDesignMode = value; } }

        private static GraphicsDevice memberDesignerGraphicsDevice;
        /// <summary>
        /// INTERNAL USE ONLY. The graphics device shared by the editor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static GraphicsDevice DesignerGraphicsDevice { get { return memberDesignerGraphicsDevice; } }

        /// <summary>
        /// Draw bones when rendering sprites.
        /// </summary>
        internal static Boolean memberShowBones = false;
        /// <summary>
        /// Draw bones when rendering sprites.
        /// </summary>
        public static Boolean ShowBones { get { return memberShowBones; } set { memberShowBones = value; } }

        /// <summary>
        /// Draw debug layout lines in DEBUG mode.
        /// </summary>
        internal static Boolean memberShowDebugLayoutLines = false;
        /// <summary>
        /// Draw debug layout lines in DEBUG mode.
        /// </summary>
        public static Boolean ShowDebugLayoutLines { get { return memberShowDebugLayoutLines; } set { memberShowDebugLayoutLines = value; } }

        /// <summary>
        /// Show geometry when rendering in DEBUG mode
        /// </summary>
        internal static Boolean memberShowGeometry = false;
        /// <summary>
        /// Show geometry when rendering in DEBUG mode
        /// </summary>
        public static Boolean ShowGeometry { get { return memberShowGeometry; } set { memberShowGeometry = value; } }

        internal static Boolean memberShowTitleSafeArea = false;
        public static Boolean ShowTitleSafeArea { get { return memberShowTitleSafeArea; } set { memberShowTitleSafeArea = value; } }

        /// <summary>
        /// Pre-reservation of bookkeeping space for constant re-use.
        /// </summary>
        internal static Capacities memberCapacities = new Capacities();
        /// <summary>
        /// Pre-reservation of bookkeeping space for constant re-use.
        /// </summary>
        public static Capacities Capacities { get { return memberCapacities; } }

        /// <summary>
        /// There is no setter. GetStructuralVersion falls back to this value when a document has no
        /// Module root.
        /// </summary>
        private static Int32 memberModuleStructureVersion = 1;

        /// <summary>
        /// INTERNAL USE ONLY. This property returns the current processing version of module documents for deserialization compat.
        /// </summary>
        public static Int32 ModuleStructureVersion { get { return memberModuleStructureVersion; } }

        private static Boolean memberForceReach = false;
       
        public static Boolean ForceReach { get { return memberForceReach; } set { memberForceReach = value; } }

        internal static DepthFormat memberRenderTargetDepthFormat = DepthFormat.None;

        /// <summary>
        /// Gets or Sets the depth format of ALL user created rendertargets.
        /// </summary>
        public static DepthFormat RenderTargetDepthFormat { get { return memberRenderTargetDepthFormat; } set { memberRenderTargetDepthFormat = value; } }

        #endregion

        #region Static Initialize

        /// <summary>
        /// Registers the built-in actor and layer primitive types. ActorCollection.ReadXml resolves
        /// element names only against ActorTypes, so other actor types must be added there before
        /// loading.
        /// </summary>
        static Engine()
        {
            memberActorTypes.Add(typeof(TextActor));
            memberActorTypes.Add(typeof(SpriteActor));

            memberLayerPrimitiveTypes.Add(typeof(LayerLine));
            memberLayerPrimitiveTypes.Add(typeof(LayerRectangle));
            memberLayerPrimitiveTypes.Add(typeof(LayerCircle));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Names are matched exactly and are case-sensitive. An unknown name returns null rather
        /// than throwing, so callers must check the result.
        /// </summary>
        public static LayerPrimitive CreateLayerPrimitive(String name)
        {
            switch (name)
            {
                case "LayerLine":
                    return new LayerLine();
                case "LayerRectangle":
                    return new LayerRectangle();
                case "LayerCircle":
                    return new LayerCircle();
            }
            return null;
        }

        /// <summary>
        /// INTERNAL USE ONLY. This method is used to create actor instances that have custom base types specified
        /// via the editor, falling back to a built-in actor type when no base type is given.
        /// </summary>
        public static Actor CreateActorFromBaseTypeWithFallback(String baseType, String fallbackType)
        {
            Actor existingActor = null;

            // With no base type, the fallback alone picks the class. Any fallback other than
            // SpriteActor or TextActor throws.
            if (String.IsNullOrEmpty(baseType))
            {
                switch (fallbackType)
                {
                    case "SpriteActor":
                        return new SpriteActor();
                    case "TextActor":
                        return new TextActor();
                }
                throw new EvnelinException("Invalid fallback type: {0}", fallbackType);
            }

            existingActor = Engine.CreateActorFromBaseType(baseType);
            // Here the fallback only checks that the custom type derives from it. An unrecognised
            // fallback name skips the check, and the custom actor is returned as is.
            switch (fallbackType)
            {
                case "SpriteActor":
                    if (!(existingActor is SpriteActor))
                        throw new EvnelinException("Could not convert Base Type: {0} - to {1}. Make sure you are inheriting from the correct base.", baseType, fallbackType);
                    break;
                case "TextActor":
                    if (!(existingActor is TextActor))
                        throw new EvnelinException("Could not convert Base Type: {0} - to {1}. Make sure you are inheriting from the correct base.", baseType, fallbackType);
                    break;
            }

            return existingActor;
        }

        /// <summary>
        /// INTERNAL USE ONLY. This method is used to create actor instances that have custom base types specified
        /// via the editor.
        /// </summary>
        /// <param name="baseType"></param>
        /// <returns></returns>
        public static Actor CreateActorFromBaseType(String baseType)
        {
            Actor actor = null;

            Type existingType;
            // A cache hit skips parsing and validation, and constructor exceptions on this path
            // are not wrapped in EvnelinException. A null baseType throws ArgumentNullException
            // from this lookup.
            if (memberDynamicActorTypeCache.TryGetValue(baseType, out existingType))
                return (Actor)Activator.CreateInstance(existingType);

            // Expects exactly "AssemblyName, Full.Type.Name". Any other number of commas is
            // rejected, e.g. an assembly name that carries Version and Culture parts.
            String[] tokens = baseType.Split(new Char[] { ',' });
            if (tokens == null || tokens.Length != 2)
                throw new EvnelinException("You must specify both assembly name and type fully qualified for BaseType hookup. e.g. 'MyGame.Namespace, MyGame.Namespace.MyActor'.");

            // Remove leading and trailing spaces.
            tokens[0] = tokens[0].Trim();
            tokens[1] = tokens[1].Trim();

            Assembly assembly = null;
            try
            {
                assembly = Assembly.Load(tokens[0]);
            }
            catch
            {
                throw new EvnelinException("Unable to load the assembly: {0}. Please make sure this is available at runtime.", tokens[0]);
            }

            // Assembly.GetType returns null rather than throwing when the name is not found, hence
            // the explicit check.
            Type actorType = assembly.GetType(tokens[1]);
            if (actorType == null)
                throw new EvnelinException("Unable to find custom actor type: {0}", baseType);

            try
            {
                // The cast is inside the try, so a type that does not derive from Actor is
                // reported through the same wrapped exception as a constructor that throws.
                actor = (Actor)Activator.CreateInstance(actorType);
                memberDynamicActorTypeCache[baseType] = actorType;
            }
            catch (Exception e)
            {
                throw new EvnelinException("Unable to create actor of type: {0}. Make sure your Actor class inherits from an actor base type, e.g. SpriteActor. Also make sure you have a parameterless constructor and that your constructor is not throwing.", e, baseType);
            }

            return actor;
        }

        /// <summary>
        /// INTERNAL USE ONLY. This method is used to create scene instances that have custom base types specified
        /// via the editor.
        /// </summary>
        /// <param name="baseType"></param>
        /// <returns></returns>
        public static Scene CreateSceneFromBaseType(String baseType)
        {
            // Mirrors CreateActorFromBaseType using the scene cache. The same parsing, caching and
            // null-key rules apply.
            Scene scene = null;

            Type existingType;
            if (memberDynamicSceneTypeCache.TryGetValue(baseType, out existingType))
                return (Scene)Activator.CreateInstance(existingType);

            String[] tokens = baseType.Split(new Char[] { ',' });
            if (tokens == null || tokens.Length != 2)
                throw new EvnelinException("You must specify both assembly name and type fully qualified for BaseType hookup. e.g. 'MyGame.Namespace, MyGame.Namespace.MyScene'.");

            // Remove leading and trailing spaces.
            tokens[0] = tokens[0].Trim();
            tokens[1] = tokens[1].Trim();

            Assembly assembly = null;
            try
            {
                assembly = Assembly.Load(tokens[0]);
            }
            catch
            {
                throw new EvnelinException("Unable to load the assembly: {0}. Please make sure this is available at runtime.", tokens[0]);
            }

            Type sceneType = assembly.GetType(tokens[1]);
            if (sceneType == null)
                throw new EvnelinException("Unable to find custom scene type: {0}", baseType);

            try
            {
                scene = (Scene)Activator.CreateInstance(sceneType);
                memberDynamicSceneTypeCache[baseType] = sceneType;
            }
            catch (Exception e)
            {
                throw new EvnelinException("Unable to create scene of type: {0}. Make sure your Scene class inherits from Evnelin.Scene.", e, baseType);
            }

            return scene;
        }

        /// <summary>
        /// This method gets the current structural version of this document.
        /// </summary>
        public static Int32 GetStructuralVersion(XmlElement xmlNodeInDocument)
        {
            // The version is read from the document root, whichever element is passed in. A Module
            // root without a StructureVersion attribute counts as 0, and a non-numeric value makes
            // Int32.Parse throw FormatException.
            XmlDocument doc = xmlNodeInDocument.OwnerDocument;
            XmlElement moduleElement = doc.SelectSingleNode("/Module") as XmlElement;
            if (moduleElement != null)
            {
                String structVersion = moduleElement.GetAttribute("StructureVersion");
                if (!String.IsNullOrEmpty(structVersion))
                    return Int32.Parse(structVersion, CultureInfo.InvariantCulture);
                return 0;
            }

            // We don't know!
            return Engine.ModuleStructureVersion;
        }

        /// <summary>
        /// INTERNAL USE ONLY. This method causes the engine to setup to run in the editor. e.g. a shared device context is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void SetupDesigner(GraphicsDevice graphicsDevice)
        {
            // DesignerGraphicsDevice has no setter, so this is the only place it is assigned.
            // Design mode is switched on in the same step.
            memberDesignMode = true;
            memberDesignerGraphicsDevice = graphicsDevice;
        }

        #endregion
    }
}
