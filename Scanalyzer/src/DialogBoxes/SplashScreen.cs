using System;
using System.Windows.Forms;

namespace Scanalyzer.DialogBoxes
{
    /// <summary>
    /// The start-up splash: shows the splash picture and closes itself after a short while.
    /// </summary>
    public partial class SplashScreen : Form
    {
        public SplashScreen()
        {
            InitializeComponent();
            SplashPicture.Image = Scanalyzer.Properties.Resources.ScanalyzerSplashTunnel;
            ClientSize = SplashPicture.Image.Size;
        }

        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            CloseTimer.Stop();
            DialogResult = DialogResult.OK;
        }
    }
}
