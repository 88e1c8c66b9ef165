/*
 * Holds a named byte command and its result text. Sorting a list of these orders it by Name.
 */
using System;
using System.Windows.Forms;

namespace Scanalyzer.Application_Forms
{
    //container for lit_commands
    public class StatsCommands : IComparable<StatsCommands>
    {
        public string Name;
        public byte value;
        public string result;

        public int CompareTo(StatsCommands other)
        {
            return this.Name.CompareTo(other.Name);
        }
    }
}
