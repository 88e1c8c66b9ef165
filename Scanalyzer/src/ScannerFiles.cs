/*
 * Groups a scanner's configuration manager, EVTFile object, picture and selection object as
 * settable auto-properties, with no logic of its own.
 */
using System.Drawing;

namespace Scanalyzer
{
    public class ScannerFiles
    {
        public ConfigurationItemManager ScannerConfiguration
        {
            get;
            set;
        }

        public INIClass EVTFile
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing in this class loads or disposes the image.
        /// </summary>
        public Image Picture
        {
            get;
            set;
        }

        public SelectScannerConfig ScannerSelect
        {
            get;
            set;
        }
 
    }
}
