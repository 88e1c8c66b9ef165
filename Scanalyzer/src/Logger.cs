/*
 * Each Logger registers itself with LoggingSingletonRegister when built and forwards text through
 * one of three events, _Log, _Event or _Error. Each event passes the logger's Name and the text,
 * prefixed by the calling method's name and a kind tag. Text is formatted only when the matching
 * event has subscribers, so a bad format string throws only then. One Log overload lays out a list
 * of strings in fixed-width columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Scanalyzer
{

    public class Logger
    {
        public delegate void Log_event(string name, string message);
        public event Log_event _Log = null;
        public event Log_event _Event = null;
        public event Log_event _Error = null;

        public string Name;

        //Name must be unique
        //Constructor registers with Singleton
        public Logger(string name)
        {
            Name = name;
            LoggingSingletonRegister.RegisterLogger(this);
        }
        public Logger(object o)
        {
            // The full type name is used, so two instances of the same class get the same Name.
            Name = o.GetType().ToString();
            LoggingSingletonRegister.RegisterLogger(this);
        }

        /// <summary>
        /// NoInlining keeps each public method as its own stack frame, which GetCurrentMethod needs
        /// when it counts two frames up to find the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Event(string format, params object[] args)
        {
            if (_Event != null)
            {
                string text = string.Format(format, args);

                _Event(Name, GetCurrentMethod() + @"Event: " + text);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Event(string text)
        {
            if (_Event != null)
            {
                _Event(Name, GetCurrentMethod() + @"Event: " + text);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Log(string format, params object[] args)
        {
            if (_Log != null)
            {
                string text = string.Format(format, args);

                _Log(Name, GetCurrentMethod() + @"Log: " + text);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Log(string text)
        {
            if (_Log != null)
            {
                _Log(Name, GetCurrentMethod() + @"Log: " + text);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Log(string text, List<string> texts, int column_width, int column_count)
        {
            // A zero width or count skips the whole call, which also keeps the division and modulo
            // by column_width below from failing.
            if ((_Log != null) && (column_width != 0) && (column_count != 0))
            {
                int columns = 0; // Number of entries per column.

                StringBuilder sb = new StringBuilder();
                sb.AppendLine(text);
                sb.AppendLine();

                foreach (string s in texts)
                {
                    // If the string is greater than the column with it will take up multiple columns. increment appropriatly
                    if (s.Length >= column_width)
                    {
                        // A long string fills several column slots. With width 30, a 45-character
                        // string counts as 2 slots and is padded with 30 - 15 = 15 spaces, and one
                        // of exactly 30 characters also counts as 2 slots and gets 30 spaces.
                        columns += 1 + (s.Length / column_width);
                    }
                    else
                    {
                        columns++;
                    }

                    sb.Append(s);

                    //fill in the rest of the column with blanks
                    for (int j = (column_width - (s.Length % column_width)); j > 0; j-- )
                    {
                        sb.Append(" ");
                    }

                    // If we get to the end start a new line to start up the next column.
                    if (columns >= column_count)
                    {
                        sb.AppendLine();
                        columns = 0;
                    }
                }

                // Get an empty line if neccesary
                if (columns != 0)
                {
                    sb.AppendLine();
                }

                _Log(Name, GetCurrentMethod() + @"Log: " + sb.ToString());
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Error(string format, params object[] args)
        {
            if (_Error != null)
            {
                string text = string.Format(format, args);

                _Error(Name, GetCurrentMethod() + @"ERROR: " + text);
            }
        }

        /// <summary>
        /// Messages of the exception and each inner exception are joined one per line. They are
        /// built even when no one subscribes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Error(Exception e)
        {
            StringBuilder sb = new StringBuilder();
            Exception ex = e;
            while (ex != null)
            {
                sb.Append(ex.Message);
                sb.AppendLine();
                ex = ex.InnerException; 
            }
            if (_Error != null)
            {
                _Error(Name, GetCurrentMethod() + @"EXCEPTION: " + sb.ToString());
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Error(string text)
        {
            if (_Error != null)
            {
                _Error(Name, GetCurrentMethod() + @"ERROR: " + text);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCurrentMethod()
        {
            StackTrace st = new StackTrace();
            // Frame 0 is this method, frame 1 the Logger method that called it and frame 2 that
            // method's caller, so the prefix reads like "BuildScannerFiles->".
            StackFrame sf = st.GetFrame(2);
            
            MethodBase mb = sf.GetMethod();
            return mb.Name.Replace(" ", "") + @"->";
        }
    }
}
