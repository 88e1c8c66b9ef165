/*
 * Stores settings as string values under a subkey of HKEY_LOCAL_MACHINE, which the constructor
 * opens or creates and Dispose closes. Booleans are kept as "1" or "0" and integers as decimal
 * text, so every getter reads a string back. A missing name makes GetValue yield null, so callers
 * can check with TestName before calling a getter.
 */
using System;
using Microsoft.Win32;

namespace FirmwareGenerator
{
    public class DataSaver : IDisposable
    {
        private RegistryKey rk;
        public DataSaver(string reg_location)
        {
            rk = Registry.LocalMachine.CreateSubKey(reg_location);
        }


        public Boolean TestName(String name)
        {
            string[] s = rk.GetValueNames();
            foreach (String value in s)
                if (value.CompareTo(name) == 0)
                    return true;
            return false;
        }

        public Boolean GetBool(String name)
        {
            // Any stored string that starts with "1" counts as true, so "10" is true as well.
            if (((String)rk.GetValue(name)).StartsWith("1"))
                return true;
            return false;
        }

        public void SetBool(String name, Boolean b)
        {
            if (b == true)
                rk.SetValue(name, "1");
            else
                rk.SetValue(name, "0");
        }

        public String GetString(String name)
        {
            return (String)rk.GetValue(name);
        }
        public void SetString(String name, String value)
        {
            rk.SetValue(name, value);
        }

        public Int32 GetInt(String name)
        {
            return Int32.Parse((String)rk.GetValue(name));
        }

        public void SetInt(String name, Int32 value)
        {
            rk.SetValue(name, value.ToString());
        }

        public void Dispose()
        {
            if (rk != null)
                rk.Close();
        }
    }
}
