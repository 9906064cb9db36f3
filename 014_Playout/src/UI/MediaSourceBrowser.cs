namespace Playout.UI
{
	#region using directives
	using System;
	using System.Windows.Forms;
	#endregion

	/// <summary>
	/// Base class for user controls that browse media sources.
	/// </summary>
	public abstract class MediaSourceBrowser : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Returns true if user control has already been initialized.
		/// </summary>
        public abstract bool IsInitialized
        {
            get;
        }

		/// <summary>
		/// Initializes the user control needang mediaserver.
		/// </summary>
		/// <returns>true if successfull.</returns>
		public abstract bool Initialize();

        /// <summary>
        /// Serve as an implementation of preprocess event.
        /// </summary>
        public abstract event EventHandler<PreProcessFileUrlEventArgs> PreProcessFileUrl;
     
		/// <summary>
		/// Gets or sets the header of the treenodes for this control in drag and drop operations
		/// </summary>
        public abstract string DragHeader
        {
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the text of the control.
        /// </summary>
        public new string Text
        {
            // Hides the inherited Text but stores into the same base property, so reading it
            // through a Control reference gives the same value.
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
    }
}
