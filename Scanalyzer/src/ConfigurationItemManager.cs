/*
 * Builds a scanner model's configuration definition by reading its database XML once, in a single
 * forward pass. Tag items, interface names and category indexes are filled while reading, and
 * every interface starts as its own block. SetBlockOverlay later replaces that identity map with
 * the scanner's real interface-to-block grouping. BlockInterfaces, and therefore the default,
 * master and blank configurations, follow whichever map is current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Scanalyzer.TestPortCommandsNameSpace;

namespace Scanalyzer
{
    /// <summary>
    /// The definition of one scanner model's configuration, read from its database XML: the
    /// product, its interfaces, and one TagItemDetails per tagitem in file order. Until the
    /// scanner's block overlay is set, each interface is its own block.
    /// </summary>
    public class ConfigurationItemManager
    {
        public readonly string Product = "";
        public readonly string Release = "";
        public readonly string ConfigFileName;

        /// <summary>
        /// Tag ID to its definition; a later tagitem with the same ID replaces the earlier one.
        /// </summary>
        public readonly Dictionary<ushort, TagItemDetails> TagItems = new Dictionary<ushort, TagItemDetails>();
        /// <summary>
        /// Interface ID to its name, built from the IDs that TagItemDetails assigned while reading.
        /// </summary>
        public readonly Dictionary<ushort, string> InterfaceToNames = new Dictionary<ushort, string>();

        /// <summary>
        /// Category to its tags, and category to subcategory to its tags.
        /// </summary>
        public readonly Dictionary<string, List<ushort>> CategoriesAndValues = new Dictionary<string, List<ushort>>();
        /// <summary>
        /// Has a key for every key in CategoriesAndValues, even one with no subcategories;
        /// ConfigManager indexes it by each category without checking.
        /// </summary>
        public readonly Dictionary<string, Dictionary<string, List<ushort>>> CatSubCategories = new Dictionary<string, Dictionary<string, List<ushort>>>();

        /// <summary>
        /// Interface to the interface that stands for its block.
        /// </summary>
        private Dictionary<ushort, ushort> BlockOverlay = new Dictionary<ushort, ushort>();

        /// <summary>
        /// Set only when SetBlockOverlay received at least one interface it knows.
        /// </summary>
        public bool IsBlockOverlayComplete { get; private set; }

        private Logger Log = null;

        public ConfigurationItemManager(Stream xml, string fileName, SelectScannerConfig ssc)
        {
            Log = new Logger(this);
            ConfigFileName = fileName;

            // Interface names in the order their elements appear; each tagitem reads its values
            // against the names seen before it.
            List<string> interfaceNames = new List<string>();
            // Filled by TagItemDetails, by ref, with each interface name's ID; it becomes
            // InterfaceToNames after the pass.
            Dictionary<string, ushort> nameToId = new Dictionary<string, ushort>();

            using (XmlReader reader = XmlReader.Create(xml))
            {
                bool onTag = false;
                // When the previous tagitem left the reader already on the next tagitem element,
                // the loop skips Read; otherwise that element would be passed over and its tag
                // lost.
                while (onTag || reader.Read())
                {
                    onTag = false;
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    switch (reader.Name)
                    {
                        case "product":
                            // ReadString takes the element's text content.
                            Product = reader.ReadString();
                            break;
                        case "release":
                            Release = reader.ReadString();
                            break;
                        case "interface":
                            interfaceNames.Add(reader.ReadString());
                            break;
                        case "tagitem":
                            TagItemDetails tid = new TagItemDetails(new TagStrings(reader, interfaceNames), ref nameToId);
                            AddTag(tid);
                            // TagStrings leaves the reader on the next tagitem.
                            onTag = reader.NodeType == XmlNodeType.Element && reader.Name == "tagitem";
                            break;
                    }
                }
            }

            // Every interface starts as its own block, so BlockInterfaces returns all interfaces
            // until the scanner's overlay is set.
            foreach (KeyValuePair<string, ushort> kvp in nameToId)
            {
                InterfaceToNames[kvp.Value] = kvp.Key;
                BlockOverlay[kvp.Value] = kvp.Value;
            }
            Log.Log("Loaded {0}: {1} {2}, {3} tags, {4} interfaces.", fileName, Product, Release, TagItems.Count, InterfaceToNames.Count);
        }

        private void AddTag(TagItemDetails tid)
        {
            TagItems[tid.TagID] = tid;
            // A tag is listed under each of its general categories and under each of that
            // category's subcategories.
            foreach (KeyValuePair<string, List<string>> cat in tid.TagDetails.GeneralAndSubCategories)
            {
                if (!CategoriesAndValues.ContainsKey(cat.Key))
                {
                    // Both maps get the category together, which keeps the key sets of the two
                    // maps in step.
                    CategoriesAndValues.Add(cat.Key, new List<ushort>());
                    CatSubCategories.Add(cat.Key, new Dictionary<string, List<ushort>>());
                }
                CategoriesAndValues[cat.Key].Add(tid.TagID);
                foreach (string sub in cat.Value)
                {
                    if (!CatSubCategories[cat.Key].ContainsKey(sub))
                    {
                        CatSubCategories[cat.Key].Add(sub, new List<ushort>());
                    }
                    CatSubCategories[cat.Key][sub].Add(tid.TagID);
                }
            }
        }

        /// <summary>
        /// A new list, so callers can change it without touching InterfaceToNames.
        /// </summary>
        public List<ushort> Interfaces()
        {
            return new List<ushort>(InterfaceToNames.Keys);
        }

        /// <summary>
        /// One interface per block: the interface that stands for it.
        /// </summary>
        public List<ushort> BlockInterfaces()
        {
            // Collects the distinct representatives in map order. With overlay 1→1, 2→1, 3→3, the
            // result is [1, 3].
            List<ushort> blocks = new List<ushort>();
            foreach (ushort inf in BlockOverlay.Values)
            {
                if (!blocks.Contains(inf))
                {
                    blocks.Add(inf);
                }
            }
            return blocks;
        }

        /// <summary>
        /// The interface that stands for inf's block, or 0 for an interface it does not know.
        /// </summary>
        public ushort TranslateInterface(ushort inf)
        {
            ushort block;
            // The 0 lets callers tell an unknown interface from a known one.
            return BlockOverlay.TryGetValue(inf, out block) ? block : (ushort)0;
        }

        /// <summary>
        /// Takes the scanner's supported interfaces and its interface to block map; the first
        /// interface of each block stands for it.
        /// </summary>
        public void SetBlockOverlay(ReadInterfaceAndBlockInformationResponse ifBlock, ReadValidIFTypesAndConfigBlocksResponse ifTypes)
        {
            List<ushort> valid = ifBlock.ValidInterfaces();
            Dictionary<ushort, byte> blocks = ifTypes.GetInterfaceToBlocks();
            Dictionary<byte, ushort> blockToInterface = new Dictionary<byte, ushort>();
            Dictionary<ushort, ushort> overlay = new Dictionary<ushort, ushort>();

            // Walks the scanner's valid interfaces in its order, so the first of them in each
            // block becomes that block's representative. For example, with 4 and 7 in block 2, the
            // overlay gets 4→4 and 7→4.
            foreach (ushort inf in valid)
            {
                // Interfaces the database does not name, or that have no block in the scanner's
                // map, are left out of the overlay altogether.
                if (!InterfaceToNames.ContainsKey(inf) || !blocks.ContainsKey(inf))
                {
                    continue;
                }
                byte block = blocks[inf];
                if (!blockToInterface.ContainsKey(block))
                {
                    blockToInterface.Add(block, inf);
                }
                overlay.Add(inf, blockToInterface[block]);
            }

            // When nothing matched, the previous overlay and completion flag are kept, so the grid
            // still has columns.
            if (overlay.Count > 0)
            {
                BlockOverlay = overlay;
                IsBlockOverlayComplete = true;
            }
            else
            {
                Log.Error("No known interface in the scanner's block information.");
            }
        }

        /// <summary>
        /// Each tag's default value for each interface.
        /// </summary>
        public ConfigurationContainer GetDefaultConfiguration()
        {
            ConfigurationContainer cc = GetBlankConfiguration("Default " + Product);
            // Only block interfaces are filled, and a tag gets a value only where it has a valid
            // default for that interface.
            foreach (ushort inf in BlockInterfaces())
            {
                foreach (TagItemDetails tid in TagItems.Values)
                {
                    TagContainer tc;
                    if (tid.DefaultInterfaceValues.TryGetValue(inf, out tc) && tc.Valid)
                    {
                        cc.SetInterfaceTagItem(inf, tc);
                    }
                }
            }
            return cc;
        }

        /// <summary>
        /// Each tag's default value on every interface.
        /// </summary>
        public ConfigurationContainer GetMasterConfiguration()
        {
            ConfigurationContainer cc = GetBlankConfiguration("Master " + Product);
            // Every block interface receives the same MasterValue, so the master does not vary
            // between interfaces.
            foreach (ushort inf in BlockInterfaces())
            {
                foreach (TagItemDetails tid in TagItems.Values)
                {
                    if (tid.MasterValue.Valid)
                    {
                        cc.SetInterfaceTagItem(inf, tid.MasterValue);
                    }
                }
            }
            return cc;
        }

        /// <summary>
        /// No tags; its current interface is the first block's.
        /// </summary>
        public ConfigurationContainer GetBlankConfiguration(string name)
        {
            ConfigurationContainer cc = new ConfigurationContainer(this, name);
            // Needs at least one interface; with none, indexing the empty list throws.
            cc.CurrentInterface = BlockInterfaces()[0];
            return cc;
        }
    }
}
