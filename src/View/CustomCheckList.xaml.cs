using LoaCheck.Model;
using LoaCheck.ViewModel;
using System.Windows;
using System.Windows.Controls;



namespace LoaCheck.View
{
    /// <summary>
    /// CustomCheckList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CustomCheckList : UserControl
    {
        /// <summary>
        /// Builds the elements declared in CustomCheckList.xaml. Nothing else is set up here.
        /// </summary>
        public CustomCheckList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One column for each column of the view model's ColumnConfig, its cells drawn by the
        /// template its DataTemplate names.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            gridView.Columns.Clear();
            if (!(DataContext is CustomCheckListVM customCheckListVM))
                return;
            foreach (var column in customCheckListVM.ColumnConfig.Columns)
                gridView.Columns.Add(new GridViewColumn { Header = column.Header, CellTemplate = (DataTemplate)FindResource(column.DataTemplate) });
        }
    }


}
