/*
 * Maps a type to one registered service object and returns it through IServiceProvider.
 */
using System;
using System.Collections.Generic;

namespace PixelArtWhiteboard
{
	public class ServiceContainer : IServiceProvider
	{
		public void AddService<T>(T service)
		{
			// Keyed by the generic T, not the runtime type. Registering the same T twice throws.
			services.Add(typeof(T), service);
		}

		public object GetService(Type serviceType)
		{
			object service;
			// An unregistered type returns null.
			services.TryGetValue(serviceType, out service);
			return service;
		}

		Dictionary<Type, object> services = new Dictionary<Type, object>();
	}
}
