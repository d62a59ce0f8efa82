/*
 * Adds string-based helpers to the checked list box. They read the checked items as their ToString
 * text, check the items whose text is in a given list, and uncheck every item while clearing the
 * selection.
 */
using Zalviria.Win.Core;
using System.Windows.Forms;
using System;
using System.Collections.Generic;

namespace Zalviria.Win.Core.Controls
{
    public class CheckedListBoxEx : CheckedListBox
    {
        public CheckedListBoxEx()
            : base()
        {
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Walks the items in display order, so the result follows list order, not the order they
        /// were checked; it is empty when nothing is checked.
        /// </summary>
        public IList<string> GetCheckedItems()
        {
            var items = new List<string>();

            for (int i = 0, count = Items.Count; i < count; i++)
            {
                if (GetItemChecked(i))
                {
                    var value = Items[i];
                    items.Add(value.ToString());
                }
            }

            return items;
        }

        /// <summary>
        /// Only ever sets checks: items whose text is absent keep their state, so call
        /// ClearCheckedItems first to replace the selection; a null list changes nothing.
        /// </summary>
        public void SetCheckedItems(IList<string> checkedItems)
        {
            if (checkedItems == null)
                checkedItems = new List<string>();

            for (int i = 0, count = Items.Count; i < count; i++)
            {
                var value = Items[i];

                if (checkedItems.Contains(value.ToString()))
                    SetItemChecked(i, true);
            }
        }

        public void ClearCheckedItems()
        {
            for (int i = 0, count = Items.Count; i < count; i++)
            {
                SetItemChecked(i, false);
            }

            this.ClearSelected();
        }
    }
}
