/*
 * Edits one tag's value for one interface, showing a drop-down of named values for Enumeration
 * tags and a text box for every other type, and converting between the shown text and the tag's
 * bytes. The constructor looks up the tag's details in the ConfigurationItemManager and loads the
 * given container through the PublicTagContainer setter. Reading the same property turns the
 * current input back into a new TagContainer. Changes leave through TagUpdated, raised after a
 * drop-down selection or after the text box passes validation, and through SetAllInterfaces when
 * Apply To All is clicked. An invalid value keeps focus in the text box and shows a balloon tip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Scanalyzer.DialogBoxes;

namespace Scanalyzer
{
    public partial class InterfaceValueEditor : UserControl
    {
        /// <summary>
        /// Parent editor; its active control and cancel button are checked while validating.
        /// </summary>
        private TagEditor TagEditorControl;
        /// <summary>
        /// Set only by the PublicTagContainer setter, so it stays 0 when the constructor gets no
        /// valid container.
        /// </summary>
        private ushort TagID; 
        private ushort InterfaceID;
        private ToolTip tt = null;

        /// <summary>
        /// Handlers receive the editor's current value together with the interface it belongs to.
        /// </summary>
        public delegate void UpdateTag(TagContainer tc, ushort inf);

        public event UpdateTag TagUpdated;
        public event UpdateTag SetAllInterfaces;

        public InterfaceValueEditor()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }
        public InterfaceValueEditor(ConfigurationItemManager cim, ushort tag_id, TagContainer tc, ushort inf, Boolean MultiInterface, TagEditor Editor)
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            TagEditorControl = Editor;
            this.CIM = cim;
            // LocalDetails drives every later switch on the tag type and supplies the byte length
            // used when parsing input.
            this.LocalDetails = cim.TagItems[tag_id];
            this.InterfaceID = inf;

            // With no valid container, every input is hidden and no value is loaded, leaving only
            // the empty group box.
            if (tc == null || tc.Valid==false)
            {
                this.LoadDefault.Visible = false;
                this.LoadDefault.Hide();
                this.ApplyToAll.Visible = false;
                this.ApplyToAll.Hide();
                this.TagEditText.Visible = false;
                this.TagEditText.Hide();
                this.EnumRangeBox.Visible = false;
                this.EnumRangeBox.Hide();
            }
            else
            {
                // Apply To All is offered only when the caller passes MultiInterface as true.
                if(MultiInterface)
                {
                    this.ApplyToAll.Enabled = true;
                    this.ApplyToAll.Visible = true;
                    this.ApplyToAll.Show();
                }
                else
                {
                    this.ApplyToAll.Visible = false;
                    this.ApplyToAll.Enabled = false;
                    this.ApplyToAll.Hide();
                }

                this.groupBox1.Text = cim.InterfaceToNames[inf] + ":";
                this.LoadDefault.Visible = true;
                this.LoadDefault.Show();
                // Enumeration tags use the drop-down; Range and all other types share the text
                // box.
                switch (LocalDetails.TagDetails.type)
                {
                    case "Enumeration":
                        TagEditText.Visible = false;
                        TagEditText.Hide();
                        EnumRangeBox.Visible = true;
                        EnumRangeBox.Show();
                        break;
                    default:
                        TagEditText.Visible = true;
                        TagEditText.Show();
                        EnumRangeBox.Visible = false;
                        EnumRangeBox.Hide();
                        break;
                }
                // The value is loaded after the matching input is made visible. For enumerations
                // this also raises SelectedIndexChanged, but TagUpdated can have no subscriber yet
                // inside the constructor.
                PublicTagContainer = tc;
            }
            return;
        }

        public ushort Interface
        {
            get 
            {
                return InterfaceID;
            }
        }

        public TagContainer PublicTagContainer
        {
            // Builds a new container from whichever input the tag type uses. An empty text box or
            // no selection leaves the value null, and every conversion is sized to
            // LocalDetails.Length bytes.
            get
            {
                Byte[] ByteValue = null;
                String s = null;
                switch (LocalDetails.TagDetails.type)
                {
                    case "Enumeration":
                        if (EnumRangeBox.SelectedItem == null)
                        {
                            break;
                        }

                        s = EnumRangeBox.SelectedItem.ToString();
                        // Values maps display name to hex string, so the selected name is looked
                        // up to recover the hex form of the bytes.
                        s = LocalDetails.TagDetails.Values[s];
                        SupportFunctions.TryHexStringToByteArray(s, LocalDetails.Length, out ByteValue);
                        break;
                    case "Range":
                        if (TagEditText.Text.CompareTo("") == 0)
                        {
                            break;
                        }
                        s = TagEditText.Text;
                        UInt32 temp;
                        // Range text is converted only if it parses as an integer; other types
                        // parse the text as hex.
                        if (SupportFunctions.TryStringToInt(s, out temp))
                        {
                            ByteValue = SupportFunctions.IntStringToByteArray(s, LocalDetails.Length);
                        }
                        break;
                    default:
                        if (TagEditText.Text.CompareTo("") == 0)
                        {
                            break;
                        }
                        s = TagEditText.Text;
                        SupportFunctions.TryHexStringToByteArray(s, LocalDetails.Length, out ByteValue);
                        break;
                }
                return new TagContainer(TagID, ByteValue);
            }
            set
            {
                TagID = value.TagID;
                TagStrings TagDetails = LocalDetails.TagDetails;
                String HexValue = null;
                switch (TagDetails.type)
                {
                    case "Enumeration":
                        HexValue = SupportFunctions.ByteArraytoHexString(value.Value);
                        EnumRangeBox.Items.Clear();
                        // Each key is added to the list. When a key's stored hex string equals the
                        // incoming value's hex text, HexValue becomes that key, so the last
                        // matching key is selected. With no match, HexValue still holds the hex
                        // text.
                        foreach (String s in TagDetails.Values.Keys)
                        {
                            EnumRangeBox.Items.Add(s);
                            if (TagDetails.Values[s].CompareTo(HexValue) == 0)
                            {
                                HexValue = s;
                            }
                        }
                        EnumRangeBox.SelectedItem = HexValue;
                        break;
                    case "Range":
                        // Range values are shown as an integer string rather than as hex, matching
                        // the getter's integer parse.
                        HexValue = SupportFunctions.ByteArrayToIntString(value.Value);
                        TagEditText.Text = HexValue;
                        break;
                    default:
                        HexValue = SupportFunctions.ByteArraytoHexString(value.Value);
                        TagEditText.Text = HexValue;
                        break;
                }
                return;
            }
        }

        private void LoadDefault_Click(object sender, EventArgs e)
        {
            // The interface ID is translated before indexing the defaults, so defaults are keyed
            // by the translated ID. For enumerations, loading the clone also raises TagUpdated
            // through SelectedIndexChanged.
            ushort inf = this.CIM.TranslateInterface(this.InterfaceID);
            this.PublicTagContainer = this.LocalDetails.DefaultInterfaceValues[inf].Clone();
        }

        private TagItemDetails LocalDetails { get; set; }

        private ConfigurationItemManager CIM { get; set; }
        
        private void TagEditText_TextChanged(object sender, EventArgs e)
        {
        }

        private void EnumRangeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TagUpdated != null)
            {
                // Reading PublicTagContainer here rebuilds the container from the new selection.
                TagUpdated(this.PublicTagContainer, this.InterfaceID);
            }
            return;
        }

        private void ApplyToAll_Click(object sender, EventArgs e)
        {
            if (this.SetAllInterfaces != null)
            {
                this.SetAllInterfaces(this.PublicTagContainer,this.InterfaceID);
            }
            return;
        }

        private void TagEditText_Validating(object sender, CancelEventArgs e)
        {
            // An invalid value is normally refused, with two exits: the Default button being the
            // active control, or the pointer resting over the parent's cancel button. Either exit
            // lets the user still reset or cancel.
            if (this.LocalDetails.ValidateTagItem(this.PublicTagContainer, false, true) == false)
            {
                Control c = this.ActiveControl;
                if (c == this.LoadDefault)
                {
                    return;
                }

                if (this.TagEditorControl.ActiveControl != null)
                {

                    c = this.TagEditorControl.TagCancelButton;
                    Rectangle rect = c.RectangleToScreen(c.ClientRectangle);
                    Point point = Cursor.Position;
                    if (rect.Contains(point))
                    {
                        return;
                    }
                }

                // Cancelling keeps focus in the text box until the value validates.
                e.Cancel = true;
                // One tip per editor, made on the first invalid value and released with it.
                if (tt == null)
                {
                    components = components ?? new Container();
                    tt = new ToolTip(components);
                }
                tt.IsBalloon = true;
                IWin32Window show_tt = this;
                // The tip points at whichever input is visible.
                if (this.TagEditText.Visible == true)
                {
                    show_tt = this.TagEditText;
                }
                else
                {
                    show_tt = this.EnumRangeBox;
                }
                // An empty show with zero duration comes first, and then the message stays for
                // 5000 ms.
                tt.Show(string.Empty, show_tt, 0);
                tt.Show("The Value Entered is Invalid.", show_tt, 5000);
                tt.Active = true;
            }
            return;
        }

        private void TagEditText_Validated(object sender, EventArgs e)
        {
            // This runs only after validation passed, so text edits reach listeners when focus
            // leaves the box, not on every keystroke.
            if (this.TagUpdated != null)
            {
                this.TagUpdated(this.PublicTagContainer, this.InterfaceID);
            }
        }
    }
}
