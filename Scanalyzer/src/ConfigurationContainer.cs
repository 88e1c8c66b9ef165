/*
 * Keeps one configuration as a set of tag values per interface, where FullConfig maps a translated
 * interface id to a dictionary of TagContainer objects keyed by tag id. A caller selects an
 * interface through CurrentInterface, and the indexer then reads and writes tags on that
 * interface. The reads and writes go through GetInterfaceTagItem and SetInterfaceTagItem, which
 * translate the interface through ConfigMaster. Values are cloned on every read and write, so
 * stored objects are never shared with callers. Clone, MergeOverwriteConfig and GetDifferencesFrom
 * build on these accessors, and they save and restore CurrentInterface around their work.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Scanalyzer
{
    public class ConfigurationContainer
    {
        string _Config_Name_Internal = null;
        public string ConfigurationName
        {
            get
            {
                return _Config_Name_Internal;
            }

            // Each character that is invalid in a file name becomes a space, so "a/b" is stored as
            // "a b". A null value throws, because Replace is called on it.
            set
            {
                char[] invalid = Path.GetInvalidFileNameChars();

                string newname = value;

                foreach (char c in invalid)
                {
                    newname = newname.Replace(c,' ');
                }
            
                _Config_Name_Internal = newname;
            }
        }

        /// <summary>
        /// Clone and MergeOverwriteConfig copy this through ConfigurationULE.Clone rather than
        /// sharing it.
        /// </summary>
        public ConfigurationULE ULE = null;
        public bool Factory = false;
        public bool User = false;

        public readonly ConfigurationItemManager ConfigMaster;
        
        ///  Be careful
        /// The configuration container has a full configuration vs the items in ConfigMaster.
        /// If a new item from a later APROM version is used, it wont be in the full configuration
        /// until using the AddTagItem method.
        Dictionary<ushort, Dictionary<ushort, TagContainer> > FullConfig =
            new Dictionary<ushort, Dictionary<ushort, TagContainer> >();

        /// <summary>
        /// Counts every entry on the translated current interface, including tags whose Valid flag
        /// is false, so it can be larger than GetTags().Count.
        /// </summary>
        public int TagCount
        {
            get
            {
                return (FullConfig[InternalInterface].Count);
            }
        }

        public int FullTagCount
        {
            get 
            {
                int count = 0;

                foreach (KeyValuePair<ushort, Dictionary<ushort, TagContainer>> interface_kvp in FullConfig)
                {
                    count += interface_kvp.Value.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Holds the untranslated interface id. Code that touches FullConfig converts it first,
        /// through InternalInterface or ConfigMaster.TranslateInterface.
        /// </summary>
        ushort current_interface = 0;
        public ushort CurrentInterface
        {
            get
            {
                return current_interface;
            }

            set
            {
                current_interface = value;
            }
        }
        
        /// Maintenance Methods
        public void RemoveTagItem(ushort id)
        {
            // Removes the id from every interface that holds it. Only the inner dictionaries
            // change, so enumerating the outer keys stays valid.
            foreach (ushort intf in FullConfig.Keys)
            {
                if (FullConfig[intf].ContainsKey(id))
                {
                    FullConfig[intf].Remove(id);
                }
            }
        }

        public void AddTagItem(ushort id)
        {
            // An id unknown to ConfigMaster is ignored. Existing entries are left alone, and an
            // interface without a default value for the id gets no entry.
            if (ConfigMaster.TagItems.ContainsKey(id))
            {
                TagItemDetails detail = ConfigMaster.TagItems[id];

                foreach (ushort intf in FullConfig.Keys)
                {
                    if (!FullConfig[intf].ContainsKey(id))
                    {
                        if (detail.DefaultInterfaceValues.ContainsKey(intf))
                        {
                            TagContainer tcn = detail.DefaultInterfaceValues[intf].Clone();
                            FullConfig[intf].Add(id, tcn);
                        }
                    }
                }
            }
        }

        public List< string > Notes = new List<string>();

        public ConfigurationContainer(ConfigurationItemManager config_master, string config_name)
        {
            ConfigMaster = config_master;
            ConfigurationName = config_name;

            // The interface keys are fixed here. Later code indexes FullConfig directly and throws
            // KeyNotFoundException for any interface not added at this point.
            foreach (ushort intf in config_master.BlockInterfaces())
            {
                FullConfig.Add(intf, new Dictionary<ushort, TagContainer>());
            }
        }

        ushort InternalInterface
        {
             get
             {
                 return ConfigMaster.TranslateInterface(CurrentInterface);
             }
        }
        
        public void MergeOverwriteConfig(ConfigurationContainer cc)
        {
            /// Save the current interface.
            ushort current = cc.CurrentInterface;

            /// Copy by interface until we do the current, by-passing the ones that are already done.
            foreach (ushort interface_selector in ConfigMaster.BlockInterfaces())
            {
                // The interface that was current in cc is skipped here and copied last, after both
                // containers are switched back to it.
                if ( interface_selector == current)
                    continue;

                /// Move to the target IFS 
                cc.CurrentInterface = interface_selector;
                this.CurrentInterface = interface_selector;

                /// Sync all the settings
                foreach (ushort id in cc.GetTags())
                {
                    // Only tags that are valid in cc are copied, and each one overwrites ours.
                    // Tags that cc lacks keep their existing values.
                    this[id] = cc[id];
                } 
            }

            /// Restore the current interface
            cc.current_interface = current;
            this.CurrentInterface = current;

            /// Update the current interface
            foreach (ushort id in cc.GetTags())
            {
                this[id] = cc[id];
            }

            // When cc has no ULE, this container keeps its own.
            if (cc.ULE != null)
                this.ULE = cc.ULE.Clone();
            
        }
        
        /// <summary>
        /// The copy starts from a new container, so Notes are not carried over, and tags whose
        /// Valid flag is false are not copied.
        /// </summary>
        public ConfigurationContainer Clone()
        {
            /// Clone their names
            string name = new string(ConfigurationName.ToCharArray());
            ConfigurationContainer cc = new ConfigurationContainer(ConfigMaster, name);


            /// Clone Factory/User Settings
            cc.Factory = this.Factory;
            cc.User = this.User;

            /// Save the current interface.
            ushort current = CurrentInterface;

            /// Copy by interface.
            foreach (ushort interface_selector in ConfigMaster.BlockInterfaces())
            {
                /// Move to the target IFS 
                cc.CurrentInterface = interface_selector;
                this.CurrentInterface = interface_selector;

                /// Sync all the settings
                foreach (ushort id in GetTags())
                {
                    TagContainer tag = this[id];
                    // The getter returns a clone and the setter clones again, so the copy shares
                    // no TagContainer objects with this container.
                    cc[id] = tag;
                } 
            }

            /// Restore the current interface
            CurrentInterface = current;
            cc.CurrentInterface = current;

            if (ULE != null)
                cc.ULE = ULE.Clone();
            
            return cc;
        }

        /// Enumerates the tags whose values differ from those in cc.
        public ConfigurationContainer GetDifferencesFrom(ConfigurationContainer cc)
        {

            string name = String.Format("Delta of {0} from {1}", ConfigurationName, cc.ConfigurationName);
            ConfigurationContainer resultant = new ConfigurationContainer(ConfigMaster, name);

            /// Save the current interfaces of each to restore afterwards.
            ushort old_current = CurrentInterface;
            ushort cc_current = cc.CurrentInterface;

            // Every stored tag is examined, including invalid ones. cc must have each interface
            // key this container has, or the lookup throws. Tags present only in cc do not appear
            // in the result.
            foreach (ushort interface_index in FullConfig.Keys)
            {
                foreach (ushort tag in FullConfig[interface_index].Keys)
                {
                    TagContainer ours = FullConfig[interface_index][tag].Clone();
                  
                    /// If the cc version exists, and its value is the same as ours; not a delta.
                    if (cc.FullConfig[interface_index].ContainsKey(tag))
                    {
                        // Any nonzero CompareTo result counts as a difference, and the result
                        // keeps our cloned value, not cc's.
                        if (cc.FullConfig[interface_index][tag].CompareTo(ours) != 0)
                        {
                            resultant.CurrentInterface = interface_index;
                            resultant.FullConfig[interface_index].Add(tag, ours);
                        }
                    }
                    else
                    {
                        /// If the item isn't in cc, it must be
                        /// Different by definition.
                        resultant.CurrentInterface = interface_index;
                        resultant.FullConfig[interface_index].Add(tag, ours);
                    }
                }
            }

            // The result is marked Factory or User when either input is. ULE content is not
            // compared.
            if (Factory || cc.Factory)
                resultant.Factory = true;

            if (User || cc.User)
                resultant.User = true;

            /// Restore current settings.
            cc.CurrentInterface = cc_current;
            CurrentInterface = old_current;
            
            /// might as well.
            resultant.CurrentInterface = old_current;

            /// Done!
            return resultant;
        }
        
        /// <summary>
        /// Lists the ids on the current interface whose Valid flag is true, in dictionary order.
        /// </summary>
        public List< ushort > GetTags()
        {
            List<ushort> tags = new List<ushort>();

            foreach (ushort tag in this.FullConfig[InternalInterface].Keys)
            {
                TagContainer tc = FullConfig[InternalInterface][tag];

                if (tc.Valid)
                {
                    tags.Add(tag);
                }
            }
            
            return tags;
        }

        /// Get all tag ids across interfaces
        public List< ushort > GetAllTags()
        {
            List<ushort> tags = new List<ushort>();

            foreach (ushort interface_index in FullConfig.Keys)
            {
                foreach (ushort tag in FullConfig[interface_index].Keys)
                {
                    // Collects the union across interfaces in first-seen order. A tag that is
                    // invalid on one interface is still added when a later interface holds a valid
                    // copy, because the Contains check passes until it is added.
                    if (!tags.Contains(tag))
                    {
                        TagContainer tc = FullConfig[interface_index][tag];

                        if (tc.Valid)
                        {
                            tags.Add(tag);
                        }
                    }
                }
            }

            return tags;
        }
        
        public void SetInterfaceTagItem(ushort inf, TagContainer tc)
        {
            ushort interface_selector = ConfigMaster.TranslateInterface(inf);
            
            // The entry is stored under tc.TagID, replacing any earlier one. An interface that was
            // not created in the constructor throws here.
            if (FullConfig[interface_selector].ContainsKey(tc.TagID))
            {
                FullConfig[interface_selector][tc.TagID] = tc.Clone();
            }
            else
            {
                FullConfig[interface_selector].Add(tc.TagID, tc.Clone());
            }
        }

        public TagContainer GetInterfaceTagItem(ushort inf, ushort TagID)
        {
            TagContainer interface_tag = null;

            ushort interface_selector = ConfigMaster.TranslateInterface(inf);

            // Returns null when the interface or the tag is missing, so indexer reads can yield
            // null.
            if (FullConfig.ContainsKey(interface_selector))
            {
                if (FullConfig[interface_selector].ContainsKey(TagID))
                {
                    interface_tag = FullConfig[interface_selector][TagID].Clone();
                }
            }
            
            return interface_tag;
        }

        // Accessors for the current interface.
        public TagContainer this[ushort TagID]
        {
            // Passes the raw current interface, and the called method does the translation.
            get { return GetInterfaceTagItem( current_interface, TagID ); }
            set { SetInterfaceTagItem( current_interface, value ); }
        }
    }
}
