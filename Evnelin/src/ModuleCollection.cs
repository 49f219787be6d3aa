using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// Defines a specific instance of ModuleCollection.
    /// </summary>
    public class ModuleCollection : IEnumerable<Module>, IEnumerable
    {
        /// <summary>
        /// Modules are kept in draw and update order: index 0 is processed first.
        /// </summary>
        private EvnelinGame memberGame;
        private List<Module> modules = new List<Module>();

        /// <summary>
        /// Creates a new ModuleCollection instance and references it to the specified EvnelinGame object.
        /// </summary>
        public ModuleCollection(EvnelinGame game)
        {
            // In design mode a null game is accepted, so Game and the methods that use it can meet
            // a null game there.
            if (!Engine.memberDesignMode)
                if (game == null)
                    throw new EvnelinException("Game cannot be null when creating a new ModuleCollection.");

            this.memberGame = game;
        }

        /// <summary>
        /// Gets the EvnelinGame object this ModuleCollection is referenced by.
        /// </summary>
        [Browsable(false)]
        public EvnelinGame Game
        {
            get { return this.memberGame; }
        }

        /// <summary>
        /// Returns the first Module in the collection with the matching name, or a null reference if none.
        /// </summary>
        public Module this[string name]
        {
            // Exact, case-sensitive match; when names repeat, the earliest module wins.
            get
            {
                for (int i = 0; i < this.modules.Count; i++)
                    if (this.modules[i].Name == name)
                        return this.modules[i];

                return null;
            }
        }

        /// <summary>
        /// Returns the Module at the specified position in the collection.
        /// </summary>
        public Module this[int index]
        {
            get
            {
                return this.modules[index];
            }
        }

        /// <summary>
        /// Adds the specified module to the collection. This method is Design-Time only and throws an exception if called under normal circumstances.
        /// </summary>
        public void Add(Module module)
        {
            // Outside design mode modules enter only through Load, which also references them and
            // loads their scenes.
            if (!Engine.memberDesignMode)
                throw new EvnelinException("This method is for Design-Time execution only. Please use Load instead.");

            this.modules.Add(module);
        }

        /// <summary>
        /// Removes the specified module from the collection. This method is Design-Time only and throws an exception if called under normal circumstances.
        /// </summary>
        /// <param name="module"></param>
        public void Remove(Module module)
        {
            if (!Engine.memberDesignMode)
                throw new EvnelinException("This method is for Design-Time execution only. Please use Unload instead.");

            this.modules.Remove(module);
        }

        /// <summary>
        /// Clears the collection of all Modules. This method is Design-Time only and throws an exception if called under normal circumstances.
        /// </summary>
        public void Clear()
        {
            if (!Engine.memberDesignMode)
                throw new EvnelinException("This method is for Design-Time execution only. Please use Unload instead.");

            this.modules.Clear();
        }

        /// <summary>
        /// Loads the specified Module by asset name, immediately adds it to the collection, automatically hooks up all references using all engine defaults, and returns a reference to it when successful.
        /// </summary>
        public Module Load(string assetName)
        {
            return Load(assetName, true, false,true,true);
        }
        /// <summary>
        /// Loads the specified Module by asset name, and returns a reference to it when successful. The optional parameters can affect when the GC should be invoked after this method call, or whether to hook up all references and load all Scenes automatically upon completion in the specified order.
        /// </summary>
        public Module Load(string assetName, bool hookupReferences, bool collect, bool load, bool addToModules)
        {
            // Add, Reference, LoadAll and Collect run in this order; with addToModules false the
            // module is returned but never listed, so name lookups here will not find it.
            Module result = this.Game.Content.Load<Module>(assetName);

            if (addToModules)
            {
                this.modules.Add(result);
            }

            if (hookupReferences)
                result.Reference(this.Game);

            if (load)
                result.Scenes.LoadAll();

            if (collect)
                System.GC.Collect();

            return result;
        }
        /// <summary>
        /// Immediately unloads and removes the first Module found matching the specified name.
        /// </summary>
        /// <param name="moduleName"></param>
        public void Unload(string moduleName)
        {
            // Scenes are unloaded before Release and Dereference; the name is looked up again for
            // each step, so the same first match is used each time.
            this[moduleName].Scenes.Unload();
            this[moduleName].Release();
            this[moduleName].Dereference();

            this.modules.Remove(this[moduleName]);
        }
        /// <summary>
        /// Returns true if there is a Module object matching the specified moduleName.
        /// </summary>
        public bool Contains(string moduleName, bool caseInsensitive)
        {
            for (int i = 0; i < this.modules.Count; i++)
                if (caseInsensitive)
                {
                    if (this.modules[i].Name.ToLower() == moduleName.ToLower())
                        return true;
                }
                else
                {
                    if (this.modules[i].Name == moduleName)
                        return true;
                }

            return false;
        }
        /// <summary>
        /// Moves the specified item to the end of the collection, making it the last entity to be drawn/updated.
        /// </summary>
        public void BringToFront(Module item)
        {
            this.modules.Remove(item);
            this.modules.Add(item);
        }
        /// <summary>
        /// Moves the specified item to the first position in the collection, making it the first entity to be drawn/updated.
        /// </summary>
        public void SendToBack(Module item)
        {
            this.modules.Remove(item);
            this.modules.Insert(0, item);
        }
        /// <summary>
        /// Moves the specified item up one position in the collection, causing it to be updated/drawn before the entity it replaced.
        /// </summary>
        public void MoveUp(Module item)
        {
            int idx = this.modules.IndexOf(item);

            if (idx == 0)
                return;

            Module previous = this.modules[idx - 1];
            this.modules[idx - 1] = item;
            this.modules[idx] = previous;
        }
        /// <summary>
        /// Moves the specified item down one position in the collection, causing it to be updated/drawn after the entity it replaced.
        /// </summary>
        public void MoveDown(Module item)
        {
            int idx = this.modules.IndexOf(item);

            // The last item stays where it is, and so does an item not in the list.
            if (idx < 0 || idx == this.modules.Count - 1)
                return;

            Module next = this.modules[idx + 1];
            this.modules[idx + 1] = item;
            this.modules[idx] = next;
        }
        /// <summary>
        /// Calls Draw on all modules in the collection.
        /// </summary>
        public void Draw(UpdateState state)
        {
            for (int i = 0; i < this.modules.Count; i++)
                this.modules[i].Draw(state);
        }
        /// <summary>
        /// Calls Update on all modules in the collection.
        /// </summary>
        public void Update(UpdateState state)
        {
            for (int i = 0; i < this.modules.Count; i++)
                this.modules[i].Update(state);
        }

        /// <summary>
        /// Releases the memory used by graphics resources in all of the referenced modules. Typically used to save memory from unused textures, etc.
        /// </summary>
        public void ReleaseAllGraphics()
        {
            foreach (Module module in this.modules)
                module.Graphics.Release();
        }

        /// <summary>
        /// Automatically hooks up all references, and optionally loads all scenes, for all modules in the collection.
        /// </summary>
        public void ReferenceAll(bool load)
        {
            // References are hooked up in two full passes over the same list.
            foreach (Module module in this.modules)
                module.Reference(this.Game);
            foreach (Module module in this.modules)
                module.Reference(this.Game);

            if (load)
                foreach (Module module in this.modules.ToArray())
                    module.Scenes.LoadAll();
        }
        public Graphic FindGraphic(string name)
        {
            if (name == null)
                return null;

            Graphic result;
            // TrimStart drops every leading '@', but the removed length counts only one, so names
            // with several leading '@' give a shifted key.
            if (name.StartsWith("@"))
            {
                string moduleName = Utility.StringUpto(name.TrimStart(new char[] { '@' }), "\\");
                // With a '@' prefix but no module part, the lookup returns null and never searches
                // all modules.
                if (moduleName != null && moduleName.Length > 0)
                {
                    foreach (Module module in this.modules)
                        if (module.Name == moduleName && module.Graphics.dictionary.TryGetValue(name.Remove(0, moduleName.Length + 2), out result))
                            return result;
                }
            }
            else
            {
                foreach (Module module in this.modules)
                    if (module.Graphics.dictionary.TryGetValue(name, out result))
                        return result;
            }

            return null;
        }
        public GraphicFont FindFont(string name)
        {
            if (name == null)
                return null;

            GraphicFont result;
            if (name.StartsWith("@"))
            {
                string moduleName = Utility.StringUpto(name.TrimStart(new char[] { '@' }), "\\");
                if (moduleName != null && moduleName.Length > 0)
                {
                    foreach (Module module in this.modules)
                        if (module.Name == moduleName)
                            return module.Fonts[name.Remove(0, moduleName.Length + 2)];
                }
            }
            else
            {
                foreach (Module module in this.modules)
                {
                    result = module.Fonts[name];
                    if (result != null)
                        return result;
                }
            }

            return null;
        }
        public Actor FindActor(string name)
        {
            if (name == null)
                return null;

            Actor result;
            if (name.StartsWith("@"))
            {
                string moduleName = Utility.StringUpto(name.TrimStart(new char[] { '@' }), "\\");
                if (moduleName != null && moduleName.Length > 0)
                {
                    foreach (Module module in this.modules)
                        if (module.Name == moduleName)
                            return module.Actors[name.Remove(0, moduleName.Length + 2)];
                }
            }
            else
            {
                foreach (Module module in this.modules)
                {
                    result = module.Actors[name];
                    if (result != null)
                        return result;
                }
            }

            return null;
        }
        public Scene FindScene(string name)
        {
            if (name == null)
                return null;

            Scene result;
            if (name.StartsWith("@"))
            {
                string moduleName = Utility.StringUpto(name.TrimStart(new char[] { '@' }), "\\");
                if (moduleName != null && moduleName.Length > 0)
                {
                    foreach (Module module in this.modules)
                        if (module.Name == moduleName)
                            return module.Scenes[name.Remove(0, moduleName.Length + 2)];
                }
            }
            else
            {
                foreach (Module module in this.modules)
                {
                    result = module.Scenes[name];
                    if (result != null)
                        return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns an enumerator that iterates of the collection.
        /// </summary>
        public IEnumerator<Module> GetEnumerator()
        {
            return this.modules.GetEnumerator();
        }
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.modules.GetEnumerator();
        }
    }
}
