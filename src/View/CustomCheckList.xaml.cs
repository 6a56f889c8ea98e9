using LoaCheck.Manager;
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
    }


}
