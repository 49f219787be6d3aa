/*
 * Carries the URL of a clicked about-box link to LinkClicked subscribers; it is fixed when the
 * object is built.
 */
using System;
using Elvito.Emerald;
namespace Elvito.Plateau
{
	public class AboutLinkClickedEventArgs : EventArgs
	{
		private string memberUrl;
		public AboutLinkClickedEventArgs(string url)
		{
			this.memberUrl = url;
		}

		public string Url
		{
			get
			{
				return this.memberUrl;
			}
		}
	}
}
