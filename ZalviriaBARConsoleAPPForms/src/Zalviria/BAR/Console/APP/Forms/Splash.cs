/*
 * Shows a borderless white 420×220 window, centred and kept off the taskbar, with the application
 * title filling it and the product version formatted into a line along the bottom.
 */
using System.Drawing;
using System.Windows.Forms;
using Zalviria.BAR.Console.APP.Properties;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// The window shown while the program starts. SplashApplicationContext hands over to Login only
    /// when this form's Text is "Splash".
    /// </summary>
    internal class Splash : Form
    {
        private Label lblTitle;
        private Label lblVersion;

        public Splash()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblVersion = new Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font("Segoe UI", 18F, FontStyle.Bold);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Text = Resources.ApplicationTitle;
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.Dock = DockStyle.Bottom;
            this.lblVersion.Height = 30;
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Text = string.Format(Resources.ApplicationVersion, Application.ProductVersion);
            this.lblVersion.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Splash
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(420, 220);
            this.Controls.Add(this.lblTitle);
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
