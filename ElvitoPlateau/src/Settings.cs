/*
 * Keeps application settings as string key/value pairs and converts typed values to and from
 * strings. Named properties cover a few general flags stored under slash-separated keys. Values
 * are saved as an XML file at the general settings location, and Load merges the file into the
 * current entries rather than replacing them, so defaults set in the constructor remain for keys
 * the file lacks.
 */
using System;
using System.Collections.Generic;
using Elvito.Jade;
using Elvito.Emerald;

namespace Elvito.Plateau
{
	public sealed class Settings
	{
		const string settingMinimizeToTray = "General/MinimizeToTray";
		const string settingShowSplashScreen = "General/ShowSplashScreen";
		const string settingShowTipsOnStartup = "General/ShowTipsOnStartup";
		const string settingShowHelpBrowserOnStart = "General/ShowHelpBrowserOnStart";

		private SerializableDictionary<string, string> memberItems = new SerializableDictionary<string, string>();

		/// <summary>
		/// The flags are written through their setters, so their keys hold "True" or "False" before
		/// any file is loaded.
		/// </summary>
		internal Settings(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
			this.MinimizeToTray = false;
			this.ShowSplashScreen = true;
			this.ShowTipsOnStartup = true;
			this.ShowHelpBrowserOnStart = true;
		}

		public PlateauConfiguration Configuration
		{
			get;
			private set;
		}

		/// <summary>
		/// A missing key reads as an empty string instead of throwing; the setter adds a new entry
		/// or overwrites an existing one.
		/// </summary>
		public string this[string key]
		{
			get
			{
				if (Items.ContainsKey(key))
				{
					return Items[key];
				}

				return string.Empty;
			}
			set
			{
				Items[key] = value;
			}
		}

		internal SerializableDictionary<string, string> Items
		{
			get
			{
				return this.memberItems;
			}
		}

		public bool MinimizeToTray
		{
			get
			{
				return this.GetBool(Settings.settingMinimizeToTray);
			}
			set
			{
				this.Set(Settings.settingMinimizeToTray, value);
			}
		}

		public bool ShowSplashScreen
		{
			get
			{
				return this.GetBool(Settings.settingShowSplashScreen);
			}
			set
			{
				this.Set(Settings.settingShowSplashScreen, value);
			}
		}

		public bool ShowTipsOnStartup
		{
			get
			{
				return this.GetBool(Settings.settingShowTipsOnStartup);
			}
			set
			{
				this.Set(Settings.settingShowTipsOnStartup, value);
			}
		}

		public bool ShowHelpBrowserOnStart
		{
			get
			{
				return this.GetBool(Settings.settingShowHelpBrowserOnStart);
			}
			set
			{
				this.Set(Settings.settingShowHelpBrowserOnStart, value);
			}
		}

		public void Set(string key, string value)
		{
			this[key] = value;
		}

		public void Set(string key, int value)
		{
			this.Set(key, value.ToString());
		}

		/// <summary>
		/// bool.ToString gives "True" or "False", which GetBool parses back.
		/// </summary>
		public void Set(string key, bool value)
		{
			this.Set(key, value.ToString());
		}

		public void Set(string key, short value)
		{
			this.Set(key, value.ToString());
		}

		/// <summary>
		/// This and GetDecimal both use the current culture, so a value written under one decimal
		/// separator may fail to parse under another.
		/// </summary>
		public void Set(string key, decimal value)
		{
			this.Set(key, value.ToString());
		}

		public string GetString(string key)
		{
			return this[key];
		}

		/// <summary>
		/// A missing key yields an empty string, and Convert.ToBoolean throws FormatException on
		/// it; the same applies to the numeric getters below.
		/// </summary>
		public bool GetBool(string key)
		{
			return Convert.ToBoolean(this[key]);
		}

		public int GetInt(string key)
		{
			return Convert.ToInt32(this[key]);
		}

		public short GetShort(string key)
		{
			return Convert.ToInt16(this[key]);
		}

		public decimal GetDecimal(string key)
		{
			return Convert.ToDecimal(this[key]);
		}

		public void Save(string fileName)
		{
			Serialize.SerializeToXmlFile(fileName, Items);
		}

		public void Save()
		{
			this.Save(this.Configuration.GetPath(ApplicationLocations.GeneralSettings));
		}

		/// <summary>
		/// Each entry in the file overwrites the matching key, and keys absent from the file keep
		/// their values. Nothing changes when Available() does not hold for the deserialized
		/// result.
		/// </summary>
		public void Load(string fileName)
		{
			SerializableDictionary<string, string> loadedSettings =
				Serialize.DeserializeFromXmlFile<SerializableDictionary<string, string>>(fileName);

			if (loadedSettings.Available())
			{
				foreach (KeyValuePair<string, string> setting in loadedSettings)
				{
					this.memberItems[setting.Key] = setting.Value;
				}
			}
		}

		public void Load()
		{
			this.Load(this.Configuration.GetPath(ApplicationLocations.GeneralSettings));
		}
	}
}
