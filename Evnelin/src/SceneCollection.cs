namespace Evnelin {
	/// <summary>
	/// Represents a collection child entities inside a module.
	/// </summary>
	[System.Serializable]
	public class SceneCollection : BaseEntityCollection<Scene, Module> {
		/// <summary>
		/// Constructs a new instance of the SceneCollection type.
		/// </summary>
		/// <param name="parent"></param>
		public SceneCollection(Module parent) : base(parent) {
		}
		/// <summary>
		/// Updates all child entities.
		/// </summary>
		/// <param name="state"></param>
		public virtual void Update(UpdateState state) {
			// Count is read on every pass, so a scene added during an update is visited in the
			// same frame.
			for (int i = 0; i < this.Count; i++) {
				if (this[i].memberEnabled) {
					this[i].Update(state);
				}
			}
		}
		/// <summary>
		/// Draws all child entities.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="allowDebugRender"></param>
		public virtual void Draw(UpdateState state, bool allowDebugRender) {
			for (int i = 0; i < this.Count; i++) {
				// Only visible scenes draw; a disabled scene that is still visible keeps drawing
				// but is not updated.
				if (this[i].memberVisible) {
					this[i].Draw(state, allowDebugRender);
				}
			}
		}
		/// <summary>
		/// Loads all child entities.
		/// </summary>
		internal void LoadAll() {
			for (int i = 0; i < this.Count; i++) {
				// Properties are refreshed before Load so each scene loads with current values.
				this[i].RefreshProperties();
				this[i].Load();
			}
		}
		/// <summary>
		/// Unloads all child entities.
		/// </summary>
		internal void Unload() {
			for (int i = 0; i < this.Count; i++) {
				this[i].Unload();
			}
		}
		/// <summary>
		/// References the specified game engine and module in all child entities.
		/// </summary>
		/// <param name="game"></param>
		/// <param name="module"></param>
		public void Reference(EvnelinGame game, Module module) {
			// The collection's own parent is replaced before the scenes are referenced, so the
			// collection and every scene end up pointing at the same module.
			this.memberParent = module;

			for (int i = 0; i < this.Count; i++) {
				this[i].Reference(game, module);
			}
		}
		/// <summary>
		/// Dereference all child entities.
		/// </summary>
		public void Dereference() {
			// Clearing the parent here leaves the collection detached even if a scene's
			// Dereference throws.
			this.memberParent = null;

			for (int i = 0; i < this.Count; i++) {
				this[i].Dereference();
			}
		}
		/// <summary>
		/// Sets the parent of the specified child entity.
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="parent"></param>
		internal override void SetParent(Scene entity, Module parent) {
			entity.memberParent = parent;
		}
	}
}
