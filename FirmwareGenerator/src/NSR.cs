/*
 * Pairs one block header with a list of record strings.
 */
using System.Collections.Generic;

namespace FirmwareGenerator
{
    public class NSR
    {
        public Block Header = new Block();
        public List<string> Srecords = new List<string>();
    }
}
