/*
 * Declares an internal class with only an empty constructor.
 */
using Scanalyzer.BootCommandsNameSpace;

namespace Scanalyzer.ScannerLayer
{
    class CrazyScanner
    {
        public CrazyScanner()
        {
            
        }
    }
}
