using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Syvevia.Framework.NavigationList
{
    /// <summary>
    /// How a <see cref="NavigationListColumn"/> gets its width.
    /// </summary>
    public enum NavigationListColumnAutosizeMode
    {
        /// <summary>Exactly <see cref="NavigationListColumn.Width"/>.</summary>
        Fixed,
        /// <summary>The widest value of the column.</summary>
        ByContent,
        /// <summary>The widest of the header and the values.</summary>
        ByHeaderAndContent,
        /// <summary>The header's width; as the last column, all the width that is left.</summary>
        ColumnHeader,
        /// <summary>The longest text of the column in characters, times the font's mean character width.</summary>
        NumberOfCharacters,
        /// <summary>The widest value, but never wider than the width that is left, so the column always shows.</summary>
        AlwaysFit,
        /// <summary>The width left by the other columns (shared by all filling columns), at least the header's width.</summary>
        Fill,
        /// <summary>The width left by the other columns (shared by all filling columns).</summary>
        FillAvailableSpace
    }

    /// <summary>
    /// A column of a <see cref="NavigationList"/>; column i shows the value i of each item.
    /// </summary>
    public class NavigationListColumn
    {
        /// <summary>Title shown in the header row.</summary>
        public string Header { get; set; }

        /// <summary>Width in pixels for <see cref="NavigationListColumnAutosizeMode.Fixed"/>, the least width for the content modes.</summary>
        public int Width { get; set; }

        /// <summary>How the width is found.</summary>
        public NavigationListColumnAutosizeMode AutosizeMode { get; set; }
    }

    /// <summary>
    /// One row of a <see cref="NavigationList"/>: an image, a check box and one text per column.
    /// </summary>
    public class NavigationListItem
    {
        private bool isChecked;
        private bool selected;

        /// <summary>Key of the item in <see cref="NavigationList.Items"/>.</summary>
        public string Name { get; set; }

        /// <summary>The texts, one per column.</summary>
        public string[] Values { get; set; }

        /// <summary>Image drawn before the texts at the list's ImageSize.</summary>
        public Image Image { get; set; }

        /// <summary>Any object the caller keeps with the item.</summary>
        public object Tag { get; set; }

        /// <summary>
        /// State of the check box; a change raises the list's OnItemCheckedChanged.
        /// </summary>
        public bool Checked
        {
            get { return this.isChecked; }
            set
            {
                if (this.isChecked != value)
                {
                    this.isChecked = value;
                    if (this.Owner != null)
                    {
                        this.Owner.ItemCheckedChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// Whether the item is selected. Set before the item is added, it becomes the list's
        /// selection when it is added; without Multiselect, selecting it deselects the others.
        /// </summary>
        public bool Selected
        {
            get { return this.selected; }
            set
            {
                if (this.selected != value)
                {
                    if (this.Owner != null)
                    {
                        this.Owner.SelectItem(this, value, true);
                    }
                    else
                    {
                        this.selected = value;
                    }
                }
            }
        }

        internal NavigationList Owner { get; set; }

        internal NavigationListGroup Group { get; set; }

        internal void SetSelected(bool value)
        {
            this.selected = value;
        }
    }

    /// <summary>
    /// A titled group of items, shown under a group row when the list's ShowGroups is set.
    /// </summary>
    public class NavigationListGroup
    {
        private readonly List<NavigationListItem> items = new List<NavigationListItem>();

        /// <summary>Text of the group row.</summary>
        public string Title { get; set; }

        internal NavigationList Owner { get; set; }

        internal IList<NavigationListItem> Items
        {
            get { return this.items; }
        }

        /// <summary>
        /// Adds an item to the group, and to the list if the group is already in one.
        /// </summary>
        public void AddItem(NavigationListItem item)
        {
            item.Group = this;
            this.items.Add(item);
            if (this.Owner != null)
            {
                this.Owner.AddItem(item);
            }
        }
    }

    /// <summary>
    /// The items of a list, grouped or not, in the order they were added.
    /// </summary>
    public class NavigationListItemCollection : ReadOnlyCollection<NavigationListItem>
    {
        internal NavigationListItemCollection(IList<NavigationListItem> list)
            : base(list)
        {
        }

        /// <summary>
        /// The first item with this name, or null.
        /// </summary>
        public NavigationListItem this[string name]
        {
            get
            {
                foreach (NavigationListItem item in this)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Names the item an event of a <see cref="NavigationList"/> is about.
    /// </summary>
    public class NavigationListEventArgs : EventArgs
    {
        public NavigationListEventArgs(NavigationListItem item)
        {
            this.Item = item;
        }

        /// <summary>The item, or null when no item is concerned.</summary>
        public NavigationListItem Item { get; private set; }
    }
}
