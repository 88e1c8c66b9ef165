/*
 * Orders tree nodes so that category and subcategory header names come before all other nodes, and
 * each of the two groups is sorted by its text. SetCIM fills the static header list that every
 * instance shares, so it must run before sorting and again whenever the configuration manager
 * changes.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Scanalyzer;

namespace Scanalyzer.Application_Forms
{
    public class NodeSorter : IComparer
    {
        private static System.Collections.Generic.List<string> Headers = new System.Collections.Generic.List<string>();

        public int Compare(object x, object y)
        {
            TreeNode tx = x as TreeNode;
            TreeNode ty = y as TreeNode;

            //were these from the first depths?
            bool FirstTx = Headers.Contains(tx.Text);
            bool FirstTy = Headers.Contains(ty.Text);

            // Example: header "Zeta" against non-header "Alpha" returns -1, so the header sorts
            // first even though its text sorts later.
            if (FirstTx & FirstTy)
            {
                return tx.Text.CompareTo(ty.Text);
            }
            else if (FirstTx)
            {
                return -1;
            }
            else if (FirstTy)
            {
                return 1;
            }
            else
            {
                return tx.Text.CompareTo(ty.Text);
            }
        }
        
        internal static void SetCIM(ConfigurationItemManager CIM)
        {
            // Cleared first so that names from a previously set manager don't linger.
            Headers.Clear();
            foreach (string First in CIM.CategoriesAndValues.Keys)
            {
                if (!Headers.Contains(First))
                {
                    Headers.Add(First);
                }
                foreach (string Second in CIM.CatSubCategories[First].Keys)
                {
                    if (!Headers.Contains(Second))
                    {
                        Headers.Add(Second);
                    }
                }
            }
        }
    }
}
