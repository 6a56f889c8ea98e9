/*
 * Shows the characters in a GridView list whose raid columns the user can reorder while the first
 * and last columns stay fixed, and lets rows be dragged to a new position. The constructor copies
 * the XAML columns into InitColumns, loads the saved raid order, and rebuilds the view as column
 * 0, then the raid columns in CommanderOrder order, then column 6; tmpColumns keeps that accepted
 * layout. On each layout pass the current headers are compared with tmpColumns: a move touching
 * position 0 or 6 is undone, and any other move is saved. Dropping a dragged row moves that
 * character in CharacterList and rewrites every Priority.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LoaCheck.ViewModel;

namespace LoaCheck.View
{
    /// <summary>
    /// CommanderCheck.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CommanderCheck : UserControl
    {
        /// <summary>
        /// Index of the selected row when a drag starts; -1 means no drag is in progress, and Drop
        /// sets it back to -1 after use.
        /// </summary>
        private int startIndex = -1;
        /// <summary>
        /// Window-relative mouse position at button press, which MouseMove compares against the
        /// system drag thresholds.
        /// </summary>
        private Point startPoint;
        /// <summary>
        /// Maps each raid column header to its declared column less one, so reordering the
        /// columns can record which raid now sits at each position of ContentsOrder.CommanderOrder.
        /// </summary>
        private Dictionary<string, int> HeaderToIndex = new Dictionary<string, int>
        {
            {"발탄",0 },
            { "비아키스",1 },
            { "쿠크세이튼",2 },
            { "아브렐슈드",3 },
            { "일리아칸",4 },
        };
        /// <summary>
        /// Stays false until the constructor has built tmpColumns, so the layout handler ignores
        /// any pass before then.
        /// </summary>
        private bool init = false;
        /// <summary>
        /// The last accepted column layout (first column, raid columns in order, last column),
        /// which the layout handler compares against and restores from.
        /// </summary>
        private GridViewColumnCollection tmpColumns;
        /// <summary>
        /// Raid column order; its CommanderOrder entries are indexes into the columns as declared
        /// in XAML.
        /// </summary>
        private Model.ContentsOrder ContentsOrder;
        /// <summary>
        /// Copies of the columns exactly as declared in XAML, taken once in the constructor so a
        /// reset can rebuild from the original positions.
        /// </summary>
        private GridViewColumnCollection InitColumns;
        public CommanderCheck()
        {
            InitializeComponent();
            // Static reset hook on MainWindowVM: replaces the loaded order with a fresh
            // ContentsOrder and rebuilds the columns the same way the constructor does. It first
            // restores the XAML layout, so the CommanderOrder indexes point at the declared
            // columns again.
            ViewModel.MainWindowVM.OnInitCommander = () =>
            {
                ContentsOrder = new Model.ContentsOrder();
                tmpColumns = new GridViewColumnCollection();
                (this.listbox.View as GridView).Columns.Clear();

                // Copies are added rather than the InitColumns entries themselves, because a
                // GridViewColumn cannot belong to two column collections at once.
                for (int i = 0; i < InitColumns.Count; i++)
                {
                    GridViewColumn tmp = new GridViewColumn()
                    {
                        Header = InitColumns[i].Header,
                        CellTemplate = InitColumns[i].CellTemplate,
                        Width = InitColumns[i].Width,
                        CellTemplateSelector = InitColumns[i].CellTemplateSelector,
                        HeaderContainerStyle = InitColumns[i].HeaderContainerStyle,
                        HeaderTemplate = InitColumns[i].HeaderTemplate,
                    };
                    (this.listbox.View as GridView).Columns.Add(tmp);
                }
                {
                    // Builds the new layout from the restored XAML columns: column 0 first, then
                    // each raid column named by CommanderOrder, then column 6.
                    GridViewColumn tmp;
                    tmp = new GridViewColumn()
                    {
                        Header = (this.listbox.View as GridView).Columns[0].Header,
                        CellTemplate = (this.listbox.View as GridView).Columns[0].CellTemplate,
                        Width = (this.listbox.View as GridView).Columns[0].Width,
                        CellTemplateSelector = (this.listbox.View as GridView).Columns[0].CellTemplateSelector,
                        HeaderContainerStyle = (this.listbox.View as GridView).Columns[0].HeaderContainerStyle,
                        HeaderTemplate = (this.listbox.View as GridView).Columns[0].HeaderTemplate,
                    };
                    tmpColumns.Add(tmp);
                    for (int i = 0; i < ContentsOrder.CommanderOrder.Count; i++)
                    {
                        tmp = new GridViewColumn()
                        {
                            Header = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].Header,
                            CellTemplate = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].CellTemplate,
                            Width = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].Width,
                            CellTemplateSelector = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].CellTemplateSelector,
                            HeaderContainerStyle = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].HeaderContainerStyle,
                            HeaderTemplate = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].HeaderTemplate,
                        };
                        tmpColumns.Add(tmp);
                    }
                    tmp = new GridViewColumn()
                    {
                        Header = (this.listbox.View as GridView).Columns[6].Header,
                        CellTemplate = (this.listbox.View as GridView).Columns[6].CellTemplate,
                        Width = (this.listbox.View as GridView).Columns[6].Width,
                        CellTemplateSelector = (this.listbox.View as GridView).Columns[6].CellTemplateSelector,
                        HeaderContainerStyle = (this.listbox.View as GridView).Columns[6].HeaderContainerStyle,
                        HeaderTemplate = (this.listbox.View as GridView).Columns[6].HeaderTemplate,
                    };
                    tmpColumns.Add(tmp);
                }
                (this.listbox.View as GridView).Columns.Clear();
                // The view is cleared before copies of tmpColumns go in, so tmpColumns stays a
                // separate collection that later comparisons can use.
                for (int i = 0; i < tmpColumns.Count; i++)
                {
                    GridViewColumn tmp = new GridViewColumn()
                    {
                        Header = tmpColumns[i].Header,
                        CellTemplate = tmpColumns[i].CellTemplate,
                        Width = tmpColumns[i].Width,
                        CellTemplateSelector = tmpColumns[i].CellTemplateSelector,
                        HeaderContainerStyle = tmpColumns[i].HeaderContainerStyle,
                        HeaderTemplate = tmpColumns[i].HeaderTemplate,
                    };
                    (this.listbox.View as GridView).Columns.Add(tmp);
                }
            };
            // The order is loaded under key 0, the same key the layout handler saves to.
            ContentsOrder = Code.Database.Database.LoadOrder(0);
            tmpColumns = new GridViewColumnCollection();
            InitColumns = new GridViewColumnCollection();
            {
                GridViewColumn tmp;
                // Copies every declared column before anything is reordered.
                for (int i = 0; i < (this.listbox.View as GridView).Columns.Count; i++)
                {
                    tmp = new GridViewColumn()
                    {
                        Header = (this.listbox.View as GridView).Columns[i].Header,
                        CellTemplate = (this.listbox.View as GridView).Columns[i].CellTemplate,
                        Width = (this.listbox.View as GridView).Columns[i].Width,
                        CellTemplateSelector = (this.listbox.View as GridView).Columns[i].CellTemplateSelector,
                        HeaderContainerStyle = (this.listbox.View as GridView).Columns[i].HeaderContainerStyle,
                        HeaderTemplate = (this.listbox.View as GridView).Columns[i].HeaderTemplate,
                    };
                    InitColumns.Add(tmp);
                }
                // The first declared column leads the layout.
                tmp = new GridViewColumn()
                {
                    Header = (this.listbox.View as GridView).Columns[0].Header,
                    CellTemplate = (this.listbox.View as GridView).Columns[0].CellTemplate,
                    Width = (this.listbox.View as GridView).Columns[0].Width,
                    CellTemplateSelector = (this.listbox.View as GridView).Columns[0].CellTemplateSelector,
                    HeaderContainerStyle = (this.listbox.View as GridView).Columns[0].HeaderContainerStyle,
                    HeaderTemplate = (this.listbox.View as GridView).Columns[0].HeaderTemplate,
                };
                tmpColumns.Add(tmp);
                // Each CommanderOrder entry picks a declared column by index; for example, an
                // order of 3, 1, 2, 4, 5 yields declared columns 0, 3, 1, 2, 4, 5, 6.
                for (int i = 0; i < ContentsOrder.CommanderOrder.Count; i++)
                {
                    tmp = new GridViewColumn()
                    {
                        Header = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].Header,
                        CellTemplate = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].CellTemplate,
                        Width = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].Width,
                        CellTemplateSelector = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].CellTemplateSelector,
                        HeaderContainerStyle = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].HeaderContainerStyle,
                        HeaderTemplate = (this.listbox.View as GridView).Columns[ContentsOrder.CommanderOrder[i]].HeaderTemplate,
                    };
                    tmpColumns.Add(tmp);
                }
                // Declared column 6 closes the layout.
                tmp = new GridViewColumn()
                {
                    Header = (this.listbox.View as GridView).Columns[6].Header,
                    CellTemplate = (this.listbox.View as GridView).Columns[6].CellTemplate,
                    Width = (this.listbox.View as GridView).Columns[6].Width,
                    CellTemplateSelector = (this.listbox.View as GridView).Columns[6].CellTemplateSelector,
                    HeaderContainerStyle = (this.listbox.View as GridView).Columns[6].HeaderContainerStyle,
                    HeaderTemplate = (this.listbox.View as GridView).Columns[6].HeaderTemplate,
                };
                tmpColumns.Add(tmp);
            }
            (this.listbox.View as GridView).Columns.Clear();
            // Copies are made again, because the tmpColumns entries are kept as the reference
            // layout.
            for (int i = 0; i < tmpColumns.Count; i++)
            {
                GridViewColumn tmp = new GridViewColumn()
                {
                    Header = tmpColumns[i].Header,
                    CellTemplate = tmpColumns[i].CellTemplate,
                    Width = tmpColumns[i].Width,
                    CellTemplateSelector = tmpColumns[i].CellTemplateSelector,
                    HeaderContainerStyle = tmpColumns[i].HeaderContainerStyle,
                    HeaderTemplate = tmpColumns[i].HeaderTemplate,
                };
                (this.listbox.View as GridView).Columns.Add(tmp);
            }
            // From here on the layout handler compares and saves.
            init = true;
        }

        /// <summary>
        /// Compares the current column order with tmpColumns position by position, using header
        /// text, to find whether and where the user moved a column.
        /// </summary>
        private void GridViewColumnHeader_LayoutUpdated(object sender, EventArgs e)
        {
            if (!init)
                return;
            bool change = false;
            bool fix = false;
            // change marks any position that differs; fix marks a difference at position 0 or 6,
            // the pinned ends.
            for (int i = 0; i < (this.listbox.View as GridView).Columns.Count; i++)
            {
                if (tmpColumns[i].Header.ToString() != (this.listbox.View as GridView).Columns[i].Header.ToString())
                {
                    change = true;
                    // Example: dragging the column at position 3 to position 1 shifts positions 1
                    // to 3 and is accepted; dropping any column at position 0 changes that
                    // position's header and is undone.
                    if (i == 0 || i == 6)
                    {
                        fix = true;
                    }
                }
            }
            if (change)
            {
                if (fix)
                {
                    (this.listbox.View as GridView).Columns.Clear();
                    // Rebuilds from tmpColumns, which undoes the move; the next pass then finds
                    // matching headers and does nothing.
                    for (int i = 0; i < tmpColumns.Count; i++)
                    {
                        GridViewColumn tmp = new GridViewColumn()
                        {
                            Header = tmpColumns[i].Header,
                            CellTemplate = tmpColumns[i].CellTemplate,
                            Width = tmpColumns[i].Width,
                            CellTemplateSelector = tmpColumns[i].CellTemplateSelector,
                            HeaderContainerStyle = tmpColumns[i].HeaderContainerStyle,
                            HeaderTemplate = tmpColumns[i].HeaderTemplate,
                        };
                        (this.listbox.View as GridView).Columns.Add(tmp);
                    }
                }
                else
                {
                    // For an accepted move, tmpColumns becomes a copy of the current order so
                    // later passes compare against it.
                    tmpColumns.Clear();
                    for (int i = 0; i < (this.listbox.View as GridView).Columns.Count; i++)
                    {
                        GridViewColumn tmp = new GridViewColumn()
                        {
                            Header = (this.listbox.View as GridView).Columns[i].Header,
                            CellTemplate = (this.listbox.View as GridView).Columns[i].CellTemplate,
                            Width = (this.listbox.View as GridView).Columns[i].Width,
                            CellTemplateSelector = (this.listbox.View as GridView).Columns[i].CellTemplateSelector,
                            HeaderContainerStyle = (this.listbox.View as GridView).Columns[i].HeaderContainerStyle,
                            HeaderTemplate = (this.listbox.View as GridView).Columns[i].HeaderTemplate,
                        };
                        // Only headers listed in HeaderToIndex update CommanderOrder; other
                        // columns are copied without touching it.
                        if(HeaderToIndex.ContainsKey(((this.listbox.View as GridView).Columns[i].Header).ToString()))
                        {
                            // Records which raid now sits at each position, as the load reads it:
                            // the raid's XAML column. For example, moving the fourth raid column
                            // to position 2 sets CommanderOrder[1] = 4.
                            ContentsOrder.CommanderOrder[i - 1] = HeaderToIndex[((this.listbox.View as GridView).Columns[i].Header).ToString()] + 1;
                        }
                        tmpColumns.Add(tmp);
                    }
                    // The whole order is saved after each accepted move, under key 0, so the next
                    // start loads it.
                    Code.Database.Database.UpdateOrder(ContentsOrder, 0);
                }
            }
        }
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// Recorded in the preview phase, before the list handles the click.
        /// </summary>
        private void lstView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.startPoint = e.GetPosition(null);
        }
        /// <summary>
        /// Walks up the visual tree from the given element until one is of type T, and returns null
        /// if it reaches the root without a match.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }

                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);

            return null;
        }

        /// <summary>
        /// Starts a row drag once the left button is held and the pointer has moved beyond the
        /// system minimum drag distance on either axis.
        /// </summary>
        private void lstView_MouseMove(object sender, MouseEventArgs e)
        {
            Point mouseup = e.GetPosition(null);
            Vector diff = this.startPoint - mouseup;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    var source = sender as ListView;
                    // The element under the pointer may be content inside a cell, so the search
                    // climbs to its row container; a press outside any row returns without
                    // starting a drag.
                    var item = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);

                    if (item == null)
                    {
                        return;
                    }

                    Model.Character line = (Model.Character)source.ItemContainerGenerator.ItemFromContainer(item);

                    if (line == null)
                        return;

                    // The row's position is taken from the list's selection, and Drop uses it as
                    // the source index in CharacterList.
                    this.startIndex = this.listbox.SelectedIndex;
                    var dataObj = new DataObject("Character", line);
                    // DoDragDrop blocks until the drop ends, so Drop has already run by the time
                    // it returns.
                    DragDrop.DoDragDrop(item, dataObj, DragDropEffects.Move | DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Refuses the drop unless the data carries a Character and the event's Source is the list
        /// itself.
        /// </summary>
        private void lstView_DragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("Character")
                || sender != e.Source)
                e.Effects = DragDropEffects.None;
        }

        /// <summary>
        /// Moves the dragged character to the index of the row it was dropped on in CharacterList,
        /// then renumbers every Priority.
        /// </summary>
        private void lstView_Drop(object sender, DragEventArgs e)
        {
            int index = -1;
            if (e.Data.GetDataPresent("Character") && sender == e.Source)
            {
                var source = sender as ListView;
                var item = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);


                // Dropping outside any row cancels without reordering, and startIndex is left as
                // it was.
                if (item == null)
                {
                    e.Effects = DragDropEffects.None;
                    return;
                }

                Model.Character tagertItem = (Model.Character)source.ItemContainerGenerator.ItemFromContainer(item);

                e.Effects = DragDropEffects.Move;
               

                // IndexOf finds the target by its item in CharacterList, so the list's rows must
                // be in CharacterList order.
                index = (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList.IndexOf(tagertItem);



                // Example: with A, B, C, D and A dragged onto C, Move(0, 2) gives B, C, A, D.
                if (startIndex >= 0 && index >= 0)
                    (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList.Move(this.startIndex, index);

                startIndex = -1;

                // Priority becomes each character's list position (B 0, C 1, A 2, D 3 in the
                // example), and every character is saved, including unchanged ones, whenever the
                // drop passes the data check.
                for (int i = 0; i < (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList.Count; i++)
                {
                    (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].Priority = i;
                    Code.Database.Database.UpdateCharacter((Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i]);
                }
            }
        }
    }
}
