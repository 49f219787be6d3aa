/*
 * Pairs a caption with the Type of the options page it names.
 */
using System;

namespace Elvito.Plateau
{
	public class OptionsPage
	{
		public string Text
		{
			get;
			set;
		}

		public Type Type
		{
			get;
			set;
		}
	}
}
