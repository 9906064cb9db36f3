using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomDialogs
{
    /// <summary>
    /// Crea y controla una ventana con simple apariencia de SplashScreen.
    /// </summary>
    public class SplashScreen : IDisposable
    {
        private SplashDialog dlg;

        /// <summary>
        /// The Program version label.
        /// </summary>
        public string ProgramVersion
        {
            get { return dlg.ProgramVersion; }
            set { dlg.ProgramVersion = value; }
        }

        /// <summary>
        /// Background image of splash form.
        /// </summary>
        public Image BackgroundImage
        {
            get { return dlg.BackgroundImage; }
            set { dlg.BackgroundImage = value; }
        }

        /// <summary>
        /// Background image layout of splash form.
        /// </summary>
        public ImageLayout BackgroundImageLayout
        {
            get { return dlg.BackgroundImageLayout; }
            set { dlg.BackgroundImageLayout = value; }
        }

        /// <summary>
        /// Actualiza la información sobre el progreso.
        /// </summary>
        /// <param name="current"></param>
        /// <param name="upperBound"></param>
        /// <param name="message"></param>
        public void UpdateProgressInfo(int current, int upperBound, string message)
        {
            dlg.UpdateProgressInfo(current, upperBound, message);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDialogs.SplashScreen"/> class.
        /// </summary>
        public SplashScreen()
        {
            // The dialog is created here but stays hidden until Show is called. The properties
            // above pass straight through to it.
            this.dlg = new SplashDialog();
        }

        /// <summary>
        /// Muestra el SplashScreen con un padre específico.
        /// </summary>
        /// <param name="owner">El padre de la ventana</param>
        public void Show(IWin32Window owner)
        {
            // Refresh paints the window at once, so it appears even while the calling thread stays
            // busy loading and does not process messages.
            dlg.Show(owner);
            dlg.Refresh();
        }

        /// <summary>
        /// Muestra el SplashScreen (cualquier parte pueden acceder a esta ventana).
        /// </summary>
        public void Show()
        {
            this.dlg.Show();
            this.dlg.Refresh();
        }

        /// <summary>
        /// Realiza tareas definidas por la aplicación asociadas a la liberación o al restablecimiento de los recursos no administrados.
        /// </summary>
        public void Dispose()
        {
            // Closes the dialog and drops it, so a second call does nothing. This instance cannot
            // be shown again afterwards.
            if (dlg != null)
            {
                dlg.Close();
                dlg = null;
            }
        }

        /// <summary>
        /// Identical to Dispose.
        /// </summary>
        public void Close()
        {
            this.Dispose();
        }
    }
}
