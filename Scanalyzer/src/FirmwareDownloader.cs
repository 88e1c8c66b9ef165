/*
 * Shows whichever update dialogs have been attached, the s37 updater first and then the bootloader
 * updater. It reports completion using the title text of the last dialog that returned OK, and
 * returns whether any did.
 */
using System;
using System.Windows.Forms;

using Scanalyzer.Application_Forms;

namespace Scanalyzer
{
    public class FirmwareDownloader
    {
        //Updates to different firmware
        public UpdateMosaic s37_updater = null;
        public BootloaderUpdate bootloader_updater = null;

        protected bool BootLoaderRecover = false;
        
        public FirmwareDownloader()
        {
        }

        public bool DoFirmwareUpdateDialog(bool bootloader_recovery = false)
        {
            BootLoaderRecover = bootloader_recovery;

            string title = "";
            string message = "";
            bool shown = false;

            // When both updaters are set, both dialogs are shown, and a bootloader dialog that
            // returns OK overwrites the title and message of the first.
            if (s37_updater != null)
            {
                if (s37_updater.ShowDialog() == DialogResult.OK)
                {
                    shown = true;
                    title = s37_updater.TitleString;
                    message = s37_updater.MessageString;
                }
            }

            if (bootloader_updater != null)
            {
                if (bootloader_updater.ShowDialog() == DialogResult.OK)
                {
                    shown = true;
                    title = bootloader_updater.TitleString;
                    message = bootloader_updater.MessageString;
                }
            }

            if (shown)
            {
                // The completion box appears only when an OK dialog supplied a non-empty title.
                // The message text is not shown.
                if (title.CompareTo("") != 0)
                {
                    MessageBox.Show("Elapsed Time :" + title, "Firmware Update Complete!");
                }
            }

            return shown;
        }
    }
}
