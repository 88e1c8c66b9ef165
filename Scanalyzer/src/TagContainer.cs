/*
 * Holds one tag as a 16-bit id plus its own copy of the value bytes, where a null value marks the
 * tag as not valid. The constructors and Clone copy the array, so later changes to the caller's
 * array do not reach a container. CompareTo tests id and byte equality, and the remaining methods
 * render or encode the tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Scanalyzer
{
    public class TagContainer : IComparable
    {
        public readonly UInt16 TagID;

        public readonly byte[] Value;

        public TagContainer(UInt16 tag_id, byte[] value)
        {
            TagID = tag_id;

            if (value != null)
            {
                Value = new byte[value.Length];
                value.CopyTo(Value, 0);
            }
            else
            {
                Value = null;
            }
        }
        public TagContainer(TagContainer tc)
        {
            TagID = tc.TagID;
            if (tc.Value != null)
            {
                Value = new byte[tc.Value.Length];
                tc.Value.CopyTo(Value, 0);
            }
            else
            {
                Value = null;
            }
        }

        /// <summary>
        /// Returns 0 only when the other object is a TagContainer with the same id, and both values
        /// are non-null and equal byte for byte; every other case gives -1, so two containers with
        /// null values never compare equal.
        /// </summary>
        public int CompareTo(object o)
        {
            if (o == null || o.GetType() != typeof(TagContainer)) return -1;
            else
            {
                TagContainer tc = (TagContainer)o;

                if (!(TagID == tc.TagID && Valid && tc.Valid)) return -1;
                else
                {
                    if (Value.Length != tc.Value.Length) return -1;
                    else
                    {
                        for (int i = 0; i < Value.Length; i++)
                        {
                            if (Value[i] != tc.Value[i]) return -1;
                        }
                        return 0;
                    }
                }

            }
        }

        public bool Valid
        {
            get
            {
                if (Value != null)
                    return true;
                return false;
            }
        }

        public TagContainer Clone()
        {
            return new TagContainer(this);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Tag:" + TagID.ToString("X4") + " ");
            if (Valid)
            {
                sb.Append("Value:");
                foreach (byte b in Value)
                {
                    sb.Append(b.ToString("X2") + " ");
                }
                // Drops the trailing space left by the last byte, if there is one.
                if (Value.Length > 0)
                    sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }
        /// <summary>
        /// Writes the id as four hex digits, then two per byte with no spaces; e.g. tag 0x0123 with
        /// bytes 0A FF gives "01230AFF".
        /// </summary>
        public string ToBarcodeString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(TagID.ToString("X4"));
            if (Valid)
            {
                foreach (byte b in Value)
                {
                    sb.Append(b.ToString("X2"));
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Encodes one tag for a block with the id's high byte first. A value longer than one byte
        /// sets bit 0x8000 of the id and adds a length byte; e.g. id 0x0123 with {05} gives 01 23
        /// 05, and with {AA BB} gives 81 23 02 AA BB. Expects Valid.
        /// </summary>
        public static byte[] TagContainerToBlockBytes(TagContainer tc)
        {
            List<byte> ret_val = new List<byte>();

            ushort temp_tagid = tc.TagID;
            if (tc.Value.Length > 1)
                temp_tagid |= 0x8000;

            ret_val.Add((byte)(temp_tagid >> 8));
            ret_val.Add((byte)(temp_tagid));

            if (tc.Value.Length > 1)
                ret_val.Add((byte)(tc.Value.Length));

            ret_val.AddRange(tc.Value);

            return ret_val.ToArray();
        }
    }
}
