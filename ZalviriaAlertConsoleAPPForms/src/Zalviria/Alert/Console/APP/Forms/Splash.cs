/*
 * Borderless white start-up window centred on screen, showing the logo, application title and
 * version.
 */
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Alert.Console.APP.Properties;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// The window shown while the program starts. SplashApplicationContext hands over to the main
    /// window only when this form's Text is "Splash".
    /// </summary>
    internal class Splash : Form
    {
        private PictureBox picLogo;
        private Label lblTitle;
        private Label lblVersion;

        public Splash()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fill is added first so it is docked last and takes the space left by the top logo and
        /// bottom version.
        /// </summary>
        private void InitializeComponent()
        {
            this.picLogo = new PictureBox();
            this.lblTitle = new Label();
            this.lblVersion = new Label();
            this.SuspendLayout();
            this.picLogo.Dock = DockStyle.Top;
            this.picLogo.Height = 64;
            this.picLogo.Image = Resources.Logo;
            this.picLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font("Segoe UI", 18F, FontStyle.Bold);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Text = Resources.ApplicationTitle;
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.lblVersion.Dock = DockStyle.Bottom;
            this.lblVersion.Height = 30;
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Text = string.Format(Resources.ApplicationVersion, Application.ProductVersion);
            this.lblVersion.TextAlign = ContentAlignment.MiddleCenter;
            this.BackColor = Color.White;
            this.ClientSize = new Size(420, 220);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.lblVersion);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Splash";
            this.ResumeLayout(false);
        }
    }
}
