using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

namespace Elvito.Jade {
	/// <summary>
	/// Small helpers that fit nowhere else.
	/// </summary>
	public static class Miscellaneous {
		/// <summary>
		/// Returns the handler attached to an event of a component (null when there is none), read
		/// from the component's protected event list.
		/// </summary>
		/// <remarks>
		/// The key field of the event differs by runtime: ToolStripItem.EventClick on .NET Framework,
		/// ToolStripItem.ClickEvent on Mono. All the usual spellings are tried.
		/// </remarks>
		public static Delegate GetSingleEventHandler(object component, string eventName) {
			EventHandlerList list = (EventHandlerList)typeof(Component)
				.GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic)
				.GetValue(component, null);
			string[] names = { "Event" + eventName, eventName + "Event", "EVENT_" + eventName.ToUpperInvariant() };
			for (Type type = component.GetType(); type != null; type = type.BaseType) {
				foreach (string name in names) {
					FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					if (field != null)
						return list[field.GetValue(null)];
				}
			}
			return null;
		}

		/// <summary>
		/// Opens the address in the browser. Nothing happens for an empty address or when no
		/// browser can be started.
		/// </summary>
		public static void GotoWebsite(string url) {
			if (string.IsNullOrEmpty(url))
				return;
			try {
				Process.Start(url);
			}
			catch {
			}
		}

		/// <summary>
		/// Disposes the item when there is one and sets the reference to null.
		/// </summary>
		public static void CleanDispose<T>(ref T item) where T : class, IDisposable {
			if (item != null)
				item.Dispose();
			item = null;
		}
	}
}
