using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Scanalyzer
{
    /// <summary>
    /// Parses INI text into section name -&gt; (key -&gt; value). Duplicate sections merge and a
    /// repeated key keeps its first value.
    /// </summary>
    public class INIClass : Dictionary<string, Dictionary<string, string>>
    {
        public INIClass(Stream file)
        {
            //Create a text reader for the reader
            StreamReader sr = new StreamReader(file);

            //Create a variable to tell the reading to continue
            bool done = false;

            //Create a list of chars to parse the lines for
            char[] splitters = new char[] { '=', '\t', ' ' };

            //A string to debug that the parsing is doing it's job
            string DEBUG_current_section_label = null;

            // Reads until ReadLine returns null at end of stream; the reader is never closed here,
            // so the caller still owns the stream.
            do
            {
                //Read a line
                string temp_line = sr.ReadLine();

                if (temp_line != null)
                {
                    //split the line up based on the splitters provided
                    string[] parsedLine = temp_line.Split(splitters, StringSplitOptions.RemoveEmptyEntries);

                    //Decide what the line is based on results
                    switch (parsedLine.Length)
                    {
                        //Blank line - Discard
                        case 0:
                            break;

                        //Section
                        case 1:
                            // A line with a single token is taken as a section header, so a lone
                            // key with no value also opens a section named after it.
                            temp_line = parsedLine[0];
                            temp_line = temp_line.Replace("[", "");
                            temp_line = temp_line.Replace("]", "");

                            DEBUG_current_section_label = temp_line;

                            if (!ContainsKey(DEBUG_current_section_label))
                                Add(DEBUG_current_section_label, new Dictionary<string, string>());

                            break;

                        //Keyvalue pair
                        default:
                            // Any "0x" in the key is removed, so "0x1A" and "1A" land on the same
                            // entry.
                            string key = parsedLine[0].Replace("0x", "");
                            string value = parsedLine[1];

                            //Test to see if we need to pad the key list
                            int ignore_this_val = -1;
                            // Single hex digit keys are padded to two characters, e.g. "A" becomes
                            // "0A", so lookups by two-digit byte strings match.
                            if (Int32.TryParse(key, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out ignore_this_val))
                            {
                                if (key.Length == 1)
                                {
                                    key = "0" + key;
                                }
                            }

                            // Assumes a section header came first; a key/value line before any
                            // section indexes with a null label and throws.
                            if (!this[DEBUG_current_section_label].ContainsKey(key))
                                this[DEBUG_current_section_label].Add(key, value);

                            break;
                    }
                }
                else
                    done = true;
            } while (!done);

            return;

        }
    }
}
