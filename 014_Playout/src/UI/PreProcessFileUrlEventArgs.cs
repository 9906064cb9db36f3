using System;
namespace Playout.UI
{
	/// <summary>
	/// This class contains the event arguments needed during the PreProcessFileUrlEvent.
	/// </summary>
	public class PreProcessFileUrlEventArgs:EventArgs
	{
		private string url;
		
		/// <summary>
		/// Returns the original url of the media.
		/// </summary>
		public string Url
		{
			get
			{
				return url;
			}
		}

		private string newUrl;
		
		/// <summary>
		/// Gets or sets the new url of the media.
		/// </summary>
		public string NewUrl
		{
			get
			{
				return newUrl;
			}
			set
			{
				newUrl = value;
			}
		}

		/// <summary>
		/// Constructs an instance of PreProcessFileUrlEventArgs.
		/// </summary>
		/// <param name="url">Url of the source media file</param>
		public PreProcessFileUrlEventArgs(string url)
		{
			this.url=url;
			// NewUrl starts equal to Url, so a handler that sets nothing leaves the media address
			// unchanged.
			newUrl=url;
		}

	}
}
