/*
 * Lets the user pick a new scanner interface from the ones the current scanner reports. On load
 * the form checks that a scanner exists, then fills the list with interface names. While the
 * scanner is connected, the current interface is left out of that list. Picking an item enables
 * the Set button. That button asks for confirmation unless the scanner is a ConfigOnlyScanner,
 * maps the chosen name back to its descriptor in ChangeToInterface, and closes the dialog with OK
 * for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scanalyzer
{
    public partial class ChangeCurrentInterface : Form
    {
        /// <summary>
        /// Logger tied to this form, created in the constructor.
        /// </summary>
        Logger Log;
        /// <summary>
        /// Descriptors fetched by LoadData; null until then. SetInterface_Click searches this list
        /// to turn the selected display name back into a descriptor.
        /// </summary>
        List<InterfaceDescriptor> interfaces = null;

        public ChangeCurrentInterface()
        {
            InitializeComponent();
            Log = new Logger(this);
            Log.Log("Change Current Interface Window initialized.");
        }

        /// <summary>
        /// Hides and disables Cancel. With ControlBox turned off in the designer, Set Scanner
        /// Interface becomes the only button that closes the dialog.
        /// </summary>
        public void DisableNoSelection()
        {
            Cancel.Visible = false;
            Cancel.Enabled = false;
        }

        /// <summary>
        /// Reads the scanner from MasterMDI on every access, so each use sees whichever scanner is
        /// current at that moment.
        /// </summary>
        private ScannerAbstraction SA { get { return MasterMDI.GetMasterMDI.Scanner; } }

        /// <summary>
        /// Filled by LoadData from the scanner; its InterfaceID decides which entry is left out of
        /// the list.
        /// </summary>
        public InterfaceDescriptor CurrentInterface { get; set; }

        /// <summary>
        /// Set by SetInterface_Click when the selected name matches a descriptor; otherwise it
        /// keeps its previous value.
        /// </summary>
        public InterfaceDescriptor ChangeToInterface { get; set; }

        private void SetInterface_Click(object sender, EventArgs e)
        {
            Log.Log("Set User interface activated.");
            // Exact type comparison, so a subclass of ConfigOnlyScanner also gets the confirmation
            // prompt.
            if (MasterMDI.GetMasterMDI.Scanner.GetType() != typeof(ConfigOnlyScanner))
            {
                DialogResult result = MessageBox.Show("Current User Settings Will be Lost. Continue?", "Change Scanner Interface", MessageBoxButtons.YesNo);
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }
            if (InterfaceList.SelectedIndex >= 0)
            {
                String selectedName = InterfaceList.Items[InterfaceList.SelectedIndex].ToString();
                foreach (InterfaceDescriptor i in interfaces)
                {

                    // The first descriptor whose name equals the selected text wins, so duplicate
                    // names resolve to the earliest entry.
                    if (i.InterfaceName.CompareTo(selectedName) == 0)
                    {
                        ChangeToInterface = i;
                        break;
                    }
                }
            }
            // Set even when no descriptor matched; the caller then sees OK with ChangeToInterface
            // unchanged.
            DialogResult = DialogResult.OK;
        }

        private void ChangeCurrentInterface_Load(object sender, EventArgs e)
        {
            if(SA == null)
            {
                MessageBox.Show("No scanner is currently selected.");
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            else
            {
                LoadData();
            }
        }

        private void LoadData()
        {
            if(SA == null)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            else
            {
                CurrentInterface = SA.GetCurrentInterface();
                interfaces = SA.GetAllInterfaces();

                InterfaceName.Text = CurrentInterface.InterfaceName;

                InterfaceList.Items.Clear();
                // Example with interfaces of IDs 1, 2 and 3 and current ID 2: when connected, the
                // list shows only the names for 1 and 3; when disconnected, it shows all three.
                foreach(InterfaceDescriptor i in interfaces)
                {
                    if(SA.IsConnected)
                    {
                        if(i.InterfaceID != CurrentInterface.InterfaceID)
                        {
                            InterfaceList.Items.Add(i.InterfaceName);
                        }
                    }
                    else
                    {
                        InterfaceList.Items.Add(i.InterfaceName);
                    }
                }
                InterfaceList.Invalidate();
            }
        }

        private void InterfaceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing here disables the button again, so once a selection enables it, it stays
            // enabled even if the selection is later cleared.
            if(InterfaceList.SelectedIndex >= 0)
            {
                SetInterface.Enabled = true;
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Console.Write("test");
        }
        
    }
}
