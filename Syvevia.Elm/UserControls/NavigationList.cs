/*
 * Draws a scrollable list of items in a self-painted WinForms control, with an optional header
 * row, group rows and check boxes. Each paint, mouse down, double click, mouse move and arrow-key
 * move rebuilds a ListLayout from the current items, groups, columns and settings, so row
 * positions and column widths are never cached and always match the state of that moment. The
 * mouse and key handlers find rows through that layout and change the selection through
 * SelectItem, which keeps the single-selection rule and raises OnItemSelected. Items and groups
 * get this control as Owner when they are added, and lose it when they are removed or cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syvevia.Framework.NavigationList
{
    /// <summary>
    /// A list of choices drawn as rows: an optional header row, optional group rows, and per item
    /// a check box, an image and one text per column. A click selects an item (a click on its
    /// check box also toggles it), a double click or Enter activates it, Up and Down move the
    /// selection and Space toggles the selected item's check box.
    /// </summary>
    public class NavigationList : UserControl
    {
        #region Fields

        /// <summary>
        /// The flat list of all items in the order they were added. SelectedItem searches in this
        /// order, and without ShowGroups it is also the order shown.
        /// </summary>
        private readonly List<NavigationListItem> items = new List<NavigationListItem>();
        /// <summary>
        /// Groups in the order they were added; with ShowGroups their rows follow the ungrouped
        /// items in this order.
        /// </summary>
        private readonly List<NavigationListGroup> groups = new List<NavigationListGroup>();
        private readonly Collection<NavigationListColumn> columns = new Collection<NavigationListColumn>();
        private readonly NavigationListItemCollection itemCollection;
        /// <summary>
        /// The item under the mouse, drawn in the rollover colours unless it is selected and
        /// highlighted. It is reset to null when that item is removed, on ClearItems and when the
        /// mouse leaves.
        /// </summary>
        private NavigationListItem hoverItem;

        private bool allowWordWrap;
        private int checkboxSize = 32;
        private Color groupBackcolor = SystemColors.Info;
        private Color groupForecolor = SystemColors.InfoText;
        private Color headerBackcolor = SystemColors.ControlDark;
        private Color headerForecolor = SystemColors.ControlText;
        private bool highlightSelection = true;
        private Image imageCheckboxChecked;
        private Image imageCheckboxUnchecked;
        private int imageSize = 32;
        /// <summary>
        /// With this default, Horizontal is 6 and Vertical is 10; both are added to every measured
        /// text width and row height.
        /// </summary>
        private Padding itemPadding = new Padding(3, 5, 3, 5);
        private Color itemRolloverColor = SystemColors.Highlight;
        private Color itemRolloverForecolor = SystemColors.HighlightText;
        private Color itemSelectedColor = SystemColors.ActiveCaption;
        private Color itemSelectedForecolor = SystemColors.ActiveCaptionText;
        /// <summary>
        /// Read only when selecting. Changing it neither repaints nor drops items that are already
        /// selected together.
        /// </summary>
        private bool multiselect;
        private bool showCheckboxes;
        private bool showGroups;
        private bool showHeader;

        #endregion

        #region Constructor

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="NavigationList"/>-Klasse.
        /// </summary>
        public NavigationList()
        {
            this.itemCollection = new NavigationListItemCollection(this.items);
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer lets OnPaint draw
            // everything without flicker. ResizeRedraw matters because column widths depend on the
            // client width. Selectable is what lets Focus in OnMouseDown take effect.
            this.SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            // Together with Selectable, this lets the control take focus by Tab, so the key
            // handling can run.
            this.TabStop = true;
        }

        #endregion

        #region Events

        /// <summary>Raised when an item's Checked changes, by the user or by code.</summary>
        public event EventHandler<NavigationListEventArgs> OnItemCheckedChanged;

        /// <summary>Raised when an item is double-clicked, or Enter is pressed on the selected item.</summary>
        public event EventHandler<NavigationListEventArgs> OnItemDoubleClicked;

        /// <summary>Raised when the user or an item's Selected property changes the selection.</summary>
        public event EventHandler<NavigationListEventArgs> OnItemSelected;

        #endregion

        #region Properties

        /// <summary>The columns; column i shows each item's value i.</summary>
        public Collection<NavigationListColumn> Columns
        {
            get { return this.columns; }
        }

        /// <summary>All items, grouped or not, by position or by name.</summary>
        public NavigationListItemCollection Items
        {
            get { return this.itemCollection; }
        }

        /// <summary>The first selected item, or null.</summary>
        public NavigationListItem SelectedItem
        {
            get
            {
                // Searches in the order items were added, not the order shown, so under ShowGroups
                // with several selected items this may not be the topmost selected row.
                foreach (NavigationListItem item in this.items)
                {
                    if (item.Selected)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        /// <summary>Texts wrap onto more lines (the row grows) instead of being cut with an ellipsis.</summary>
        public bool AllowWordWrap
        {
            get { return this.allowWordWrap; }
            // Takes effect at the next paint, which recomputes both the row heights and the cell
            // flags from this value.
            set { this.allowWordWrap = value; this.Invalidate(); }
        }

        /// <summary>Size in pixels of the check boxes.</summary>
        public int CheckboxSize
        {
            get { return this.checkboxSize; }
            set { this.checkboxSize = value; this.Invalidate(); }
        }

        public Color GroupBackcolor
        {
            get { return this.groupBackcolor; }
            set { this.groupBackcolor = value; this.Invalidate(); }
        }

        public Color GroupForecolor
        {
            get { return this.groupForecolor; }
            set { this.groupForecolor = value; this.Invalidate(); }
        }

        public Color HeaderBackcolor
        {
            get { return this.headerBackcolor; }
            set { this.headerBackcolor = value; this.Invalidate(); }
        }

        public Color HeaderForecolor
        {
            get { return this.headerForecolor; }
            set { this.headerForecolor = value; this.Invalidate(); }
        }

        /// <summary>Selected items are drawn in the ItemSelected colours.</summary>
        public bool HighlightSelection
        {
            get { return this.highlightSelection; }
            set { this.highlightSelection = value; this.Invalidate(); }
        }

        /// <summary>Image of a checked check box; without one a standard check box is drawn.</summary>
        public Image ImageCheckboxChecked
        {
            get { return this.imageCheckboxChecked; }
            set { this.imageCheckboxChecked = value; this.Invalidate(); }
        }

        /// <summary>Image of an unchecked check box; without one a standard check box is drawn.</summary>
        public Image ImageCheckboxUnchecked
        {
            get { return this.imageCheckboxUnchecked; }
            set { this.imageCheckboxUnchecked = value; this.Invalidate(); }
        }

        /// <summary>Size in pixels at which the item images are drawn.</summary>
        public int ImageSize
        {
            get { return this.imageSize; }
            set { this.imageSize = value; this.Invalidate(); }
        }

        /// <summary>Space around the contents of each row and each cell.</summary>
        public Padding ItemPadding
        {
            get { return this.itemPadding; }
            set { this.itemPadding = value; this.Invalidate(); }
        }

        /// <summary>Back colour of the item under the mouse.</summary>
        public Color ItemRolloverColor
        {
            get { return this.itemRolloverColor; }
            set { this.itemRolloverColor = value; this.Invalidate(); }
        }

        public Color ItemRolloverForecolor
        {
            get { return this.itemRolloverForecolor; }
            set { this.itemRolloverForecolor = value; this.Invalidate(); }
        }

        public Color ItemSelectedColor
        {
            get { return this.itemSelectedColor; }
            set { this.itemSelectedColor = value; this.Invalidate(); }
        }

        public Color ItemSelectedForecolor
        {
            get { return this.itemSelectedForecolor; }
            set { this.itemSelectedForecolor = value; this.Invalidate(); }
        }

        /// <summary>Ctrl+click adds an item to the selection or takes it out.</summary>
        public bool Multiselect
        {
            get { return this.multiselect; }
            set { this.multiselect = value; }
        }

        public bool ShowCheckboxes
        {
            get { return this.showCheckboxes; }
            set { this.showCheckboxes = value; this.Invalidate(); }
        }

        /// <summary>Items of a group are shown under a row with the group's title, after the items without a group.</summary>
        public bool ShowGroups
        {
            get { return this.showGroups; }
            set { this.showGroups = value; this.Invalidate(); }
        }

        /// <summary>Shows a row with the column headers.</summary>
        public bool ShowHeader
        {
            get { return this.showHeader; }
            set { this.showHeader = value; this.Invalidate(); }
        }

        #endregion

        #region Items and groups

        /// <summary>
        /// Adds an item at the end. A selected item becomes the selection.
        /// </summary>
        public void AddItem(NavigationListItem item)
        {
            item.Owner = this;
            this.items.Add(item);
            // An item that arrives already selected goes through SelectItem, so without
            // Multiselect every other item is deselected; no OnItemSelected is raised for it.
            if (item.Selected)
            {
                this.SelectItem(item, true, false);
            }
            this.Invalidate();
        }

        /// <summary>
        /// Takes an item out of the list; it keeps its Selected and Checked state.
        /// </summary>
        public void RemoveItem(NavigationListItem item)
        {
            // Remove returns false for an item that is not in the list, and then nothing changes,
            // its Owner included.
            if (this.items.Remove(item))
            {
                item.Owner = null;
                // Clearing the hover reference means a later paint or mouse move does not compare
                // against an item that is no longer shown.
                if (this.hoverItem == item)
                {
                    this.hoverItem = null;
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Removes all items and groups.
        /// </summary>
        public void ClearItems()
        {
            // Owners are cleared before the lists are emptied, because afterwards the items and
            // groups can no longer be reached from here.
            foreach (NavigationListItem item in this.items)
            {
                item.Owner = null;
            }
            foreach (NavigationListGroup group in this.groups)
            {
                group.Owner = null;
            }
            this.items.Clear();
            this.groups.Clear();
            this.hoverItem = null;
            this.Invalidate();
        }

        /// <summary>
        /// Adds a group with the items it holds; items added to the group later join the list too.
        /// </summary>
        public void AddGroup(NavigationListGroup group)
        {
            group.Owner = this;
            this.groups.Add(group);
            // Each of the group's current items goes through AddItem, so it is appended to the
            // flat list, and a selected one takes the selection.
            foreach (NavigationListItem item in group.Items)
            {
                this.AddItem(item);
            }
        }

        internal void ItemCheckedChanged(NavigationListItem item)
        {
            // Repaints first, so the check box shows the new state, and then notifies the
            // handlers.
            this.Invalidate();
            if (this.OnItemCheckedChanged != null)
            {
                this.OnItemCheckedChanged(this, new NavigationListEventArgs(item));
            }
        }

        /// <summary>
        /// Selects or deselects an item; without Multiselect a selected item is the only one.
        /// </summary>
        internal void SelectItem(NavigationListItem item, bool selected, bool raiseEvent)
        {
            // Only selecting clears other items; deselecting one item never touches the rest. With
            // Multiselect on, nothing is cleared, so a selection adds to the existing one.
            if (selected && !this.multiselect)
            {
                foreach (NavigationListItem other in this.items)
                {
                    // SetSelected is used for the other items instead of SelectItem, so only the
                    // item passed in here can raise an event.
                    other.SetSelected(false);
                }
            }
            item.SetSelected(selected);
            this.Invalidate();
            // raiseEvent is false when AddItem passes on a preselected item, and true for mouse
            // and key actions.
            if (raiseEvent && this.OnItemSelected != null)
            {
                this.OnItemSelected(this, new NavigationListEventArgs(item));
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// A row at its place in the scrolled content: the header row (no item, no group), a
        /// group row or an item row.
        /// </summary>
        private sealed class Row
        {
            public NavigationListItem Item;
            public NavigationListGroup Group;
            /// <summary>
            /// Top is in content coordinates, before scrolling. RowAt and CheckboxBounds apply
            /// AutoScrollPosition to convert between these and client coordinates.
            /// </summary>
            public int Top;
            public int Height;
        }

        /// <summary>
        /// Where everything goes: the rows, the column widths, the x where the first column starts
        /// and the size of the whole content.
        /// </summary>
        private sealed class ListLayout
        {
            public readonly List<Row> Rows = new List<Row>();
            /// <summary>
            /// One width per column, in column order, as computed by ColumnWidths.
            /// </summary>
            public int[] Widths;
            /// <summary>
            /// Content x at which the first column's cell begins, after the check box and the image
            /// area.
            /// </summary>
            public int ColumnsLeft;
            public Size Size;
        }

        private TextFormatFlags CellFlags
        {
            get
            {
                // NoPrefix draws '&' as itself. Without word wrap each cell is one line, ending in
                // an ellipsis when the text is too long.
                return TextFormatFlags.NoPrefix | TextFormatFlags.Left | TextFormatFlags.VerticalCenter
                    | (this.allowWordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
        }

        private ListLayout CreateLayout()
        {
            ListLayout layout = new ListLayout();
            // With the default padding (3), check box (32) and image size (32) this is 3 + 32 + 3
            // + 32 = 70 with check boxes and 3 + 32 = 35 without. The image space is kept even for
            // items that have no image.
            layout.ColumnsLeft = this.itemPadding.Left + (this.showCheckboxes ? this.checkboxSize + this.itemPadding.Left : 0) + this.imageSize;
            // Columns share what remains of the client width. This can be zero or negative in a
            // narrow control, and ColumnWidths clamps the leftover space at 0.
            layout.Widths = this.ColumnWidths(this.ClientSize.Width - layout.ColumnsLeft);

            int top = 0;
            // Header and group rows are one text line high: with a 15 px font and the default
            // padding this is 15 + 10 = 25.
            int lineHeight = this.Font.Height + this.itemPadding.Vertical;
            if (this.showHeader)
            {
                layout.Rows.Add(new Row { Top = top, Height = lineHeight });
                top += lineHeight;
            }
            // Without ShowGroups this yields every item. With it, only items without a group are
            // yielded here, so they come before all group rows.
            foreach (NavigationListItem item in this.DisplayedItems(null))
            {
                top += this.AddItemRow(layout, item, top);
            }
            if (this.showGroups)
            {
                foreach (NavigationListGroup group in this.groups)
                {
                    layout.Rows.Add(new Row { Group = group, Top = top, Height = lineHeight });
                    top += lineHeight;
                    foreach (NavigationListItem item in this.DisplayedItems(group))
                    {
                        top += this.AddItemRow(layout, item, top);
                    }
                }
            }

            // The width is the full content width even when it is less than the client width;
            // OnPaint decides from it whether a horizontal scroll bar is needed. The height is the
            // sum of all row heights.
            int width = layout.ColumnsLeft;
            foreach (int columnWidth in layout.Widths)
            {
                width += columnWidth;
            }
            layout.Size = new Size(width, top);
            return layout;
        }

        /// <summary>
        /// Without ShowGroups all items in the order they were added; with it, the items of one
        /// group (null: the items without a group).
        /// </summary>
        private IEnumerable<NavigationListItem> DisplayedItems(NavigationListGroup group)
        {
            foreach (NavigationListItem item in this.items)
            {
                // An item whose Group is neither null nor one of the added groups is yielded by no
                // call, so it gets no row while ShowGroups is on.
                if (!this.showGroups || item.Group == group)
                {
                    yield return item;
                }
            }
        }

        private int AddItemRow(ListLayout layout, NavigationListItem item, int top)
        {
            // A row is at least as high as the image, the check box when shown, and one text line.
            // With the defaults this is max(32, 32, 15) = 32, plus 10 padding = 42.
            int contentHeight = Math.Max(this.imageSize, this.showCheckboxes ? this.checkboxSize : 0);
            contentHeight = Math.Max(contentHeight, this.Font.Height);
            if (this.allowWordWrap && item.Values != null)
            {
                // Only as many values as there are columns are measured, since values beyond the
                // columns are never drawn.
                for (int i = 0; i < layout.Widths.Length && i < item.Values.Length; i++)
                {
                    // Each cell wraps inside its column width minus the cell padding, kept at
                    // least 1 px. The height is unbounded, so the full wrapped height comes back.
                    Size proposed = new Size(Math.Max(1, layout.Widths[i] - this.itemPadding.Horizontal), int.MaxValue);
                    contentHeight = Math.Max(contentHeight, TextRenderer.MeasureText(item.Values[i] ?? "", this.Font, proposed, this.CellFlags).Height);
                }
            }
            int height = contentHeight + this.itemPadding.Vertical;
            layout.Rows.Add(new Row { Item = item, Top = top, Height = height });
            return height;
        }

        private int[] ColumnWidths(int available)
        {
            int count = this.columns.Count;
            int[] widths = new int[count];
            int used = 0;
            int filling = 0;
            // First pass: columns sized by their own settings or contents get a width, and it is
            // summed in used. Columns that share the leftover space are only counted in filling,
            // and AlwaysFit columns wait for the second pass.
            for (int i = 0; i < count; i++)
            {
                NavigationListColumn column = this.columns[i];
                switch (column.AutosizeMode)
                {
                    case NavigationListColumnAutosizeMode.Fixed:
                        widths[i] = column.Width;
                        break;
                    case NavigationListColumnAutosizeMode.ByContent:
                        widths[i] = Math.Max(column.Width, this.ContentWidth(i));
                        break;
                    case NavigationListColumnAutosizeMode.ByHeaderAndContent:
                        widths[i] = Math.Max(column.Width, Math.Max(this.HeaderWidth(column), this.ContentWidth(i)));
                        break;
                    case NavigationListColumnAutosizeMode.NumberOfCharacters:
                        widths[i] = Math.Max(column.Width, this.CharacterWidth(i));
                        break;
                    case NavigationListColumnAutosizeMode.ColumnHeader:
                        // A ColumnHeader column is sized by its header, except when it is the last
                        // column; the last one takes a share of the leftover space instead.
                        if (i < count - 1)
                        {
                            widths[i] = Math.Max(column.Width, this.HeaderWidth(column));
                            break;
                        }
                        filling++;
                        continue;
                    case NavigationListColumnAutosizeMode.AlwaysFit:
                        continue;
                    // Fill, FillAvailableSpace and any other mode not listed here land in default.
                    // They count as filling and keep width 0 until the last pass.
                    default:
                        filling++;
                        continue;
                }
                used += widths[i];
            }
            // Second pass: each AlwaysFit column, from left to right, gets its preferred width cut
            // down to what the earlier columns left over. A later AlwaysFit column can therefore
            // end up 0 wide.
            for (int i = 0; i < count; i++)
            {
                if (this.columns[i].AutosizeMode == NavigationListColumnAutosizeMode.AlwaysFit)
                {
                    widths[i] = Math.Min(Math.Max(this.columns[i].Width, this.ContentWidth(i)), Math.Max(0, available - used));
                    used += widths[i];
                }
            }
            // Third pass: the filling columns split the rest by integer division. Example: 400
            // available, a Fixed 100 column, a Fill column and a FillAvailableSpace column give
            // left = 300 and filling = 2, so each gets 150. With left = 301 the odd pixel stays
            // unused. filling is at least 1 whenever a division runs, because each column that
            // reaches one was counted.
            int left = Math.Max(0, available - used);
            for (int i = 0; i < count; i++)
            {
                NavigationListColumn column = this.columns[i];
                bool lastHeaderColumn = column.AutosizeMode == NavigationListColumnAutosizeMode.ColumnHeader && i == count - 1;
                if (lastHeaderColumn || column.AutosizeMode == NavigationListColumnAutosizeMode.Fill)
                {
                    // A Fill column or a last ColumnHeader column is never narrower than its
                    // header, so the columns can add up to more than is available and then scroll.
                    widths[i] = Math.Max(left / filling, this.HeaderWidth(column));
                }
                else if (column.AutosizeMode == NavigationListColumnAutosizeMode.FillAvailableSpace)
                {
                    widths[i] = left / filling;
                }
            }
            return widths;
        }

        private int TextWidth(string text)
        {
            // Empty text adds no padding either, so a ByContent column with only empty values
            // stays at its own Width.
            if (String.IsNullOrEmpty(text))
            {
                return 0;
            }
            // Measured on a single line, so even with word wrap on, content widths reflect the
            // unwrapped text.
            return TextRenderer.MeasureText(text, this.Font, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine).Width
                + this.itemPadding.Horizontal;
        }

        private int HeaderWidth(NavigationListColumn column)
        {
            return this.TextWidth(column.Header);
        }

        private int ContentWidth(int column)
        {
            int width = 0;
            foreach (NavigationListItem item in this.items)
            {
                if (item.Values != null && column < item.Values.Length)
                {
                    width = Math.Max(width, this.TextWidth(item.Values[column]));
                }
            }
            return width;
        }

        private int CharacterWidth(int column)
        {
            // Counts characters, not pixels: the longest length among the header and this column's
            // values.
            int characters = this.columns[column].Header == null ? 0 : this.columns[column].Header.Length;
            foreach (NavigationListItem item in this.items)
            {
                if (item.Values != null && column < item.Values.Length && item.Values[column] != null)
                {
                    characters = Math.Max(characters, item.Values[column].Length);
                }
            }
            const string sample = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int sampleWidth = TextRenderer.MeasureText(sample, this.Font, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine).Width;
            // Average glyph width from the 52-letter sample, rounded up. For example, sampleWidth
            // 364 and 10 characters give (3640 + 51) / 52 = 70, plus 6 padding = 76.
            return (characters * sampleWidth + sample.Length - 1) / sample.Length + this.itemPadding.Horizontal;
        }

        private Row RowAt(ListLayout layout, Point location)
        {
            // AutoScrollPosition.Y is zero or negative. Scrolled 100 px down it is -100, so a
            // click at y = 10 hits content y = 110.
            int y = location.Y - this.AutoScrollPosition.Y;
            foreach (Row row in layout.Rows)
            {
                // Rows don't overlap and are searched in order; a point below the last row returns
                // null.
                if (y >= row.Top && y < row.Top + row.Height)
                {
                    return row;
                }
            }
            return null;
        }

        private Rectangle CheckboxBounds(Row row)
        {
            Point offset = this.AutoScrollPosition;
            // Returned in client coordinates, so it compares directly with mouse locations, and
            // centred vertically in the row. A 42 px row with a 32 px box puts the box 5 px below
            // the row top.
            return new Rectangle(offset.X + this.itemPadding.Left, offset.Y + row.Top + (row.Height - this.checkboxSize) / 2,
                this.checkboxSize, this.checkboxSize);
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ListLayout layout = this.CreateLayout();
            // The content width is set only when it exceeds the client width, giving a horizontal
            // scroll bar only then; a width of 0 leaves the scroll range to follow the height
            // alone.
            Size scrollSize = new Size(layout.Size.Width > this.ClientSize.Width ? layout.Size.Width : 0, layout.Size.Height);
            // Assigned only on change, because setting AutoScrollMinSize makes the control update
            // its scroll bars.
            if (this.AutoScrollMinSize != scrollSize)
            {
                this.AutoScrollMinSize = scrollSize;
            }

            Point offset = this.AutoScrollPosition;
            // Backgrounds span at least the client width, so they reach the right edge when the
            // content is narrower.
            int width = Math.Max(layout.Size.Width, this.ClientSize.Width);
            foreach (Row row in layout.Rows)
            {
                Rectangle bounds = new Rectangle(offset.X, offset.Y + row.Top, width, row.Height);
                // Only rows that touch the area being repainted are drawn.
                if (!bounds.IntersectsWith(e.ClipRectangle))
                {
                    continue;
                }
                if (row.Item != null)
                {
                    this.PaintItem(e.Graphics, layout, row, bounds);
                }
                else if (row.Group != null)
                {
                    this.PaintBand(e.Graphics, bounds, this.groupBackcolor);
                    Rectangle text = new Rectangle(bounds.X + this.itemPadding.Left, bounds.Y, bounds.Width - this.itemPadding.Horizontal, bounds.Height);
                    TextRenderer.DrawText(e.Graphics, row.Group.Title, this.Font, text, this.groupForecolor,
                        TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
                else
                {
                    // With neither an item nor a group, this is the header row, which exists only
                    // with ShowHeader.
                    this.PaintBand(e.Graphics, bounds, this.headerBackcolor);
                    string[] headers = new string[this.columns.Count];
                    for (int i = 0; i < headers.Length; i++)
                    {
                        headers[i] = this.columns[i].Header;
                    }
                    // Header cells use the same column positions as item cells, but they never
                    // wrap.
                    this.PaintCells(e.Graphics, layout, bounds, headers, this.headerForecolor,
                        TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }

        private void PaintBand(Graphics graphics, Rectangle bounds, Color color)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, bounds);
            }
        }

        private void PaintItem(Graphics graphics, ListLayout layout, Row row, Rectangle bounds)
        {
            NavigationListItem item = row.Item;
            Color foreColor = this.ForeColor;
            // Selection wins over hover. With HighlightSelection off, a selected item is drawn
            // like any other, which includes the rollover colours when it is under the mouse.
            if (item.Selected && this.highlightSelection)
            {
                this.PaintBand(graphics, bounds, this.itemSelectedColor);
                foreColor = this.itemSelectedForecolor;
            }
            else if (item == this.hoverItem)
            {
                this.PaintBand(graphics, bounds, this.itemRolloverColor);
                foreColor = this.itemRolloverForecolor;
            }

            int x = bounds.X + this.itemPadding.Left;
            if (this.showCheckboxes)
            {
                Rectangle box = this.CheckboxBounds(row);
                Image image = item.Checked ? this.imageCheckboxChecked : this.imageCheckboxUnchecked;
                if (image != null)
                {
                    graphics.DrawImage(image, box);
                }
                else
                {
                    // The standard check box is at most 16 px and is centred in the CheckboxSize
                    // square that clicks are tested against.
                    int size = Math.Min(this.checkboxSize, 16);
                    ControlPaint.DrawCheckBox(graphics, box.X + (box.Width - size) / 2, box.Y + (box.Height - size) / 2, size, size,
                        item.Checked ? ButtonState.Checked : ButtonState.Normal);
                }
                // The image follows the check box; its width is the imageSize already reserved in
                // ColumnsLeft.
                x += this.checkboxSize + this.itemPadding.Left;
            }
            if (item.Image != null)
            {
                graphics.DrawImage(item.Image, new Rectangle(x, bounds.Y + (bounds.Height - this.imageSize) / 2, this.imageSize, this.imageSize));
            }
            // Text always starts at ColumnsLeft, whether or not the item has an image.
            this.PaintCells(graphics, layout, bounds, item.Values, foreColor, this.CellFlags);
        }

        private void PaintCells(Graphics graphics, ListLayout layout, Rectangle bounds, string[] values, Color color, TextFormatFlags flags)
        {
            int x = bounds.X + layout.ColumnsLeft;
            for (int i = 0; i < layout.Widths.Length; i++)
            {
                // Null and empty values, and columns beyond the array, are skipped, but x still
                // advances so the later columns stay in place.
                if (values != null && i < values.Length && !String.IsNullOrEmpty(values[i]))
                {
                    // The cell is inset by the padding on every side, and vertical centering
                    // happens inside that inset.
                    Rectangle cell = new Rectangle(x + this.itemPadding.Left, bounds.Y + this.itemPadding.Top,
                        layout.Widths[i] - this.itemPadding.Horizontal, bounds.Height - this.itemPadding.Vertical);
                    TextRenderer.DrawText(graphics, values[i], this.Font, cell, color, flags);
                }
                x += layout.Widths[i];
            }
        }

        #endregion

        #region Mouse and keyboard

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Takes focus on any button, so the arrow keys also work after a right click.
            this.Focus();
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            Row row = this.RowAt(this.CreateLayout(), e.Location);
            // Clicks on the header row, group rows and the empty space below the rows are ignored.
            if (row == null || row.Item == null)
            {
                return;
            }
            // The check box is toggled and the click then goes on to selection, so a single click
            // can do both.
            if (this.showCheckboxes && this.CheckboxBounds(row).Contains(e.Location))
            {
                row.Item.Checked = !row.Item.Checked;
            }
            // With Multiselect, Ctrl+click toggles the item's selection and raises OnItemSelected
            // either way.
            if (this.multiselect && (Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                this.SelectItem(row.Item, !row.Item.Selected, true);
            }
            else if (!row.Item.Selected)
            {
                // A plain click on an already selected item changes nothing and raises no event.
                // With Multiselect on, SelectItem clears no other item, so a plain click on an
                // unselected item is also added to the selection.
                this.SelectItem(row.Item, true, true);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Row row = this.RowAt(this.CreateLayout(), e.Location);
            // A double click on the check box does not activate the item; clicks there are left to
            // OnMouseDown.
            if (e.Button == MouseButtons.Left && row != null && row.Item != null
                && !(this.showCheckboxes && this.CheckboxBounds(row).Contains(e.Location)))
            {
                this.RaiseItemDoubleClicked(row.Item);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Row row = this.RowAt(this.CreateLayout(), e.Location);
            NavigationListItem item = row == null ? null : row.Item;
            // Repaints only when the hovered item changes, not on every mouse move.
            if (item != this.hoverItem)
            {
                this.hoverItem = item;
                this.Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (this.hoverItem != null)
            {
                this.hoverItem = null;
                this.Invalidate();
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // keyData includes modifiers, so Shift+Down and the like don't match and follow the
            // base rule. Returning true makes these four plain keys reach OnKeyDown instead of
            // being taken for dialog navigation.
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Enter:
                case Keys.Space:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // The first selected item in add order, read before any change is made; Enter and
            // Space act on it.
            NavigationListItem selected = this.SelectedItem;
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    this.MoveSelection(e.KeyCode == Keys.Up ? -1 : 1);
                    // Handled marks the key as consumed, so it is not processed further.
                    e.Handled = true;
                    break;
                case Keys.Enter:
                    if (selected != null)
                    {
                        this.RaiseItemDoubleClicked(selected);
                        e.Handled = true;
                    }
                    break;
                case Keys.Space:
                    if (selected != null && this.showCheckboxes)
                    {
                        selected.Checked = !selected.Checked;
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Selects the item above or below the selected one in the order shown, and scrolls it
        /// into view.
        /// </summary>
        private void MoveSelection(int step)
        {
            ListLayout layout = this.CreateLayout();
            // Only item rows, in display order, so the arrow keys skip the header and group rows.
            List<Row> itemRows = layout.Rows.FindAll(row => row.Item != null);
            if (itemRows.Count == 0)
            {
                return;
            }
            // Starts from the first selected row as shown, which under ShowGroups can differ from
            // SelectedItem.
            int index = itemRows.FindIndex(row => row.Item.Selected);
            // With no selection, Down picks the first row and Up the last. Otherwise the index is
            // clamped: with 5 rows and the last one selected, Down gives min(4, 5) = 4, which
            // reselects that row and raises OnItemSelected again.
            index = index < 0 ? (step > 0 ? 0 : itemRows.Count - 1) : Math.Max(0, Math.Min(itemRows.Count - 1, index + step));
            Row target = itemRows[index];
            this.SelectItem(target.Item, true, true);

            // The getter returns a negative position; negated, it is the content y at the top of
            // the view.
            int scrollY = -this.AutoScrollPosition.Y;
            if (target.Top < scrollY)
            {
                scrollY = target.Top;
            }
            else if (target.Top + target.Height > scrollY + this.ClientSize.Height)
            {
                // Scrolls just far enough for the row's bottom to meet the view's bottom. A row at
                // top 400 with height 42 in a 300 px view, from scroll 0, gives 142.
                scrollY = target.Top + target.Height - this.ClientSize.Height;
            }
            // The setter takes positive offsets, so X is negated back; scrollY is already
            // positive.
            this.AutoScrollPosition = new Point(-this.AutoScrollPosition.X, scrollY);
        }

        private void RaiseItemDoubleClicked(NavigationListItem item)
        {
            // Shared by double click and Enter, so both reach the same handlers.
            if (this.OnItemDoubleClicked != null)
            {
                this.OnItemDoubleClicked(this, new NavigationListEventArgs(item));
            }
        }

        #endregion
    }
}
