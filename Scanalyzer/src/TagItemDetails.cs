/*
 * Builds one tag definition from a TagStrings record: bit masks become access and port flags, the
 * type text becomes a TagType, and hex text becomes the id, the default container and
 * per-interface default containers. A map from interface name to tag id is passed by reference and
 * shared across constructions. The first definition built while it is empty must be
 * CI_INTERFACE_TYPE and fills it, and later ones look up their interface names in it.
 * ValidateTagItem checks a received container against the definition, and MakeTagsFromBlockRead
 * splits bytes in the form TagContainerToBlockBytes writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Scanalyzer
{
    public class TagItemDetails
    {
        public readonly UInt16 ProductMask;
        public readonly TagStrings TagDetails;

        //Type Group
        public readonly TagType TagType;

        public readonly bool IsScaleTag;

        public readonly bool TestPortRead;
        public readonly bool TestPortWrite;
        public readonly bool HostRead;
        public readonly bool HostWrite;
        public readonly bool LabelWrite;

        public readonly bool AccessPRG;
        public readonly bool AccessSealed;
        public readonly bool AccessCentralized;

        public readonly bool AccessIPE_V;
        public readonly bool AccessIPH_V;
        public readonly bool AccessIPE_2D;
        public readonly bool AccessPH_TDR;

        public readonly String SearchString;

        public readonly UInt16 Length;

        public readonly UInt16 TagID;
        public readonly TagContainer MasterValue;

        public readonly Dictionary<UInt16, TagContainer> DefaultInterfaceValues;

        public TagItemDetails(TagStrings ts, ref Dictionary<string, UInt16> BlockInfToId)
        {
            TagDetails = ts;

            //read_only Elements
            UInt32 cur_val = SupportFunctions.StringToInt(TagDetails.read_only);

            // Bits 0 to 6 of read_only each set one access flag; e.g. a value of 5 sets only
            // AccessPRG and AccessCentralized.
            AccessPRG = (cur_val & 1) == 1;

            AccessSealed = (cur_val & 2) == 2;

            AccessCentralized = (cur_val & 4) == 4;

            AccessIPE_V = (cur_val & 8) == 8;

            AccessIPH_V = (cur_val & 0x10) == 0x10;

            AccessIPE_2D = (cur_val & 0x20) == 0x20;

            AccessPH_TDR = (cur_val & 0x40) == 0x40;

            cur_val = SupportFunctions.StringToInt(TagDetails.label_prog);

            // Bits 0 to 4 of label_prog set the port and label flags the same way; e.g. 3 sets
            // TestPortRead and TestPortWrite.
            TestPortRead = (cur_val & 1) == 1;
            TestPortWrite = (cur_val & 2) == 2;
            HostRead = (cur_val & 4) == 4;
            HostWrite = (cur_val & 8) == 8;
            LabelWrite = (cur_val & 0x10) == 0x10;

            //Set Type
            switch (TagDetails.type.ToUpper())
            {
                // The type text is matched after ToUpper, so case does not matter; text outside
                // these eleven names throws and stops construction.
                case "2LABEL4FLAGS":
                    TagType = TagType._2Label4Flags;
                    break;
                case "BCD":
                    TagType = TagType.BCD;
                    break;
                case "CONDITIONAL ADDON":
                    TagType = TagType.ConditinalAddon;
                    break;
                case "ENUMERATION":
                    TagType = TagType.Enumeration;
                    break;
                case "FULL LABEL EDIT":
                    TagType = TagType.FullLabelEdit;
                    break;
                case "HEX STRING":
                    TagType = TagType.HexString;
                    break;
                case "LABEL ID":
                    TagType = TagType.LabelID;
                    break;
                case "RANGE":
                    TagType = TagType.Range;
                    break;
                case "STRING":
                    TagType = TagType.String;
                    break;
                case "ACTION":
                    TagType = TagType.Action;
                    break;
                case "BIT FIELD":
                    TagType = TagType.BitField;
                    break;
                default:
                    throw new Exception("UNKNOWN TAG TYPE STRING!");
            }

            // Any general category or subcategory containing "SCALE" in any case marks a scale
            // tag; the inner break leaves only the subcategory loop, so the check after it ends
            // the outer one.
            IsScaleTag = false;

            foreach (KeyValuePair<string, List<string>> kvp in TagDetails.GeneralAndSubCategories)
            {
                if (kvp.Key.ToUpper().Contains("SCALE"))
                {
                    IsScaleTag = true;
                    break;
                }
                foreach (string cat in kvp.Value)
                {
                    if (cat.ToUpper().Contains("SCALE"))
                    {
                        IsScaleTag = true;
                        break;
                    }
                }
                if (IsScaleTag) break;
            }

            //Definitions for other aspects of the tag item class
            if (TagDetails.size.Length > 0)
            {
                Length = SupportFunctions.StringToShort(TagDetails.size);
            }
            else
                Length = 0;

            TagID = SupportFunctions.HexStringToShort(TagDetails.number);

            ProductMask = (ushort)SupportFunctions.StringToInt(TagDetails.product_mask);

            //Make the tag container for the default value
            MasterValue = MakeTagContainer(TagID, TagDetails.default_value);

            //Generate the dictionary for tag ids per sub-case
            if (BlockInfToId.Count == 0)
            {
                // An empty shared map means this is the first definition, which must be
                // CI_INTERFACE_TYPE. Its interface values map each interface name to that
                // interface's tag id, and a repeated name makes Add throw.
                if (TagDetails.name.CompareTo("CI_INTERFACE_TYPE") != 0)
                    throw new SystemException("UNEXPECTED FIRST TAG ITEM  ~ NOT CI_INTERFACE_TYPE");

                //Special case we need to treat this tag id as a test port write capable tag
                TestPortWrite = true;

                foreach (KeyValuePair<string, string> kvp in TagDetails.InterfaceValues)
                {
                    string key = kvp.Key;
                    UInt16 value = SupportFunctions.HexStringToShort(kvp.Value);

                    BlockInfToId.Add(key, value);
                }
            }

            // Keys are interface tag ids from the shared map, and the values are containers with
            // this tag's id holding that interface's default. An interface name missing from the
            // map throws KeyNotFoundException.
            DefaultInterfaceValues = new Dictionary<ushort, TagContainer>();
            foreach (KeyValuePair<string, string> kvp in TagDetails.InterfaceValues)
            {
                UInt16 tagid = BlockInfToId[kvp.Key];

                DefaultInterfaceValues.Add(tagid, MakeTagContainer(TagID, kvp.Value));
            }

            // Joins the number, name, text, size, categories, set flags and type, upper-cased so
            // that an upper-cased query can match any of them.
            StringBuilder sb = new StringBuilder();
            sb.Append(TagDetails.number);
            sb.Append(" ");
            sb.Append(TagDetails.name);
            sb.Append(" ");
            sb.Append(TagDetails.desc);
            sb.Append(" ");
            sb.Append(TagDetails.notes);
            sb.Append(" ");
            sb.Append("Bytes " + TagDetails.size);
            foreach (KeyValuePair<string, List<string>> x in TagDetails.GeneralAndSubCategories)
            {
                sb.Append(x.Key);
                sb.Append(" ");
                foreach (string subcat in x.Value)
                {
                    sb.Append(subcat);
                    sb.Append(" ");
                }
            }
            if (TestPortRead) sb.Append(" TestPortRead ");
            if (TestPortWrite) sb.Append(" TestPortWrite ");
            if (HostRead) sb.Append(" HostRead ");
            if (HostWrite) sb.Append(" HostWrite ");
            if (LabelWrite) sb.Append(" LabelWrite ");
            if (TestPortRead) sb.Append(" TestPortRead ");
            if (AccessPRG) sb.Append(" AccessPRG ");
            if (AccessSealed) sb.Append(" AccessSealed ");
            if (AccessCentralized) sb.Append(" AccessCentralized ");
            if (AccessIPE_V) sb.Append(" AccessIPE_V ");
            if (AccessIPH_V) sb.Append(" AccessIPH_V ");
            if (AccessIPE_2D) sb.Append(" AccessIPE_2D ");
            if (AccessPH_TDR) sb.Append(" AccessPH_TDR ");
            sb.Append(" " + TagType.ToString() + " ");

            SearchString = sb.ToString().ToUpper();

            if (!SearchString.Contains(TagDetails.number.ToUpper()))
                throw new Exception("WRONG!");
        }

        /// <summary>
        /// The checks run in order, and the first failure returns false: null, wrong id, null
        /// value, then capability. When DoNotRead is true the tag needs TestPortRead, and when
        /// DoNotWrite is true it needs TestPortWrite. Only Enumeration and Range check the value;
        /// other types pass at this point.
        /// </summary>
        public bool ValidateTagItem(TagContainer tc, bool DoNotRead, bool DoNotWrite)
        {
            if (tc == null)
                return false;

            if (tc.TagID != TagID)
                return false;

            if (!tc.Valid)
            {
                return false;
            }

            if (DoNotRead && !TestPortRead)
            {
                return false;
            }
            if (DoNotWrite && !TestPortWrite)
            {
                return false;
            }

            switch (TagType)
            {
                case TagType.Enumeration:
                    // An enumeration value passes when its bytes as a hex string equal one of the
                    // listed values; the keys are not consulted.
                    string key = SupportFunctions.ByteArraytoHexString(tc.Value);
                    if (!TagDetails.Values.ContainsValue(key))
                    {
                        return false;
                    }
                    break;
                case TagType.Range:
                    // Text that Int32.Parse rejects throws out of this method instead of returning
                    // false.
                    string val = SupportFunctions.ByteArrayToIntString(tc.Value);
                    int inum = Int32.Parse(val);

                    int min = Int32.Parse(TagDetails.minimum);
                    int max = Int32.Parse(TagDetails.maximum);
                    int inc = Int32.Parse(TagDetails.increment);

                    // Range accepts min, min+inc, ... up to max, e.g. min 0, max 10, inc 5 accepts
                    // 0, 5 and 10. The step is checked by remainder, so a maximum near the int
                    // maximum takes no loop; an increment of zero throws.
                    bool ret_val = inum >= min && inum <= max && ((long)inum - min) % inc == 0;

                    // Besides the stepped range, the default value, when it holds bytes, and any
                    // listed value are accepted even outside the minimum and maximum.
                    if (MasterValue.CompareTo(tc) == 0)
                        ret_val = true;

                    foreach (KeyValuePair<string, string> kvp in TagDetails.Values)
                    {
                        if (Int32.Parse(kvp.Value).CompareTo(inum) == 0)
                        {
                            ret_val = true;
                            break;
                        }
                    }

                    if (!ret_val)
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Empty text gives a container with a null value, which is not Valid; any other text is
        /// parsed as hex bytes.
        /// </summary>
        private TagContainer MakeTagContainer(UInt16 TagID, string value)
        {
            TagContainer retval = null;

            //Check for null or empty value
            if (value.CompareTo("") == 0)
            {
                retval = new TagContainer(TagID, null);
            }
            else
            {
                byte[] val = SupportFunctions.HexStringToByteArray(value);
                retval = new TagContainer(TagID, val);
            }

            return retval;
        }

        /// <summary>
        /// Removes bytes from the front of the caller's list as it reads, so the list is consumed.
        /// Each tag starts with a two-byte big-endian id; with bit 0x8000 set, the bit is cleared
        /// and the next byte gives the length, otherwise the value is one byte. E.g. 81 23 02 AA BB
        /// 00 10 07 gives tag 0x0123 {AA BB} and tag 0x0010 {07}.
        /// </summary>
        public static List<TagContainer> MakeTagsFromBlockRead(List<byte> BlockBytes)
        {
            List<TagContainer> ret_val = new List<TagContainer>();

            try
            {
                bool Done = false;

                do
                {
                    // Stops once fewer than two bytes remain, so a single trailing byte is left in
                    // the list.
                    if (BlockBytes.Count > 1)
                    {
                        byte temp_len = 1;

                        ushort temp_id = (ushort)(BlockBytes[0] << 8);
                        BlockBytes.RemoveAt(0);
                        temp_id |= BlockBytes[0];
                        BlockBytes.RemoveAt(0);

                        if ((temp_id & 0x8000) > 0)
                        {
                            temp_id &= 0x7FFF;

                            // A flagged id with no byte left for its length throws here and lands
                            // in the catch; a length byte of 0 gives an empty value.
                            temp_len = BlockBytes[0];
                            BlockBytes.RemoveAt(0);
                        }

                        List<byte> temp_list = new List<byte>();

                        // A length longer than the remaining bytes returns null and drops tags
                        // already read, whereas an exception is logged and returns an empty list.
                        if (temp_len > BlockBytes.Count)
                        {
                            return null;
                        }

                        for (int i = 0; i < temp_len; i++)
                        {
                            temp_list.Add(BlockBytes[0]);
                            BlockBytes.RemoveAt(0);
                        }

                        ret_val.Add(new TagContainer(temp_id, temp_list.ToArray()));

                    }
                    else
                    {
                        Done = true;
                    }
                } while (!Done);
            }
            catch (Exception e)
            {
                Logger temp_log = new Logger(typeof(TagItemDetails).Name);
                temp_log.Error(e);
                ret_val.Clear();
            }

            return ret_val;
        }
    }
}
