/*
 * Names the kinds of tag value. CellContainer switches on these to choose how a value is
 * displayed.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Scanalyzer
{
    public enum TagType { BCD, ConditinalAddon, _2Label4Flags, Enumeration, HexString, String, LabelID, Range, FullLabelEdit, Action, BitField };
}
