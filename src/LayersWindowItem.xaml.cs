/*
 * Shows one ILayersWindowItem as a row with a visibility eye, a name shown either as text or as an
 * editable box, a selection highlight and a border when focused. The control subscribes to the
 * item's events. Sub-item changes are mirrored by index into its own subItemsPanel, or into the
 * TreeViewItem's Items when the control is that node's header. Each sub-item gets a nested
 * LayersWindowItem. Clicks update the global focus and selection in UICommands. A double-click
 * with no modifier keys enters rename mode, and Return or losing focus leaves it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for LayersWindowItem.xaml
    /// </summary>
    public partial class LayersWindowItem : UserControl
    {
        public LayersWindowItem()
        {
            InitializeComponent();
            // Changes of the focused document and of the focused layer both go to one handler that
            // redraws the focus border.
            GarviTo.MediaMaster.UICommands.FocusedDocumentChanged += new EventHandler(UICommands_FocusedItemChanged);
            GarviTo.MediaMaster.UICommands.FocusedLayerChanged += new EventHandler(UICommands_FocusedItemChanged);
        }

        /// <summary>
        /// A focused row gets a 1-unit border, and the panel margin drops from 1 to 0, so the row
        /// keeps the same size. Losing focus ends rename mode.
        /// </summary>
        void UICommands_FocusedItemChanged(object sender, EventArgs e)
        {
            bool isFocused= Item == UICommands.FocusedDocument || Item == UICommands.FocusedLayer;
            this.BorderThickness = new Thickness(isFocused?1: 0);
            panel.Margin = new Thickness(isFocused?0: 1);
            if (!isFocused) EditMode = false;
        }

        private ILayersWindowItem _Item;
        public ILayersWindowItem Item
        {
            get { return _Item; }
            // Detaches the handlers from the old item and attaches them to the new one. It then
            // runs each handler once so the selection, focus, visibility and name shown match the
            // new item before rename mode is reset.
            set
            {
                if (_Item != null)
                {
                    _Item.IsSelectedChanged -= value_IsSelectedChanged;
                    _Item.IsVisibleChanged -= value_IsVisibleChanged;
                    _Item.NameChanged -= value_NameChanged;
                    _Item.SubItemAdded -= value_SubItemAdded;
                    _Item.SubItemRemoved -= value_SubItemRemoved;
                    _Item.SubItemsClear -= value_SubItemsClear;
                    _Item.SubItemSet -= value_SubItemSet; 
                }
                _Item = value;
                if (value != null)
                {
                    value.IsSelectedChanged += value_IsSelectedChanged;
                    value.IsVisibleChanged += value_IsVisibleChanged;
                    value.NameChanged += value_NameChanged;
                    value.SubItemAdded += value_SubItemAdded;
                    value.SubItemRemoved += value_SubItemRemoved;
                    value.SubItemsClear += value_SubItemsClear;
                    value.SubItemSet += value_SubItemSet;
                }
                value_IsSelectedChanged(value, EventArgs.Empty);
                UICommands_FocusedItemChanged(value, EventArgs.Empty);
                value_IsVisibleChanged(value, EventArgs.Empty);
                value_NameChanged(value, EventArgs.Empty);
                EditMode = false;
            }
        }

        /// <summary>
        /// True when the control's logical parent is a TreeViewItem, as when value_SubItemAdded
        /// sets it as a node's Header.
        /// </summary>
        private bool IsTreeItem
        {
            get { return this.Parent is TreeViewItem; }
        }

        /// <summary>
        /// Assumes the panel's children, or in a tree the tree nodes, match the item's sub-items one
        /// for one by index.
        /// </summary>
        void value_SubItemSet(object sender, EventList<ILayersWindowItem>.ListEventArgs e)
        {
            if (IsTreeItem)
                ((TreeParent.Items[e.Index] as TreeViewItem).Header as LayersWindowItem).Item = e.Item;
            else
                (subItemsPanel.Children[e.Index] as LayersWindowItem).Item = e.Item;
        }

        private TreeViewItem TreeParent
        {
            get { return this.Parent as TreeViewItem; }
        }

        /// <summary>
        /// In a tree this clears the node's children. Otherwise it clears the panel and hides the
        /// expander, since nothing is left to expand.
        /// </summary>
        void value_SubItemsClear(object sender, EventArgs e)
        {
            if (IsTreeItem)
                TreeParent.Items.Clear();
            else
            {
                subItemsPanel.Children.Clear();
                this.subItemsExpander.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Removes the entry at the same index as in the item's list. Outside a tree, the expander
        /// is hidden once the last sub-item is gone.
        /// </summary>
        void value_SubItemRemoved(object sender, EventList<ILayersWindowItem>.ListEventArgs e)
        {
            if (IsTreeItem)
            {
                TreeParent.Items.RemoveAt(e.Index);
            }
            else
            {
                subItemsPanel.Children.RemoveAt(e.Index);
                if (subItemsPanel.Children.Count == 0) this.subItemsExpander.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Inserts a new LayersWindowItem for the sub-item at its list index. In a tree it is
        /// wrapped in a new TreeViewItem; otherwise it goes into the panel and the expander is
        /// shown.
        /// </summary>
        void value_SubItemAdded(object sender, EventList<ILayersWindowItem>.ListEventArgs e)
        {
            if (IsTreeItem)
            {
                TreeParent.Items.Insert(e.Index, new TreeViewItem()
                {
                    Header = new LayersWindowItem() { Item = e.Item }
                });
            }
            else
            {
                this.subItemsPanel.Children.Insert(e.Index, new LayersWindowItem()
                {
                    Item = e.Item
                });
                this.subItemsExpander.Visibility = Visibility.Visible;
            }
        }

        void value_NameChanged(object sender, EventArgs e)
        {
            nameText.Text = Item.Name;
            nameBox.Text = Item.Name;
        }
        void value_IsVisibleChanged(object sender, EventArgs e)
        {
            eyeImage.Visibility = Item.IsVisible ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Setting TextBlock.Foreground on the control itself lets text inside inherit the
        /// highlight text colour while the row is selected.
        /// </summary>
        void value_IsSelectedChanged(object sender, EventArgs e)
        {
            this.highlightArea.Background = _Item.IsSelected ? SystemColors.HighlightBrush : Brushes.Transparent;
            TextBlock.SetForeground(this, _Item.IsSelected ? SystemColors.HighlightTextBrush : Brushes.Black);
        }

        /// <summary>
        /// Without Ctrl, all selections are cleared and this item is selected. With Ctrl, only this
        /// item's selection is toggled. Clicking a layer also makes its parent document the focused
        /// document. A second click goes to the double-click handler, which enters rename mode only
        /// when no modifier keys are held.
        /// </summary>
        private void highlightArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                DeselectAll();
            if (Item is Document) UICommands.FocusedDocument = (Item as Document);
            if (Item is Layer)
            {
                Layer layer = (Item as Layer);
                UICommands.FocusedLayer = layer;
                UICommands.FocusedDocument = layer.Parent;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                Item.IsSelected = true;
            else
                Item.IsSelected = !Item.IsSelected;
            if (e.ClickCount == 2) UserControl_MouseDoubleClick(sender, e);
        }

        /// <summary>
        /// Empties both global selection lists by removing the first entry until each count reaches
        /// 0.
        /// </summary>
        public static void DeselectAll()
        {
            while (UICommands.SelectedDocuments.Count > 0)
                UICommands.SelectedDocuments.RemoveAt(0);
            while (UICommands.SelectedLayers.Count > 0)
                UICommands.SelectedLayers.RemoveAt(0);
        }

        bool _EditMode;
        
        /// <summary>
        /// The setter acts only when the value changes. An item whose CanRename is false stays out
        /// of edit mode, but the event still fires. For example, setting true on such an item
        /// leaves the value false and still raises EditModeChanged.
        /// </summary>
        public bool EditMode
        {
            get
            {
                return _EditMode;
            }
            set
            {
                if (_EditMode != value)
                {
                    if (Item.CanRename) _EditMode = value;
                    else _EditMode = false;
                    OnEditModeChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler EditModeChanged;

        /// <summary>
        /// Raises the EditModeChanged event
        /// </summary>
        protected virtual void OnEditModeChanged(EventArgs e)
        {
            if (EditModeChanged != null)
                EditModeChanged(this, e);
            nameBox.Visibility = GetVisibility(EditMode);
            nameText.Visibility = GetVisibility(!EditMode);
            if (EditMode)
            {
                nameBox.SelectAll();
                nameBox.Focus();
            }
        }
        
        /// <summary>
        /// Returns Hidden rather than Collapsed, so a hidden element still keeps its layout space.
        /// </summary>
        public static Visibility GetVisibility(bool b)
        {
            return b ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Every text change is written to the item's Name at once. Only Layer, Document and
        /// PEffect items are updated; other item types are ignored.
        /// </summary>
        private void nameBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Item is Layer) (Item as Layer).Name = nameBox.Text;
            if (Item is Document) (Item as Document).Name = nameBox.Text;
            if (Item is PEffects.PEffect) (Item as PEffects.PEffect).Name = nameBox.Text;
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.None)
                EditMode = true;
        }

        private void nameBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                EditMode = false;
        }

        /// <summary>
        /// Puts keyboard focus back on the name box whenever it loses focus. Any exception from the
        /// call is swallowed.
        /// </summary>
        private void nameBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                Keyboard.Focus(this.nameBox);
            }
            catch { }
        }

        /// <summary>
        /// Shows or hides the sub-item grid together with the expander. The null check skips the
        /// call when the grid field is not set.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            if (this.subItemsGrid != null) this.subItemsGrid.Visibility = Visibility.Visible;
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            if (this.subItemsGrid != null) this.subItemsGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Flips the item's IsVisible flag. Clicks do nothing when no item is set.
        /// </summary>
        private void eyeButton_Click(object sender, RoutedEventArgs e)
        {
            if (Item != null) Item.IsVisible = !Item.IsVisible;
        }
    }

}
