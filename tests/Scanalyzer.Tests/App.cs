using System;
using System.Reflection;
using System.Windows.Forms;

namespace Scanalyzer.Tests
{
    /// <summary>
    /// Starts the main window as Program.Main does, on the tests' UI thread, and reads the
    /// program's own fields by name.
    /// </summary>
    public static class App
    {
        public static MasterMDI Start()
        {
            MasterMDI mdi = new MasterMDI();
            mdi.Show();
            Ui.Pump();
            return mdi;
        }

        public static void Exit(MasterMDI mdi)
        {
            mdi.ExitToolsStripMenuItem_Click(null, EventArgs.Empty);
            Ui.Pump(100);
            mdi.Dispose();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            Type type = o as Type ?? o.GetType();
            return type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o is Type ? null : o, args);
        }

        public static string Status(MasterMDI mdi)
        {
            return Field<ToolStripStatusLabel>(mdi, "toolStripStatusLabel").Text;
        }

        /// <summary>
        /// Answers SelectScannerConfig with the type and its newest version; false for other forms.
        /// </summary>
        public static bool SelectType(Form form, string type)
        {
            if (!(form is SelectScannerConfig))
            {
                return false;
            }
            Field<ComboBox>(form, "TypeBox").SelectedItem = type;
            Field<Button>(form, "OkButton").PerformClick();
            return true;
        }

        public static ToolStripMenuItem Menu(MasterMDI mdi, string name)
        {
            return Field<ToolStripMenuItem>(mdi, name);
        }
    }
}
