using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

using Scanalyzer;

namespace Scanalyzer.Application_Forms
{
    /// <summary>
    /// Container to hole tag values and switch between hex and english
    /// 
    /// Also helps with defaulting and help display, ReadOnly and coloring cells
    /// </summary>
    public class CellContainer
    {
        //Interface ID for this item
        public UInt16 Interface;
        //value of this tag
        private TagContainer _TagValue;
        //Tag Information for this item
        public readonly TagItemDetails TagDetails;
        //if this container should only be viewed
        public bool ReadOnly = false;
        //if this item has been edited
        public bool Edited = false;
        //if this tag doesn't match the initial settings
        public bool Difference = false;

        //used in case a you need to put in custom text (label and flags edit)
        private string OverrideDisplayText = null;

        private string DisplayText = "";

        //constructor
        //should only be used by subcategory headers
        public CellContainer(string text, TagItemDetails tid)
        {
            // Header cells keep a null TagValue, so GenText never runs for them and only the
            // override text is shown.
            OverrideDisplayText = text;

            TagDetails = tid;
        }

        //normal constructor
        //should only be used to create normal instances
        public CellContainer(TagItemDetails tid, UInt16 inf, TagContainer tc)
        {
            TagDetails = tid;
            Interface = inf;
            // This goes through the setter on purpose, so the value is cloned and the display text
            // is built straight away.
            TagValue = tc;
        }

        //foreground color access
        //changes if it's disabled or you've had difference edited
        public Color ForeColor
        {
            get
            {
                if (ReadOnly)
                {
                    return DisabledForeColor;
                }
                else
                {
                    if (Edited && Difference)
                    {
                        return EditedDiffForeColor;
                    }
                    else if (Edited)
                    {
                        return EditedForeColor;
                    }
                    else if (Difference)
                    {
                        return DiffForeColor;
                    }
                    else
                    {
                        return _ForeColor;
                    }
                }
            }
        }

        /// <summary>
        /// Both get and set clone the value, so callers can never change the stored tag in place;
        /// to change it they must assign a new value.
        /// </summary>
        public TagContainer TagValue
        {
            get
            {
                if (_TagValue == null) return null;
                else return _TagValue.Clone();
            }
            set
            {
                // Assigning null clears the value and its DisplayText.
                _TagValue = null;

                if (value != null)
                {
                    _TagValue = value.Clone();
                }
                GenText();
            }
        }

        private void GenText()
        {
            // Each read of TagValue here makes a fresh clone, so this method clones the value more
            // than once.
            if (TagValue != null && TagValue.Valid)
            {
                switch (TagDetails.TagType)
                {
                    case TagType.Enumeration:
                        DisplayText = SupportFunctions.ByteArraytoHexString(TagValue.Value);
                        //compare the hex values
                        foreach (KeyValuePair<String, String> KVP in TagDetails.TagDetails.Values)
                        {
                            // The lookup matches on the hex text, so the stored hex strings must
                            // use the same format as ByteArraytoHexString; if nothing matches, the
                            // raw hex is shown.
                            if (KVP.Value.CompareTo(DisplayText) == 0)
                            {
                                DisplayText = KVP.Key;
                                break;
                            }
                        }
                        break;
                    case TagType.Range:
                        // A Range value is shown as a number followed by its hex, for example "10
                        // {HEX: 0A}" if the helpers give those forms for one byte of ten.
                        DisplayText = SupportFunctions.ByteArrayToIntString(TagValue.Value);
                        DisplayText += " {HEX: " + SupportFunctions.ByteArraytoHexString(TagValue.Value) + "}";
                        break;
                    default:
                        DisplayText = " {HEX: " + SupportFunctions.ByteArraytoHexString(TagValue.Value) + "}";
                        break;
                }
            }
            else
            {
                DisplayText = "";
            }
        }

        public String GetDisplayText
        {
            get
            {
                //is an override allowed?
                if (OverrideDisplayText != null)
                {
                    return OverrideDisplayText;
                }
                //else return the normal one
                else return DisplayText;
            }
        }

        #region colors
        public static Color _ForeColor = Color.Black;
        public static Color EditedForeColor = Color.Red;
        public static Color EditedDiffForeColor = Color.LightPink;
        public static Color DiffForeColor = Color.MediumVioletRed;
        public static Color DisabledForeColor = Color.Black;
        #endregion
    }
}
