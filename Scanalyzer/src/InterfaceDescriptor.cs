/*
 * Plain holder of an interface name, a 16-bit ID and a list of parameter description strings.
 */
using System;
using System.Collections.Generic;

namespace Scanalyzer
{
    public class InterfaceDescriptor
    {
        public string InterfaceName;
        public UInt16 InterfaceID;

        public List<string> ParameterDescritions = new List<string>();
    }
}
