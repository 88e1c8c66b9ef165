/*
 * Starts the application: it reads settings, may offer to turn updates back on, checks a server
 * for a newer program or database when online, shows a splash screen and then runs the main MDI
 * form. Static fields carry state between these steps, so DoDatabaseUpdate must fill the paths and
 * size before DoDatabaseDownload runs on a background thread. One shared WebClient serves every
 * download. Accepting a program update starts that download thread and returns from Main without
 * opening the main form. In non-debug runs, an exception that escapes the main form is logged and
 * can become a zipped report of the log files.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

using System.Net;

using System.Diagnostics;




namespace Scanalyzer
{
    static class Program
    {
        /// <summary>
        /// Server locations for the database file, its version text, the installer and the program
        /// version text; each check and download reads one of these.
        /// </summary>
        private const string ReleaseDatabaseFile = "http://downloads.scanner-vendor.example/get/scanalyzer/Scanalyzer_MCF.CEZ";
        private const string ReleaseDatabaseVersion = "http://downloads.scanner-vendor.example/get/scanalyzer/Scanalyzer_DATABASE_VERSION.txt";
        private const string ReleaseProgramFile = "http://downloads.scanner-vendor.example/get/scanalyzer/Scanalyzer.msi";
        private const string ReleaseProgramVersion = "http://downloads.scanner-vendor.example/get/scanalyzer/Scanalyzer_VERSION.txt";

        /// <summary>
        /// Read from stored settings at startup. When true, the main form runs without the catch
        /// that offers an error report, and the prompts to re-enable updates are skipped.
        /// </summary>
        public static bool DebugMode = false;

        /// <summary>
        /// Both default to true and are overwritten from stored settings in Main before any update
        /// check.
        /// </summary>
        static bool UpdateDatabase = true;
        static bool UpgradeVersion = true;

        static private Logger mainlog = null;

        /// <summary>
        /// Filled by DoDatabaseUpdate and read later by DoDatabaseDownload on the background
        /// thread, so that order has to hold.
        /// </summary>
        static private string database_version = "";
        static private string database_file = "";
        static private string DatabaseFile = "";
        static private string DatabaseSizeString = "";
        static private string SizeString = "";
        static private WebClient wc = null;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [ STAThread ]
        static void Main ()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            mainlog = new Logger( "Main_Thread_Log" );
            wc = new WebClient();
            // A null proxy makes the client connect directly instead of using the system proxy
            // settings.
            wc.Proxy = null;
            // Load debug mode from registry.
            using ( DataSaver ds = new DataSaver() )
            {
                mainlog.Log( "Extracting registry settings" );
                DebugMode = ds.GetBool( "DebugMode", false );
                UpdateDatabase = ds.GetBool( "UpdateDatabase", true );
                UpgradeVersion = ds.GetBool( "UpgradeVersion", true );

                //If user manually sets updates to false everytime they open up program, ask if they would like to set it to true.
                if( !DebugMode )
                {
                    //Query if the user would like to toggle update database.
                    if( !UpdateDatabase )
                    {
                        if( MessageBox.Show( "Would you like to Turn on Database Updates?", "Database Updates Are Disabled", MessageBoxButtons.YesNo ) == DialogResult.Yes )
                        {
                            ds.SetBool( "UpdateDatabase", true );
                            // The value is read back from storage instead of assigned directly, so
                            // the flag matches what was actually saved.
                            UpdateDatabase = ds.GetBool( "UpdateDatabase", true );
                        }
                    }

                    //Qeury if the user would like to update the version.
                    if( !UpgradeVersion )
                    {
                        if( MessageBox.Show( "Would you like to Turn on Version Upgrades?", "Version Upgrades Are Disabled", MessageBoxButtons.YesNo ) == DialogResult.Yes )
                        {
                            ds.SetBool( "UpgradeVersion", true );
                            UpgradeVersion = ds.GetBool( "UpgradeVersion", true );
                        }
                    }
                }
            }
          
            // Skips the network check entirely when both update kinds are off.
            if ( UpdateDatabase || UpgradeVersion )
            {
                System_Calls.InternetConnectionState_e state = 0;
                if ( System_Calls.InternetGetConnectedState( ref state, 0 ) )
                {
                    if ( UpgradeVersion )
                    {
                        // A cancelled dialog or No falls through to the database update; only Yes
                        // ends Main early.
                        if ( IsProgramUpdateAvaliable() )
                        {
					    	// If a New version is avaliable ask to Update
                            DialogResult res = MessageBox.Show( "Would you like to update now?", "New Program Version Found.", MessageBoxButtons.YesNo );
                            if ( res == DialogResult.Yes )
                            {
                                // Start Background Thread, with the background function there.
                                BackgroundLoading thread = new BackgroundLoading( new BackgroundLoading.RunFunction( StartProgramUpdate ) );
                                thread.Start();
                                // Main ends here, so the splash screen and main form never open on
                                // this path.
                                return; // Stop Program.
                            }
                        }
                    }

                    if (UpdateDatabase)
                    {
                        mainlog.Log( "Doing Database update." );
                        // A program update that was declined or not found still lets the database
                        // update run.
                        DoDatabaseUpdate();
                    }
                }
                else
                {
                    mainlog.Log( "Unable to get Internet connection state." );
                }
            }

            // ShowSplashScreen blocks until the splash dialog closes, so the main form opens only
            // afterwards.
            ShowSplashScreen();
            


            if ( DebugMode )
            {
                MasterMDI mainform = new MasterMDI();
                Application.Run( mainform );
            }
            else
            {
                try
                {
                    MasterMDI mainform = new MasterMDI();
                   
                    Application.Run( mainform );
                }
                catch ( Exception e )
                {
                    // Logged before the prompt, so the error is already in the log files that
                    // SendErrorReport zips.
                    mainlog.Error( e );
                    DialogResult dr = MessageBox.Show( "Would you like to send an error report?", "Unexpected Error Occured", MessageBoxButtons.YesNo );
                    if ( dr == DialogResult.Yes )
                    {
                        try
                        {
                            // Runs before zipping, and its failure is only reported, so the report
                            // is still built either way.
                            LoggingSingletonRegister.Unload();
                        }
                        catch ( Exception ask )
                        {
                            MessageBox.Show( "Exption while unloading Singleton Register", ask.Message);
                        }
                        SendErrorReport();
                        
                    }
                }
            }
            Application.Exit();
        }

        private static void ShowSplashScreen()
        {
            DialogBoxes.SplashScreen splash = new Scanalyzer.DialogBoxes.SplashScreen();
            // ShowDialog is modal and returns only when the splash closes; Close and Dispose then
            // release it.
            splash.ShowDialog();
            splash.Close();
            splash.Dispose();
            splash = null;
        }

        #region Database Checking/Updating Methods
        /// <summary>
        /// Function to check if a Database update is able to be done, if it is able to be done it continues.
        /// </summary>
        private static void DoDatabaseUpdate()
        {
            try
            {
                // Build File Strings.
                string filename = "";
                using ( DataSaver fb_ds = new DataSaver( "FileBase" ) )
                {
                    // The local database path comes from the "CEZ" setting, and the download later
                    // writes to this same path.
                    DatabaseFile = fb_ds.GetString( "CEZ", "" );
                    if ( System.IO.File.Exists( DatabaseFile ) )
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo( DatabaseFile );
                        // Forms "name:length", for example "X.CEZ:1200", which is the shape the
                        // server version text is compared against.
                        DatabaseSizeString = fi.Name + ":" + fi.Length.ToString();
                    }
                    else
                    {
                        // A missing file gives "0", so nearly any server reply differs and
                        // triggers a download.
                        DatabaseSizeString = "0";
                    }
                }

                if( DebugMode )
                {
                    database_version = ReleaseDatabaseVersion;
                    database_file = ReleaseDatabaseFile;
                }
                else
                {
                    database_version = ReleaseDatabaseVersion;
                    database_file = ReleaseDatabaseFile;
                }

                filename = wc.DownloadString( database_version );
                // The comparison ignores case, so a server reply of "x.cez:1200" matches a local
                // "X.CEZ:1200" and no download starts.
                if ( filename.ToUpper().CompareTo( DatabaseSizeString.ToUpper() ) != 0 )
                {
                    // Keeps the text after the first colon as the size shown to the user; with no
                    // colon, IndexOf gives -1, so the whole reply is kept.
                    SizeString = filename.Substring( filename.IndexOf( ":" ) + 1 );

                    // Start Background Thread, with the background function there.
                    BackgroundLoading thread = new BackgroundLoading( new BackgroundLoading.RunFunction( DoDatabaseDownload ) );
                    thread.Start();
                }
            }
            catch ( Exception e )
            {
                // Any network or file failure only gets logged, and startup continues to the
                // splash screen.
                mainlog.Error( e );
            }
        }

        private static void DoDatabaseDownload()
        {
            try
            {
                // Shows the size taken from the server reply; the text is not checked to be a
                // number.
                LoadingForm.GetLoadingForm.SetInformationText( "Downloading Database Update: " + SizeString + " bytes." );
                mainlog.Log( "Downloading Database: {0},{1}", database_file, DatabaseFile );
                Cursor.Current = Cursors.WaitCursor;
                // Overwrites the local database in place at the path read from settings.
                wc.DownloadFile( database_file, DatabaseFile );
                Cursor.Current = Cursors.Default;
                mainlog.Log( "Finished Downloading File." );
                MasterMDI.PostMessage( "Updated Database!" );
            }
            catch ( Exception e )
            {
                mainlog.Error( e );
                // Unable to do update, some issue.
            }

        }
        #endregion
        #region Program Update Functions
        private static void StartProgramUpdate()
        {
            try
            {
                mainlog.Log( "Starting Program Update." );
                string filename = "";
                LoadingForm.GetLoadingForm.SetInformationText( "Downloading Scanalyzer Update. This may take a long time." );
                Cursor.Current = Cursors.WaitCursor;

                if ( DebugMode )
                {
                    filename = ReleaseProgramFile;
                }
                else
                {
                    filename = ReleaseProgramFile;
                }

                // Takes the installer name after the last slash and puts it in the directory that
                // holds the database file.
                string onlyfilename = filename.Substring( filename.LastIndexOf( "/" ) + 1 );
                using ( DataSaver ds = new DataSaver( "FileBase" ) )
                {
                    string path = ds.GetString( "CEZ", "" );
                    path = System.IO.Path.GetDirectoryName( path );
                    onlyfilename = System.IO.Path.Combine( path, onlyfilename );
                }

                mainlog.Log( "Downloading File: {0}, {1}", filename, onlyfilename );
                wc.DownloadFile( filename, onlyfilename );
                mainlog.Log( "Download Finished, starting program: {0}", onlyfilename );
                Cursor.Current = Cursors.Default;
                // Launches the downloaded installer. Failures here or in the download are only
                // logged.
                Process p = Process.Start( onlyfilename );
            }
            catch ( Exception e )
            {
                mainlog.Error( e );
                // Unable to do update.
            }
        }

        private static bool IsProgramUpdateAvaliable()
        {
            try
            {
                FileVersionInfo vinfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // Builds "ProductName:ProductVersion" from the running assembly to compare with
                // the server text.
                string curr_version = vinfo.ProductName + ":" + vinfo.ProductVersion;
                string check_version = "";
                // Add Debug Handling
                if ( DebugMode )
                {
                    check_version = ReleaseProgramVersion;
                }
                else
                {
                    check_version = ReleaseProgramVersion;
                }

                // Check version file on the server
                String retval = wc.DownloadString( check_version );
                // Any difference, not just a higher version, counts as an update. A failed
                // download returns false through the catch.
                if ( retval.ToUpper().CompareTo( curr_version.ToUpper() ) != 0 )
                {
                    return true;
                }
                return false;
            }
            catch ( Exception )
            {
                // Unable to do program update.
                return false;
            }
        }
        #endregion
        #region Error Handling
        public static void SendErrorReport()
        {
            
            //Build ZIP File.
            string currdir = System.IO.Directory.GetCurrentDirectory();
            string File_Name = "Scanalyzer Event Report.zip";
            string FullPath = "";
            string logdir = "";
            int LogCount = 0;
            using ( DataSaver ds = new DataSaver( "FileBase" ) )
            {
                FullPath = ds.GetString( "LogFile", "" );
                // Defaults to 9, so the loop below checks LOG0.LOG through LOG10.LOG.
                LogCount = ds.GetInt( "LogCount", 9 );
                logdir = System.IO.Path.GetDirectoryName( FullPath );
            }
            // Set Current to Log
            System.IO.Directory.SetCurrentDirectory( logdir );
            // The report is written into the log directory after changing into it, so relative
            // names below resolve there; an older report is removed first.
            if ( System.IO.File.Exists( File_Name ) )
                System.IO.File.Delete( File_Name );

            System.IO.FileStream zipfile = System.IO.File.Create( File_Name );
            ZipOutputStream zos = new ZipOutputStream( zipfile );

            // Sets the compression level on SharpZipLib's 0 to 9 scale.
            zos.SetLevel( 3 );

            // Loop through log files.
            for ( int i = 0 ; i <= (LogCount + 1) ; i++ )
            {
                string file = "LOG" + i.ToString() + ".LOG";
                if ( System.IO.File.Exists( file ) )
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo( file );
                    // Empty logs get no zip entry but are still deleted below.
                    if ( fi.Length > 0 )
                    {
                        ZipEntry ze = new ZipEntry( file );
                        ze.DateTime = fi.LastWriteTime;
                        ze.Size = fi.Length;
                        zos.PutNextEntry( ze );
                        byte[] array = new byte[fi.Length];
                        System.IO.FileStream fs = System.IO.File.Open( file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read );
                        int sizeRead = fs.Read( array, 0, (int)fi.Length );
                        // Data is written only when the whole file was read in one call.
                        if ( sizeRead == fi.Length )
                        {
                            zos.Write( array, 0, sizeRead );
                        }

                        // Each existing log file is deleted after it is handled, so the next
                        // report starts from fresh logs.
                        fs.Close();
                        // Put File in Zip
                        zos.CloseEntry();
                    }
                    // Delete File, Inorder to reduce Size, flushes the buffer.
                    System.IO.File.Delete( file );
                }
            }
            // Setting stream ownership makes Close also close the underlying file stream.
            zos.IsStreamOwner = true;
            zos.Close();

            // Restores the working directory that was changed for the relative log names.
            System.IO.Directory.SetCurrentDirectory( currdir );
            // Open Email Program with the message ready to send

			FullPath = logdir + "\\" + File_Name;

            try
            {
                // Opens the default mail client with a prepared subject and body; the user has to
                // attach the zip by hand.
                Process.Start( "mailto:support@scanner-vendor.example?subject=Error Event Report&body=Attach Zip File from Directory." );
            }
            catch ( Exception )
            {
                MessageBox.Show( "No Email program found on system.", "No Email program found on system.", MessageBoxButtons.OK );
            }

            try
            {
                // Opens the log directory in the shell so the zip can be found for attaching.
                Process.Start( logdir );
            }
            catch ( Exception )
            {
                MessageBox.Show( "Unable to open directory: " + logdir, "Unable to open directory: " + logdir, MessageBoxButtons.OK );
            }
        }
        #endregion
    }
}
