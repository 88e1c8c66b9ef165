/*
 * Stores settings as strings under a key in the current user's registry hive, with one DataSaver
 * per open key. Each Get method first writes its default when the name is missing and then reads
 * the stored value back, so reading a setting also creates it. Values are kept as text: booleans
 * as "1" or "0", bytes and hex ints as padded hex digits, other ints as decimal, and byte arrays
 * through a hex string helper. GetSub hands out a new DataSaver that owns a subkey, and the caller
 * disposes it to close that key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

//this file is a wrapper around the registry

namespace Scanalyzer
{
	public class DataSaver : IDisposable
	{

		RegistryKey rk = null;

		public DataSaver()
		{
            rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\VELRARA\Scanalyzer");
		}

		public DataSaver(string SubFolder)
		{
            rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\VELRARA\Scanalyzer\" + SubFolder);
		}

		DataSaver(RegistryKey reg_key)
		{
			rk = reg_key;
		}

		public bool NameExists(string name)
		{
			foreach (string s in rk.GetValueNames())
			{
				if (s.CompareTo(name) == 0)
				{
					return true;
				}
			}

			return false;
		}

		public string[] GetValues()
		{
			return rk.GetValueNames();
		}

		/// <summary>
		/// CreateSubKey opens the subkey or creates it if absent, so this never returns a missing
		/// key.
		/// </summary>
		public DataSaver GetSub(string sub)
		{
			RegistryKey result = rk.CreateSubKey(sub);
			return new DataSaver(result);
		}

		public List<string> GetSubs()
		{
			return new List<string>(rk.GetSubKeyNames());
		}

		public bool GetBool(string name, bool default_value)
		{
			if (!NameExists(name))
			{
				SetBool(name, default_value);
			}

			// Only a stored string beginning with "1" counts as true; "0", an empty string or any
			// other text reads as false.
			string s = rk.GetValue(name).ToString();

			if (s.StartsWith("1"))
				return true;

			return false;
		}

		public void SetBool(string name, bool b)
		{
			if (b)
			{
				rk.SetValue(name, "1");
			}
			else
			{
				rk.SetValue(name, "0");
			}
		}

		public string GetString(string name, string default_value)
		{
			if (!NameExists(name))
			{
				SetString(name, default_value);
			}

			return (string)rk.GetValue(name);
		}

		public void SetString(string name, string value)
		{
			rk.SetValue(name, value);
		}

		//HEX 
		public byte[] GetHexBytes(string name, byte[] default_value)
		{
			if (!NameExists(name))
			{
				SetHexBytes(name, default_value);
			}

			string s = rk.GetValue(name).ToString();
			return SupportFunctions.HexStringToByteArray(s);
		}

		public void SetHexBytes(string name, byte[] default_value)
		{
			string s = SupportFunctions.ByteArraytoHexString(default_value);
			rk.SetValue(name, s);
		}

		public byte GetByte(string name, byte default_value)
		{
			if (!NameExists(name))
			{
				SetByte(name, default_value);
			}

			string s = rk.GetValue(name).ToString();

			// A stored string longer than two characters keeps only its last two, which are
			// written back in the two-digit form before parsing; for example "00A5" becomes "A5".
			if (s.Length > 2)
			{
				//this is for a bug that set the values to be an incorrect size
				string two_bytes = s.Substring(s.Length - 2, 2);
				byte some_byte = SupportFunctions.HexStringToByte(two_bytes);

				SetByte(name, some_byte);
				s = rk.GetValue(name).ToString();
			}


			return SupportFunctions.HexStringToByte(s);
		}

		public void SetByte(string name, byte value)
		{
			rk.SetValue(name, value.ToString("X2"));
		}

		public int GetHexInt(string name, int default_value)
		{
			if (!NameExists(name))
			{
				SetHexInt(name, default_value);
			}

			return (int)SupportFunctions.HexStringToInt(rk.GetValue(name).ToString());
		}
		public void SetHexInt(string name, int value)
		{
			// Eight zero-padded uppercase hex digits, so 255 is stored as "000000FF".
			rk.SetValue(name, value.ToString("X8"));
		}

		//DECIMAL
		public int GetInt(string name, int default_value)
		{
			if (!NameExists(name))
			{
				SetInt(name, default_value);
			}


			return (int)SupportFunctions.StringToInt(rk.GetValue(name).ToString());
		}
		public void SetInt(string name, int value)
		{
			rk.SetValue(name, value.ToString());
		}

		public void Dispose()
		{
			if (rk != null)
			{
				rk.Close();
			}
		}

		public void DelValue(string s)
		{
			rk.DeleteValue(s);
		}

		public void DelKey(string s)
		{
			// Removes the named subkey together with all of its subkeys and values.
			rk.DeleteSubKeyTree(s);
		}


	}
}
