/*
 * Walks the program's registry tree depth first for debugging, logging each key's named values as
 * "name=value" lines before visiting its subkeys.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;


namespace Scanalyzer
{
	//this file will print out all the values in the registry for debugging

	public class RegistryPrinter
	{

		string keyName = @"SOFTWARE\VELRARA\Scanalyzer";


		Logger Log = null;

		public RegistryPrinter()
		{
			Log = new Logger(this);
		}


		public void PrintRegistry()
		{
            RecurseKeys( keyName);
		}

        private void RecurseKeys(string reg_key_name)
        {
            // CreateSubKey opens the key or creates it if missing, so printing a tree that does
            // not exist leaves an empty key behind.
            RegistryKey basekey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(reg_key_name);

            PrintValues(basekey);

            //now do it for all the registry keys
            foreach (string ss in basekey.GetSubKeyNames())
            {
                RecurseKeys(reg_key_name + "\\" + ss);
            }

            basekey.Close();
        }

        private void PrintValues(RegistryKey rk)
        {
            List<string> Lines = new List<string>();
            foreach (string s in rk.GetValueNames())
            {

                // The unnamed default value has an empty name and is skipped.
                if (s.CompareTo("") != 0)
                {
                    string ns = rk.GetValue(s).ToString();
                    Lines.Add(s + "=" + ns);
                }
            }

            // Keys with no named values produce no log entry.
            if (Lines.Count > 0)
            {
                Log.Log("Key Name = "+rk.Name, Lines, 30, 5);
            }
        }
	}
}
