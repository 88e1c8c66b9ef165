using System;
using System.Collections.Generic;
using System.Xml;

namespace Scanalyzer
{
    /// <summary>
    /// Stores all the strings required to show all the details of a particular tag in the PLC editor.
    /// </summary>
    public class TagStrings
    {
        /// <summary>
        /// Name of the program the tag belongs to, or blank for controller scoped tags.
        /// </summary>
        public readonly string label_prog;
        /// <summary>
        /// Class/Type of tag. (Base/Map/Consumed/Produced/Alias/Extended)
        /// </summary>
        public readonly string tag_type;
        /// <summary>
        /// Is the tag read only?
        /// </summary>
        public readonly string read_only;
        /// <summary>
        /// Element number in routine.
        /// </summary>
        public readonly string number;
        /// <summary>
        /// Name of the tag.
        /// </summary>
        public readonly string name;
        /// <summary>
        /// Description of the tag.
        /// </summary>
        public readonly string desc;
        /// <summary>
        /// The type of the tag. (DINT, REAL, etc.)
        /// </summary>
        public readonly string type;
        /// <summary>
        /// The size, of array tags.
        /// </summary>
        public readonly string size;
        /// <summary>
        /// The units, of unoriginal tags.
        /// </summary>
        public readonly string units;
        /// <summary>
        /// The constants list.
        /// </summary>
        public readonly Dictionary<string, string> Values;
        /// <summary>
        /// The minimum value.
        /// </summary>
        public readonly string minimum;
        /// <summary>
        /// The maximum value.
        /// </summary>
        public readonly string maximum;
        /// <summary>
        /// The increment value.
        /// </summary>
        public readonly string increment;
        /// <summary>
        /// Notes, usually for parameters.
        /// </summary>
        public readonly string notes;
        /// <summary>
        /// A list of the general categories, with lists of subcategories, that the tag belongs to.
        /// </summary>
        public readonly Dictionary<string, List<string>> GeneralAndSubCategories;
        public readonly string product_mask;
        public readonly string default_value;
        /// <summary>
        /// Value for the interface.
        /// </summary>
        public readonly Dictionary<string, string> InterfaceValues;

        /// <summary>
        /// Makes a TagStrings object.
        /// </summary>
        /// <param name="reader">An XmlReader containing a valid Tag.</param>
        /// <param name="interfaces">The names of the tag's Interfaces.</param>
        public TagStrings(XmlReader reader, IEnumerable<string> interfaces)
        {
            // Holds the most recent category name while subcategories are read.
            string major_cat = "";
            InterfaceValues = new Dictionary<string, string>();
            Values = new Dictionary<string, string>();
            GeneralAndSubCategories = new Dictionary<string, List<string>>();
            // The reader must sit on the tag's own element. The do-while checks the element's name
            // first, which matches no case, and then walks its attributes. An element without
            // attributes is therefore read only once.
            do
            {
                switch (reader.Name)
                {
                    case "labelprog":
                        label_prog = reader.Value;
                        break;
                    case "tagtype":
                        tag_type = reader.Value;
                        break;
                    case "readonly":
                        read_only = reader.Value;
                        break;
                    default:
                        break;
                }
            } while (reader.MoveToNextAttribute());
            // If no further "tagitem" follows, the loop runs until the reader reaches the end of
            // the document.
            while (reader.Read())
            {
                // Closing tags are skipped. Without this, an end element with a matching name
                // would be read again as if it were a new field.
                if (reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.Name)
                    {
                        case "tagitem":
                            // A start tag named "tagitem" belongs to the next tag. Reading stops
                            // there and leaves the reader on that element, so the caller can build
                            // the next TagStrings from the same reader.
                            return;
                        // The type, size and units come from the attributes of "values". An
                        // attribute left out keeps that field null.
                        case "values":
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "type":
                                        type = reader.Value;
                                        break;
                                    case "size":
                                        size = reader.Value;
                                        break;
                                    case "units":
                                        units = reader.Value;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case "value":
                            string value, constant;
                            if (reader.HasAttributes)
                            {
                                // Only the first attribute is taken, as the constant. Its name is
                                // never checked.
                                reader.MoveToNextAttribute();
                                constant = reader.Value;
                                value = reader.ReadString();
                                // When the same value text appears more than once, the first
                                // constant is kept and later ones are dropped. The check also
                                // avoids the exception Dictionary.Add throws on a duplicate key.
                                if (!Values.ContainsKey(value))
                                {
                                    Values.Add(value, constant);
                                }
                            }
                            else
                            {
                                value = reader.Name;
                                constant = reader.ReadString();
                                // A "value" element without attributes and with empty text adds
                                // nothing.
                                if (constant != "")
                                {
                                    if (!Values.ContainsKey(value))
                                    {
                                        Values.Add(value, constant);
                                    }
                                }
                            }
                            break;
                        case "minimum":
                            minimum = reader.ReadString();
                            break;
                        case "maximum":
                            maximum = reader.ReadString();
                            break;
                        case "increment":
                            increment = reader.ReadString();
                            break;
                        case "category":
                            // The first attribute of "category" is used as the general category
                            // name, whatever that attribute is called.
                            reader.MoveToNextAttribute();
                            if (!GeneralAndSubCategories.ContainsKey(reader.Value))
                            {
                                GeneralAndSubCategories.Add(reader.Value, new List<string>());
                            }
                            // Remembered so that the "subcategory" elements after it are filed
                            // under this category.
                            major_cat = reader.Value;
                            break;
                        case "subcategory":
                            // A subcategory must come after a category. Before one, major_cat is
                            // still "", which is not a key unless a category with an empty name
                            // was added, and the indexer throws KeyNotFoundException.
                            GeneralAndSubCategories[major_cat].Add(reader.ReadString());
                            break;
                        case "number":
                            number = reader.ReadString();
                            break;
                        case "name":
                            name = reader.ReadString();
                            break;
                        case "notes":
                            notes = reader.ReadString();
                            break;
                        case "productmask":
                            product_mask = reader.ReadString();
                            break;
                        case "desc":
                            desc = reader.ReadString();
                            break;
                        case "default":
                            default_value = reader.ReadString();
                            break;
                        default:
                            // Any other element is kept only if its name exactly matches one of
                            // the given interface names, using an ordinal string comparison. All
                            // other elements are ignored.
                            foreach (string s in interfaces)
                            {
                                if (s.CompareTo(reader.Name) == 0)
                                {
                                    // A second element with the same interface name makes
                                    // Dictionary.Add throw ArgumentException.
                                    InterfaceValues.Add(reader.Name, reader.ReadString());
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
