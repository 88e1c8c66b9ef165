using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace Scanalyzer.DialogBoxes
{
    /// <summary>
    /// Shows the connected scanner's features on or off and writes the changes. The features of a
    /// scanner type are defined in the registry settings under Scanners\type\FeatureKey, one
    /// string value a feature: its name, with the data "mask,code" (mask in hex).
    /// </summary>
    public partial class FeatureKey : Form
    {
        private Logger Log = null;
        private BasicFRSScanner Scanner = null;

        public readonly List<BitField> Features = new List<BitField>();

        public FeatureKey(string scannerType)
        {
            InitializeComponent();
            Log = new Logger(this);
            Scanner = MasterMDI.GetMasterMDI.Scanner as BasicFRSScanner;
            Text = "Feature Key: " + scannerType;

            using (DataSaver ds = new DataSaver("Scanners"))
            using (DataSaver type = ds.GetSub(scannerType))
            using (DataSaver keys = type.GetSub("FeatureKey"))
            {
                foreach (string name in keys.GetValues())
                {
                    string[] definition = keys.GetString(name, "").Split(',');
                    Features.Add(new BitField(name, int.Parse(definition[0], NumberStyles.HexNumber), definition.Length > 1 ? definition[1] : ""));
                }
            }

            ushort key = Scanner.GetFeatureKey();
            Log.Log("Feature key read: {0:X4}", key);
            foreach (BitField feature in Features)
            {
                feature.MaskValue = key;
                FeatureList.Items.Add(feature.Name, feature.Value);
            }
        }

        /// <summary>
        /// Folds the choices into one word and writes it over the defined mask.
        /// </summary>
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            int word = 0;
            int mask = 0;
            for (int i = 0; i < Features.Count; i++)
            {
                Features[i].Value = FeatureList.GetItemChecked(i);
                word |= Features[i].MaskValue;
                mask |= Features[i].Mask;
            }
            Log.Log("Feature key written: {0:X4} over {1:X4}", word, mask);
            Scanner.SetFeatureKey((ushort)word, (ushort)mask);
            DialogResult = DialogResult.OK;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
