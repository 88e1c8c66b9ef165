/*
 * Small modal prompt that returns one line of text. The three-string constructor sets the window
 * title, the prompt label and the starting text. Pressing OK or Enter in the text box closes the
 * dialog with OK, after which the caller reads TextEntry. There is no Cancel button and ControlBox
 * is off, so OK is the only on-form way to close it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scanalyzer
{
    public partial class NamePrompt : Form
    {
        List<String> InvalidNames = new List<String>();
        public NamePrompt()
        {
            InitializeComponent();
            ConfigNameText.Focus();
        }

        public NamePrompt(String dialog_text, String prompt_text, String text_entry)
        {
            InitializeComponent();
            DialogText = dialog_text;
            PromptText = prompt_text;
            TextEntry = text_entry;
        }

        /// <summary>
        /// Passes straight through to the prompt label, which the designer leaves empty.
        /// </summary>
        public String PromptText
        {
            get
            {
                return this._PromptText.Text;
            }
            set
            {
                this._PromptText.Text = value;
            }
        }

        public String DialogText
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        /// <summary>
        /// Reads and writes the text box directly, so after the dialog closes this holds whatever
        /// the user typed.
        /// </summary>
        public String TextEntry
        {
            get
            {
                return this.ConfigNameText.Text;
            }
            set
            {
                this.ConfigNameText.Text = value;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void NamePrompt_Load(object sender, EventArgs e)
        {
            // Focus is set on Load so typing goes into the text box as soon as the dialog opens.
            ConfigNameText.Focus();
        }

        private void ConfigNameText_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void ConfigNameText_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter arrives as a carriage return and is handled exactly like clicking OK; all
            // other keys pass through unchanged.
            if (e.KeyChar == '\r')
            {
                OkButton_Click(sender, e);
            }
        }
    }
}
