/*
 * Shows one value editor per block interface for a single tag, each seeded from the
 * configuration's stored value or, when there is none, from the tag's defaults. An editor can push
 * its value onto all the others through the SetAllInterfaces event. OK first validates every
 * editor and stores nothing if any value fails. Only then does it write the values that differ
 * from the stored ones, recording their interfaces in EditedInterfaces for the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scanalyzer
{
    /// <summary>
    /// Edits one tag of a configuration: one InterfaceValueEditor per block interface. OK stores
    /// the valid values into the configuration; EditedInterfaces then lists where it changed.
    /// </summary>
    public partial class TagEditor : Form
    {
        private Logger Log = null;
        private ConfigurationContainer Configuration = null;
        private TagItemDetails Details = null;
        /// <summary>
        /// Kept in the order returned by cim.BlockInterfaces(); both OK passes and SetAllInterfaces
        /// walk this list.
        /// </summary>
        private List<InterfaceValueEditor> Editors = new List<InterfaceValueEditor>();

        /// <summary>
        /// Filled only by the OK handler, with interfaces whose stored value actually changed; it
        /// stays empty if nothing differed.
        /// </summary>
        public readonly List<ushort> EditedInterfaces = new List<ushort>();

        public TagEditor(ConfigurationItemManager cim, ushort tag_id, ConfigurationContainer config)
        {
            InitializeComponent();
            Log = new Logger(this);
            Configuration = config;
            Details = cim.TagItems[tag_id];
            Text = string.Format("{0} {1}", Details.TagDetails.number, Details.TagDetails.name);
            DescriptionLabel.Text = Details.TagDetails.desc;

            List<ushort> interfaces = cim.BlockInterfaces();
            foreach (ushort inf in interfaces)
            {
                TagContainer tc = config.GetInterfaceTagItem(inf, tag_id);
                // With no stored value for this interface, the interface's own default is used if
                // the tag has one, otherwise the master value, so every editor starts with a
                // value.
                if (tc == null)
                {
                    tc = Details.DefaultInterfaceValues.ContainsKey(inf) ? Details.DefaultInterfaceValues[inf] : Details.MasterValue;
                }
                InterfaceValueEditor editor = new InterfaceValueEditor(cim, tag_id, tc, inf, interfaces.Count > 1, this);
                editor.SetAllInterfaces += SetAllInterfaces;
                Editors.Add(editor);
                EditorPanel.Controls.Add(editor);
            }
        }

        /// <summary>
        /// Raised by one editor to copy its value onto every other editor; the sender is skipped by
        /// matching its interface. An invalid value is copied nowhere, since tc.Valid is the same
        /// on every pass.
        /// </summary>
        private void SetAllInterfaces(TagContainer tc, ushort inf)
        {
            foreach (InterfaceValueEditor editor in Editors)
            {
                if (editor.Interface != inf && tc.Valid)
                {
                    editor.PublicTagContainer = tc;
                }
            }
        }

        private void TagOkButton_Click(object sender, EventArgs e)
        {
            // This pass only validates, so one invalid value aborts before any interface is
            // written: the configuration is either updated for all editors or left untouched.
            foreach (InterfaceValueEditor editor in Editors)
            {
                TagContainer tc = editor.PublicTagContainer;
                if (!Details.ValidateTagItem(tc, false, true))
                {
                    MessageBox.Show("The Value Entered is Invalid.", Text, MessageBoxButtons.OK);
                    return;
                }
            }
            foreach (InterfaceValueEditor editor in Editors)
            {
                TagContainer tc = editor.PublicTagContainer;
                // Only values that differ from what the configuration holds are written, so
                // EditedInterfaces lists real changes rather than every interface.
                if (tc.CompareTo(Configuration.GetInterfaceTagItem(editor.Interface, tc.TagID)) != 0)
                {
                    Configuration.SetInterfaceTagItem(editor.Interface, tc);
                    EditedInterfaces.Add(editor.Interface);
                }
            }
            // Text holds the tag number and name set in the constructor.
            Log.Log("Tag {0} edited on {1} interfaces.", Text, EditedInterfaces.Count);
            DialogResult = DialogResult.OK;
        }

        private void TagCancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is written on Cancel. The designer sets CausesValidation to false on this
            // button, so it still works while an editor holds a value that fails validation.
            DialogResult = DialogResult.Cancel;
        }
    }
}
