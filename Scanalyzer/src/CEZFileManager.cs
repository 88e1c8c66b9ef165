/*
 * Opens a scanner archive at construction, taking its path from saved settings or a file dialog,
 * then decrypts it and opens it as an in-memory zip in zif, which every later lookup enumerates.
 * getFiles selects the entries of one folder, GetFilesByType narrows those to one extension in
 * descending name order, and GetFile copies one entry into a MemoryStream. BuildScannerFiles
 * combines these to pick a scanner's xml, image and event files. When a preferred file is missing
 * it falls back to another file, then builds a ScannerFiles from the three streams and posts the
 * chosen names.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using System.Text.RegularExpressions;

namespace Scanalyzer
{
    public class CEZFileManager
    {
        Regex last_numbers = new Regex(@"(\d+)$", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// Set only by Load_File, which the constructor calls, so every lookup depends on a
        /// successful load.
        /// </summary>
        ZipFile zif = null;

        /// <summary>
        /// Holds the message of the last exception caught in BuildScannerFiles, and "OK" until one
        /// occurs.
        /// </summary>
        string _status = "OK";

        Logger _log = null;

        public CEZFileManager()
        {
            _log = new Logger(this);
            // The archive path is remembered under "FileBase"/"CEZ"; the dialog only appears while
            // that setting is empty or names no file, and a cancelled dialog leaves cez empty or
            // missing, which Load_File rejects.
            using (DataSaver ds = new DataSaver("FileBase"))
            {
                string cez = ds.GetString("CEZ", "");
                if (cez.CompareTo("") == 0 || !File.Exists(cez))
                {
                    using (OpenFileDialog file_dialog = new OpenFileDialog())
                    {
                        file_dialog.Filter = "Scanalyzer Database (.CEZ) |*.CEZ";
                        file_dialog.InitialDirectory = Directory.GetCurrentDirectory();
                        if (file_dialog.ShowDialog() == DialogResult.OK)
                        {
                            cez = file_dialog.FileName;
                            ds.SetString("CEZ", cez);
                        }
                    }
                }

                this.Load_File(cez);
            }
        }

        /// <summary>
        /// Strips everything up to the last '\' or '/' and everything from the last '.', so
        /// "MODEL/1.2.xml" becomes "1.2". The order of GetFilesByType is kept.
        /// </summary>
        public List<string> GetFileNamesByType(string scannerType, string fileType)
        {
            List<string> names = GetFilesByType(scannerType, fileType);

            List<string> file_names = new List<string>();

            foreach (string n in names)
            {
                int found = -1;

                string file_name = n;
                // FILE NAME ONLY...
                // For Windows
                if (file_name.Contains("\\"))
                {
                    found = file_name.LastIndexOf('\\');
                    file_name = file_name.Remove(0, found + 1);
                }

                // For Unix
                if (file_name.Contains("/"))
                {
                    found = file_name.LastIndexOf('/');
                    file_name = file_name.Remove(0, found + 1);
                }

                //Remove File type
                if (file_name.Contains("."))
                {
                    found = file_name.LastIndexOf('.');
                    file_name = file_name.Remove(found, file_name.Length - found);
                }

                file_names.Add(file_name);
            }

            return file_names;
        }

        public List<string> GetFilesByType(string scannerType, string fileType)
        {
            // The scanner type is mapped to the archive folder name whose direct entries are
            // searched.
            string scannerName = ScannerInformation.getMCFNameFromType(scannerType);

            List<string> file_names = getFiles(scannerName);

            List<string> xmls = new List<string>();

            string fileTypeUC = fileType.ToUpper();

            foreach (string fn in file_names)
            {
                // Both sides are upper-cased, so ".xml" also matches "A.XML".
                if (fn.ToUpper().EndsWith(fileTypeUC))
                {
                    xmls.Add(fn);
                }
            }

            // Sorting and then reversing puts the greatest name first. Names compare as strings,
            // so "9.xml" comes before "10.xml".
            xmls.Sort();
            xmls.Reverse();

            return xmls;
        }

        /// <summary>
        /// An exact name wins; otherwise the first entry whose name contains the text, ignoring
        /// case, is returned, so short search strings can pick an unexpected file. Returns null
        /// when nothing matches.
        /// </summary>
        public Stream GetFile(string file_name)
        {
            ZipEntry zfile = null;

            // Every file entry is scanned. An exact name stops the search at once, while the first
            // partial match is only held until an exact one turns up.
            foreach (ZipEntry entry in zif)
            {
                if (entry.IsFile)
                {
                    if (entry.Name == file_name)
                    {
                        zfile = entry;
                        break;
                    }
                    else if (zfile == null && entry.Name.ToUpper().Contains(file_name.ToUpper()))
                    {
                        zfile = entry;
                    }
                }
            }

            if (zfile == null)
            {
                return null;
            }

            // The entry is read to its end, one byte at a time, so the returned MemoryStream does
            // not depend on the zip stream, which is closed here. The caller owns the returned
            // stream.
            List<byte> byte_list = new List<byte>();
            using (Stream s = zif.GetInputStream(zfile))
            {
                int readByte = -1;
                do 
                {
                    readByte = s.ReadByte();
                    if (readByte != -1)
                    { 
                        byte_list.Add((byte)readByte);
                    }
                }while(readByte != -1);

               s.Close();            
            }

            MemoryStream ms = new MemoryStream(byte_list.ToArray());
            byte_list.Clear();
            return ms;
        }

        public ScannerFiles BuildScannerFiles(SelectScannerConfig ssc, ScannerInformation si)
        {
            ScannerFiles sf = new ScannerFiles();

            sf.ScannerSelect = ssc;

            Stream xml_stream = null;
            Stream event_stream = null;
            Stream picture_stream = null;

            string scanner_type = ssc.Type_String;
            string scannerName = ScannerInformation.getMCFNameFromType(scanner_type);
            // The preferred xml is named "<folder>/<version>.xml" from the selected configuration.
            string xml_search = scannerName + @"/" + ssc.Version_String + ".xml";
            try
            {
                xml_stream = GetFile(xml_search);
                _log.Event("Loaded xml: {0}", xml_search);
            }
            catch (Exception ex)
            {
                _status = ex.Message;
                _log.Error("Unable to load correct xml file: {0} \r\nException Message: {1}", xml_search, _status);
            }

            // GetFile returns null for a missing entry instead of throwing, so this branch covers
            // both a missing file and a failed read.
            if (xml_stream == null)
            {
                string org_xml_search = xml_search;
                List<string> xmls = GetFilesByType(scanner_type, ".xml");
                xmls.Sort();
                xmls.Reverse();

                // The greatest xml name in the folder is taken. If the folder holds no xml file,
                // this index throws ArgumentOutOfRangeException.
                xml_search = xmls[0];

                xml_stream = GetFile(xml_search);
                _log.Event("Loading XML file : {0}, instead of XML file {1}", xml_search, org_xml_search);
            }

            string picture_search = scannerName + @"/" + scanner_type + ".jpg";
            try
            { 
                picture_stream = GetFile(picture_search);
                _log.Event("Loaded image file: {0}", picture_search);
            }
            catch (Exception ex)
            {
                _status = ex.Message;
                _log.Error("Unable to load correct image file: {0} \r\nException Message: {1}", picture_search, _status);
            }

            if (picture_stream == null)
            {
                // The fallback image is searched by name alone, so any entry named or containing
                // "unknown.jpg" can match.
                string org_ps_search = "unknown.jpg";
                picture_stream = GetFile(org_ps_search);
                _log.Event("Loading Image File: {0}, instead of Image File: {1} ", org_ps_search, picture_search);
                picture_search = org_ps_search;
            }

            string event_search = "";
            if (si != null)
            {
                // The event file name comes from the scanner's application code version and is
                // tried only when scanner information is given.
                event_search = scannerName + @"/" + si.AppCodeVersion + ".evt";
                try
                { 
                    event_stream = GetFile(event_search);
                    _log.Event("Loaded event file: {0}", event_search);
                }
                catch (Exception ex)
                {
                    _status = ex.Message;
                    _log.Error("Unable to load correct event file: {0} \r\nException Message: {1}", event_search, _status);
                }
            }

            // Runs when si is null or the versioned event file is missing. Files in the model
            // folder starting with "DR" or "6" are preferred over other evt files.
            if (event_stream == null)
            {
                List<string> evts = GetFilesByType(scanner_type, ".evt");
                List<string> dateevt = new List<string>();
                string check = scannerName + @"/DR";
                foreach(string s in evts)
                {
                    if (s.StartsWith(check) || s.StartsWith(scannerName + @"/6"))
                    {
                        dateevt.Add(s);
                    }
                }

                dateevt.Sort();
                dateevt.Reverse();

                if (dateevt.Count > 0)
                {
                    event_search = dateevt[0];
                }
                else
                {
                    // If no name has the preferred prefix, the greatest evt name is used. With no
                    // evt files at all, this index throws.
                    event_search = evts[0];
                }

                event_stream = GetFile(event_search);
                _log.Log("Loading EVT File: {0}", event_search);
            }

            // All three streams must be non-null here. The picture is copied out of the bitmap
            // read from picture_stream, since a bitmap needs its stream for as long as it lives.
            sf.ScannerConfiguration = new ConfigurationItemManager(xml_stream, xml_search, ssc);
            sf.EVTFile = new INIClass(event_stream);
            using (Bitmap loaded = new Bitmap(picture_stream))
            {
                sf.Picture = new Bitmap(loaded);
            }

            // The three streams are closed only after the configuration, event file and picture
            // have been built from them.
            xml_stream.Close();
            event_stream.Close();
            picture_stream.Close();

            // LastIndexOf gives -1 when there is no '/', so the start is 0 and the whole name is
            // kept. "MODEL/1.2.xml" yields "1.2.xml".
            int file_start = xml_search.LastIndexOf("/") + 1;
            string file_xml = xml_search.Substring(file_start, xml_search.Length - file_start);

            int event_start = event_search.LastIndexOf("/") + 1;
            string file_evt = event_search.Substring(event_start, event_search.Length - event_start);

            int picture_start = picture_search.LastIndexOf("/") + 1;
            string file_pic = picture_search.Substring(picture_start, picture_search.Length - picture_start);

            MasterMDI.PostMessage(string.Format("Connected to {0}, with files {1}, {2}, {3}", ssc.Type_String, file_xml, file_evt, file_pic));
            return sf;
        }

        /// <summary>
        /// Matching uses the exact directory part of each entry name. Root entries have an empty
        /// path, and files in deeper subfolders do not match their parent folder.
        /// </summary>
        private List<string> getFiles(string path)
        {
            List<string> files = new List<string>();

            foreach (ZipEntry file in zif)
            {
                if (file.IsFile)
                {
                    //File name contains full directory
                    string file_path = "";
                    if (file.Name.Contains("/"))
                    {
                        //Took out the file name
                        int found = file.Name.LastIndexOf('/');
                        file_path = file.Name.Substring(0, found);
                    }

                    if (file_path == path)
                    {
                        files.Add(file.Name);
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Only the ".CEZ" extension is checked, ignoring case, before the whole file is read and
        /// decrypted in memory.
        /// </summary>
        private void Load_File(string f)
        {
            MemoryStream memory_s = null;

            //Check if real CEZ file
            if (f.ToUpper().EndsWith(".CEZ"))
            {
                byte[] cezBytes = File.ReadAllBytes(f);

                //Decrytpt the Bytes
                byte[] unCEZBytes = EncryptDecrypter.DecryptFile(cezBytes);
                // Remember to cleanup when you are finished.
                memory_s = new MemoryStream(unCEZBytes);
            }
            else
            {
                MessageBox.Show(@"INVALID CEZ FILE.", f);
                // Application.Exit does not stop this method, so it ends here with the error
                // rather than going on without an archive.
                Application.Exit();
                throw new InvalidDataException("INVALID CEZ FILE: " + f);
            }

            try
            {
                //opens zip from memory_s
                zif = new ZipFile(memory_s);

                List<string> file_names = new List<string>();

                //Log all file names into Log Window
                foreach (ZipEntry file in zif)
                {
                    file_names.Add(file.Name);
                }

                // Entry names are logged in 5 columns of 30 characters.
                _log.Log("Files Loaded into File System:", file_names, 30, 5);
            }
            catch (SystemException)
            {
                // The exception is rethrown after the message, so the constructor fails instead of
                // leaving zif unset.
                MessageBox.Show("CEZ File is invalid.");
                Application.Exit();
                throw;
            }
        }

        /// <summary>
        /// The arguments are swapped, so sorting with this comparison puts later dates first.
        /// </summary>
        static int RCompare(DateTime d1, DateTime d2)
        {
            return DateTime.Compare(d2, d1);
        } 
    }
}
