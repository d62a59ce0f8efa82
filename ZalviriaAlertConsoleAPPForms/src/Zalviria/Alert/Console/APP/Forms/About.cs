using System;
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Version, copyright, licence and machine of this copy, and the product's web links.
    /// </summary>
    internal class About : FormBase
    {
        public About()
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            FormLayout.SetDialog(this, 430, 260);
            PictureBox picLogo = new PictureBox();
            picLogo.Image = Resources.Logo;
            picLogo.Location = new Point(FormLayout.Left, FormLayout.Left);
            picLogo.Size = new Size(64, 64);
            picLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            this.Controls.Add(picLogo);
            int y = FormLayout.Left;
            foreach (string text in new string[]
            {
                Resources.ApplicationTitle,
                string.Format(Resources.ApplicationVersion, Application.ProductVersion),
                Resources.ApplicationCopyright,
                string.Format(Resources.LicenseText, BAL.ApplicationManager.LicenseEdition),
                BAL.ApplicationManager.CustomerCode,
                string.Format(Resources.MachineInfo, MachineInfo.Name, Environment.OSVersion.VersionString),
            })
            {
                Label label = new Label();
                label.AutoSize = false;
                label.Location = new Point(90, y);
                label.Size = new Size(330, 20);
                label.Text = text;
                this.Controls.Add(label);
                y += 22;
            }
            foreach (string url in new string[] { Resources.CompanyUrl, Resources.SupportUrl, Resources.UpdatesUrl })
            {
                LinkLabel link = new LinkLabel();
                link.Location = new Point(90, y);
                link.Size = new Size(330, 20);
                link.Text = url;
                link.LinkClicked += this.Link_LinkClicked;
                this.Controls.Add(link);
                y += 22;
            }
            FormLayout.AddButton(this, "Close", 12, 222, (s, e) => this.Close());
            this.Name = "About";
            this.Text = string.Format("About {0}", Resources.ApplicationTitle);
            this.ResumeLayout(false);
        }

        private void Link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A failure to open the link is logged and shown, and the dialog stays open.
                System.Diagnostics.Process.Start(((LinkLabel)sender).Text);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }
    }
}
