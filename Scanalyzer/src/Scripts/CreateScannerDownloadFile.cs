/*
 * Asks the user for a .tex file name, takes the scanner's current configuration, keeps only the
 * settings that differ from the master configuration, and writes them through
 * ConfigurationFileWriter. The active settings are folded into the user configuration when no
 * factory configuration exists, and into the factory configuration otherwise. The chosen folder is
 * kept in the FolderSaver property bag so the next dialog opens there. Any exception raised while
 * building or writing the file is logged and shown in a message box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Scanalyzer.Base_Generics;

namespace Scanalyzer.Scripts
{
    /// <summary>
    /// Creates a Download File to export to a unit, based on the values in the Unit_Config_File.
    /// </summary>
    public class CreateScannerDownloadFile
    {
        
        /// <summary>
        /// Read on every access, so it follows whatever scanner the main MDI window holds at the
        /// time of the call.
        /// </summary>
        private ScannerAbstraction Scanner { get { return MasterMDI.GetMasterMDI.Scanner; } }
        private Logger Log = new Logger("CreateScannerDownloadFile");
        public void MakeConfigFile()
        {
            MakeConfigFileFromScanner();
        }

        private void MakeConfigFileFromScanner()
        {
            string filename = "";
            // Starts as the Windows user name so the dialog suggests a default file name. Once a
            // name is accepted, it is replaced by that name without its extension.
            string fileID = Environment.UserName;

            SaveFileDialog sfd = new SaveFileDialog();
                using (DataSaver save = new DataSaver("FolderSaver"))  // open app specific property bag results
                {
                    sfd.InitialDirectory = save.GetString("CREATE_AUTOMATIC_DOWNLOAD_FILE", Directory.GetCurrentDirectory());
                    sfd.Filter = "Config Files (.tex)|*.TEX";
                    sfd.FileName = fileID + ".tex";

                    if (sfd.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    // The folder is stored before the extension check, so a rejected file name
                    // still becomes the next starting folder.
                    save.SetString("CREATE_AUTOMATIC_DOWNLOAD_FILE", Path.GetDirectoryName(sfd.FileName));
                }
                // The dialog filter does not stop a typed name with another extension, so the name
                // is checked here, ignoring case.
                if(!(sfd.FileName.ToUpper().EndsWith(".TEX")))
                {
                    MessageBox.Show("File Does Not End with .TEX", "File Does Not End with .TEX");
                    return;
                }

                filename = sfd.FileName;
                fileID = Path.GetFileNameWithoutExtension(filename);

                try
                {
                    ComplexConfigContainer Containers = Scanner.GetFullConfig();
                    ConfigurationContainer Master = Scanner.GetMasterConfig();
                    ConfigWriterDetails Details = new ConfigWriterDetails();
                    // Without a factory configuration the file is marked to commit to the user
                    // area. Either way, Active overrides the stored settings before the difference
                    // against Master is taken.
                    if (Containers.Factory == null)
                    {
                        Containers.User.MergeOverwriteConfig(Containers.Active);
                        Details._Config = Containers.User.GetDifferencesFrom(Master);
                        Details.CommitToUser = true;
                    }
                    else
                    {
                        Containers.Factory.MergeOverwriteConfig(Containers.Active);
                        Details._Config = Containers.Factory.GetDifferencesFrom(Master);
                    }

                    Details._Config.Factory = MasterMDI.AdvancedUser;
                    Details._Config.User = true;

                    Details.AddComments = false;
                    Details.CommitToFactory = MasterMDI.AdvancedUser;
                    Details.DoRestore = true;
                    Details.MasterRestore = true;

                    // Security level 1 uses the file name as it is, and any other level prefixes
                    // "C". The result is cut to 10 characters: "storeconfig" at level 2 becomes
                    // "Cstoreconfig" and then "Cstoreconf".
                    if (SecurityHandler.SecurityLevel == 1)
                        Details.Customer = fileID;
                    else Details.Customer = "C" + fileID;
                    if (Details.Customer.Length > 10)
                        Details.Customer = Details.Customer.Substring(0, 10);
                    Details.ConfigID = Details.Customer;
                    Details.FinalInterface = Containers.Active.CurrentInterface;

                    Details._Config.ULE = Containers.Active.ULE;					
					
                    // The stream opens the file the dialog chose, which has already passed the
                    // .TEX check.
                    Details.File = new StreamWriter(sfd.OpenFile());

                    ConfigurationFileWriter Writer = new ConfigurationFileWriter(Details);
                    Writer.MakeConfig();
                    
                    MessageBox.Show("Successfully Created Configuration File.", "Configuration File Created");
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    MessageBox.Show("Error during configuration Creation Process", "See Log for Details.");
                }
        }

        private void GenerateS37File()
        {
        }
    }
}
