/*
 * Shows characters in a ListView where the user can reorder the GridView columns by dragging their
 * headers and reorder the rows by dragging them. The first column and the column declared at index
 * 6 stay fixed, and the order of the columns between them is saved. On construction the declared
 * columns are copied into InitColumns, the saved order arranges what is shown, and tmpColumns
 * records that arrangement. LayoutUpdated compares the shown headers with tmpColumns: a moved
 * fixed column is put back, and any other move becomes the new snapshot and is written through
 * ContentsOrder. A row drag runs from the mouse press through MouseMove to Drop, which moves the
 * item in the main window's CharacterList and stores every character's new Priority.
 */
using LoaCheck.Model;
using LoaCheck.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LoaCheck.View
{
    /// <summary>
    /// AbyssCheck.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AbyssCheck : UserControl
    {
		public delegate void Update();
		public static Update OnUpdate;

		/// <summary>
		/// Press position relative to the root element; MouseMove measures its distance from here
		/// to decide when a drag starts.
		/// </summary>
		private Point startPoint;
		/// <summary>
		/// Row index recorded when a drag starts, or -1 when none is pending; Drop moves only when
		/// it is 0 or more, then resets it.
		/// </summary>
		private int startIndex = -1;

		/// <summary>
		/// Set only at the end of the constructor, so LayoutUpdated ignores layout passes that run
		/// before tmpColumns holds the arrangement actually shown.
		/// </summary>
		bool init = false;
		/// <summary>
		/// Snapshot of the last accepted column order; LayoutUpdated compares headers against it
		/// position by position and rebuilds from it when a fixed column is moved.
		/// </summary>
		GridViewColumnCollection tmpColumns;
		/// <summary>
		/// Copies of the columns in their declared order, kept so a reset can rebuild that order
		/// before AbyssOrder indexes into it.
		/// </summary>
		GridViewColumnCollection InitColumns;
		/// <summary>
		/// AbyssOrder holds one declared column index for each display position after the first, so
		/// AbyssOrder[0] picks the column shown at position 1.
		/// </summary>
		ContentsOrder ContentsOrder;

		/// <summary>
		/// Maps each movable column's header text to its declared column less one, the value
		/// AbyssOrder stores for it. Headers not listed here are never saved.
		/// </summary>
		Dictionary<string, int> HeaderToIndex = new Dictionary<string, int>() { { "카드작6종", 0 }, { "카드작2종",1 }, { "카양겔", 2 }, { "상아탑",3 },{"아르고스",4} };
		public AbyssCheck()
        {
			InitializeComponent();


			// Reset handler: puts back the declared columns, then arranges them by a fresh
			// ContentsOrder; the new order is not saved here, only on the next accepted header
			// move.
			ViewModel.MainWindowVM.OnInitAbyss = delegate ()
			{
				this.ContentsOrder = new Model.ContentsOrder();
				this.tmpColumns = new GridViewColumnCollection();
				(this.listbox.View as GridView).Columns.Clear();
				// Restoring the declared order first is needed because Columns[AbyssOrder[i]]
				// below must index declared positions, not the order the user left.
				for (int i = 0; i < this.InitColumns.Count; i++)
				{
					GridViewColumn temp = new GridViewColumn()
					{
						Header = this.InitColumns[i].Header,
						CellTemplate = this.InitColumns[i].CellTemplate,
						Width = this.InitColumns[i].Width,
						CellTemplateSelector = this.InitColumns[i].CellTemplateSelector,
						HeaderContainerStyle = this.InitColumns[i].HeaderContainerStyle,
						HeaderTemplate = this.InitColumns[i].HeaderTemplate,
					};
					(this.listbox.View as GridView).Columns.Add(temp);
				}


				var firstColumn = new GridViewColumn()
				{
					Header = (this.listbox.View as GridView).Columns[0].Header,
					CellTemplate = (this.listbox.View as GridView).Columns[0].CellTemplate,
					Width = (this.listbox.View as GridView).Columns[0].Width,
					CellTemplateSelector = (this.listbox.View as GridView).Columns[0].CellTemplateSelector,
					HeaderContainerStyle = (this.listbox.View as GridView).Columns[0].HeaderContainerStyle,
					HeaderTemplate = (this.listbox.View as GridView).Columns[0].HeaderTemplate,
				};
				this.tmpColumns.Add(firstColumn);

				// With AbyssOrder [3,1,2,4,5], position 1 shows declared column 3 and positions 2
				// and 3 show declared columns 1 and 2.
				for (int i = 0; i < this.ContentsOrder.AbyssOrder.Count; i++)
				{
					GridViewColumn temp = new GridViewColumn()
					{
						Header = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].Header,
						CellTemplate = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].CellTemplate,
						Width = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].Width,
						CellTemplateSelector = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].CellTemplateSelector,
						HeaderContainerStyle = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].HeaderContainerStyle,
						HeaderTemplate = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].HeaderTemplate,
					};
					this.tmpColumns.Add(temp);
				}

				// Index 6 assumes seven declared columns: the fixed first, five movable, and the
				// fixed last.
				var lastColumn = new GridViewColumn()
				{
					Header = (this.listbox.View as GridView).Columns[6].Header,
					CellTemplate = (this.listbox.View as GridView).Columns[6].CellTemplate,
					Width = (this.listbox.View as GridView).Columns[6].Width,
					CellTemplateSelector = (this.listbox.View as GridView).Columns[6].CellTemplateSelector,
					HeaderContainerStyle = (this.listbox.View as GridView).Columns[6].HeaderContainerStyle,
					HeaderTemplate = (this.listbox.View as GridView).Columns[6].HeaderTemplate,
				};
				this.tmpColumns.Add(lastColumn);

				(this.listbox.View as GridView).Columns.Clear();
				// The display gets new copies rather than the snapshot's own column objects, so
				// tmpColumns and the GridView hold separate objects.
				for (int i = 0; i < this.tmpColumns.Count; i++)
				{
					GridViewColumn temp = new GridViewColumn()
					{
						Header = this.tmpColumns[i].Header,
						CellTemplate = this.tmpColumns[i].CellTemplate,
						Width = this.tmpColumns[i].Width,
						CellTemplateSelector = this.tmpColumns[i].CellTemplateSelector,
						HeaderContainerStyle = this.tmpColumns[i].HeaderContainerStyle,
						HeaderTemplate = this.tmpColumns[i].HeaderTemplate,
					};

					(this.listbox.View as GridView).Columns.Add(temp);
				}

			};
			// Loads the saved order with the argument 0; every AbyssOrder value must be a valid
			// declared index from 1 to 5.
			this.ContentsOrder = Code.Database.Database.LoadOrder(0);
			this.tmpColumns = new GridViewColumnCollection();
			this.InitColumns = new GridViewColumnCollection();

			// Copied while the GridView still holds the declared order, before anything below
			// clears it.
			for (int i = 0; i < (this.listbox.View as GridView).Columns.Count; i++)
			{
				GridViewColumn temp = new GridViewColumn()
				{
					Header = (this.listbox.View as GridView).Columns[i].Header,
					CellTemplate = (this.listbox.View as GridView).Columns[i].CellTemplate,
					Width = (this.listbox.View as GridView).Columns[i].Width,
					CellTemplateSelector = (this.listbox.View as GridView).Columns[i].CellTemplateSelector,
					HeaderContainerStyle = (this.listbox.View as GridView).Columns[i].HeaderContainerStyle,
					HeaderTemplate = (this.listbox.View as GridView).Columns[i].HeaderTemplate,
				};
				this.InitColumns.Add(temp);

			}

			var first = new GridViewColumn()
			{
				Header = (this.listbox.View as GridView).Columns[0].Header,
				CellTemplate = (this.listbox.View as GridView).Columns[0].CellTemplate,
				Width = (this.listbox.View as GridView).Columns[0].Width,
				CellTemplateSelector = (this.listbox.View as GridView).Columns[0].CellTemplateSelector,
				HeaderContainerStyle = (this.listbox.View as GridView).Columns[0].HeaderContainerStyle,
				HeaderTemplate = (this.listbox.View as GridView).Columns[0].HeaderTemplate,
			};
			this.tmpColumns.Add(first);

			// The columns are not yet cleared, so these indices still refer to declared positions.
			for (int i = 0; i < this.ContentsOrder.AbyssOrder.Count; i++)
			{
				GridViewColumn temp = new GridViewColumn()
				{
					Header = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].Header,
					CellTemplate = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].CellTemplate,
					Width = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].Width,
					CellTemplateSelector = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].CellTemplateSelector,
					HeaderContainerStyle = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].HeaderContainerStyle,
					HeaderTemplate = (this.listbox.View as GridView).Columns[this.ContentsOrder.AbyssOrder[i]].HeaderTemplate,
				};
				this.tmpColumns.Add(temp);
			}

			var last = new GridViewColumn()
			{
				Header = (this.listbox.View as GridView).Columns[6].Header,
				CellTemplate = (this.listbox.View as GridView).Columns[6].CellTemplate,
				Width = (this.listbox.View as GridView).Columns[6].Width,
				CellTemplateSelector = (this.listbox.View as GridView).Columns[6].CellTemplateSelector,
				HeaderContainerStyle = (this.listbox.View as GridView).Columns[6].HeaderContainerStyle,
				HeaderTemplate = (this.listbox.View as GridView).Columns[6].HeaderTemplate,
			};
			this.tmpColumns.Add(last);

			(this.listbox.View as GridView).Columns.Clear();
			for (int i = 0; i < this.tmpColumns.Count; i++)
			{
				GridViewColumn temp = new GridViewColumn()
				{
					Header = this.tmpColumns[i].Header,
					CellTemplate = this.tmpColumns[i].CellTemplate,
					Width = this.tmpColumns[i].Width,
					CellTemplateSelector = this.tmpColumns[i].CellTemplateSelector,
					HeaderContainerStyle = this.tmpColumns[i].HeaderContainerStyle,
					HeaderTemplate = this.tmpColumns[i].HeaderTemplate,
				};

				(this.listbox.View as GridView).Columns.Add(temp);
			}
			// From here on each layout pass compares the display against a snapshot that matches
			// it.
			this.init = true;
		}

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
		private void lstView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			startPoint = e.GetPosition(null);
		}

		/// <summary>
		/// Walks up the visual tree from current, including current itself, and returns the first
		/// element of type T, or null once the root has been passed.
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

		private void lstView_MouseMove(object sender, MouseEventArgs e)
		{
			Point mousePos = e.GetPosition(null);
			Vector diff = startPoint - mousePos;
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				// A drag starts only after the pointer moves past the system's minimum drag
				// distance on either axis, so a plain click still just selects.
				if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
				{
					ListView lstview = sender as ListView;
					// OriginalSource is usually an element inside the row's template, so the walk
					// up finds the row's container.
					ListViewItem listViewItem = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);
					if (listViewItem == null) return;
					Character c = (Character)lstview.ItemContainerGenerator.ItemFromContainer(listViewItem);
					if (c == null) return;
					// The drag's source index is taken from the list's selected row, which Drop
					// later uses as the Move origin.
					this.startIndex = this.listbox.SelectedIndex;
					DataObject dragData = new DataObject("Character", c);
					// DoDragDrop blocks until the drop ends, so Drop runs before this call
					// returns.
					DragDrop.DoDragDrop(listViewItem, dragData, DragDropEffects.Copy | DragDropEffects.Move);
				}
			}
		}

		private void lstView_DragEnter(object sender, DragEventArgs e)
		{
			// Accepts only the "Character" format dropped on the same list it was dragged from;
			// anything else shows no drop effect.
			if (!e.Data.GetDataPresent("Character") || sender != e.Source)
			{
				e.Effects = DragDropEffects.None;
			}
		}

		private void lstView_Drop(object sender, DragEventArgs e)
		{
			int index = -1;
			if (e.Data.GetDataPresent("Character") && sender == e.Source)
			{
				ListView lstView = sender as ListView;
				ListViewItem listViewItem = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);
				if (listViewItem == null)
				{
					e.Effects = DragDropEffects.None;
					return;
				}
				Character c = (Character)lstView.ItemContainerGenerator.ItemFromContainer(listViewItem);
				e.Effects = DragDropEffects.Move;
				// The target index is found by item reference; if it is -1 nothing moves, but the
				// renumbering below still runs.
				index = (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList.IndexOf(c);
				if (this.startIndex >= 0 && index >= 0)
				{
					(Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList.Move(this.startIndex, index);
				}

				this.startIndex = -1;
				// Every character's Priority becomes its list position and each is saved. Moving 4
				// to 1 shifts the former positions 1 to 3 down one, and all priorities become 0 to
				// n-1.
				for (int i = 0; i < (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList.Count; i++)
				{
					(Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].Priority = i;
					Code.Database.Database.UpdateCharacter((Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i]);
				}
			}
		}
		private void GridView_Drop(object sender, DragEventArgs e)
		{

		}


		private void GridView_MouseEnter(object sender, MouseEventArgs e)
		{


		}

		private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
		{

		}


		private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
		{
			
		}
		private void GridViewColumnHeader_MouseUp(object sender, MouseButtonEventArgs e)
		{
			GridViewColumnCollection tmpColumns = new GridViewColumnCollection();
			for (int i = 0; i < (this.listbox.View as GridView).Columns.Count; i++)
			{
				var header = (this.listbox.View as GridView).Columns[i].Header;
			}
		}

		private void GridViewColumnHeader_LayoutUpdated(object sender, EventArgs e)
		{
			
			if (this.init)
			{
				bool orderChanged = false;
				bool fixedColumnMoved = false;
				// Assumes tmpColumns has as many entries as the display, since both are indexed
				// with the same i.
				for (int i = 0; i < (this.listbox.View as GridView).Columns.Count; i++)
				{
					if (this.tmpColumns[i].Header.ToString() != (this.listbox.View as GridView).Columns[i].Header.ToString())
					{
						orderChanged = true;
						// Positions 0 and 6 are the fixed columns; a header change there means one
						// of them was dragged.
						if (i == 0 || i == 6)
						{
							fixedColumnMoved = true;
						}
					}
				}
				if (orderChanged)
				{
					// Rebuilding from the snapshot raises another layout pass, but its headers
					// then match tmpColumns, so nothing further changes.
					if (fixedColumnMoved == true)
					{
						(this.listbox.View as GridView).Columns.Clear();
						for (int i = 0; i < this.tmpColumns.Count; i++)
						{
							GridViewColumn temp = new GridViewColumn()
							{
								Header = this.tmpColumns[i].Header,
								CellTemplate = this.tmpColumns[i].CellTemplate,
								Width = this.tmpColumns[i].Width,
								CellTemplateSelector = this.tmpColumns[i].CellTemplateSelector,
								HeaderContainerStyle = this.tmpColumns[i].HeaderContainerStyle,
								HeaderTemplate = this.tmpColumns[i].HeaderTemplate,
							};

							(this.listbox.View as GridView).Columns.Add(temp);
						}
					}
					else
					{
						// The new order becomes the snapshot, and each position records the
						// XAML column now shown there, as the load reads it. If the header in
						// slot 2 now sits at position 1, AbyssOrder[0] becomes 3.
						this.tmpColumns.Clear();
						for (int i = 0; i < (this.listbox.View as GridView).Columns.Count; i++)
						{
							GridViewColumn temp = new GridViewColumn()
							{
								Header = (this.listbox.View as GridView).Columns[i].Header,
								CellTemplate = (this.listbox.View as GridView).Columns[i].CellTemplate,
								Width = (this.listbox.View as GridView).Columns[i].Width,
								CellTemplateSelector = (this.listbox.View as GridView).Columns[i].CellTemplateSelector,
								HeaderContainerStyle = (this.listbox.View as GridView).Columns[i].HeaderContainerStyle,
								HeaderTemplate = (this.listbox.View as GridView).Columns[i].HeaderTemplate,
							};
							// Only headers listed in HeaderToIndex write a slot, and the slot is
							// the position less one because AbyssOrder leaves out the fixed first
							// column.
							if (HeaderToIndex.ContainsKey((this.listbox.View as GridView).Columns[i].Header.ToString()))
							{
								this.ContentsOrder.AbyssOrder[i - 1] = HeaderToIndex[(this.listbox.View as GridView).Columns[i].Header.ToString()] + 1;
							}
							this.tmpColumns.Add(temp);
						}

						// Saves the whole order with the argument 1 after every accepted move.
						Code.Database.Database.UpdateOrder(this.ContentsOrder,1);
					}
				}
			}
			
		}
	}
}
