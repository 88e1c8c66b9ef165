using System.Drawing;
using System.Xml.Serialization;

using Scanalyzer;

namespace Scanalyzer.Application_Forms
{
    /// <summary>
    /// Container to help the file loader find which tag address to use and have possible un-set variables
    /// 
    /// Also helps with defaulting and help display, ReadOnly and coloring rows
    /// </summary>
    public class RowContainer
    {
        //the tag ID for this container
        public readonly ushort TagID;
        //Tag Information for this item
        public readonly TagItemDetails TID;
        //if this container should only be viewed
        public bool ReadOnly = false;
        //if this item has been edited
        public bool Edited = false;
        //if this tag doesn't match the initial settings
        public bool Difference = false;

        //constructor
        public RowContainer(TagItemDetails tag_details)
        {
            // TagID is copied out of the details once here, so it keeps the value it had at
            // construction even if the details object later changes its TagID.
            TID = tag_details;
            TagID = tag_details.TagID;
        }

        //Special access to decide which color to use
        public Color BackColor
        {
            get
            {
                // ReadOnly wins over every other state, so a disabled row stays grey even when it
                // is also edited or different.
                if (ReadOnly)
                {
                    return DisabledBackColor;
                }
                else
                {
                    // The combined case has to be tested before the single flags; if the order
                    // were reversed, an edited and different row would show plain yellow.
                    if (Edited && Difference)
                    {
                        return EditedDiffBackColor;
                    }
                    else if (Edited)
                    {
                        return EditedBackColor;
                    }
                    else if (Difference)
                    {
                        return DiffBackColor;
                    }
                    else
                    {
                        return _BackColor;
                    }
                }
            }
        }

        #region colors
        /// <summary>
        /// These colours are static and shared by every row, so changing one recolours all rows at
        /// the same time.
        /// </summary>
        public static Color _BackColor = Color.White;
        public static Color EditedBackColor = Color.Yellow;
        public static Color EditedDiffBackColor = Color.Purple;
        public static Color DiffBackColor = Color.LightBlue;
        public static Color DisabledBackColor = Color.LightGray;
        #endregion
    }
}
