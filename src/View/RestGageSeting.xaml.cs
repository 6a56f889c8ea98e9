using System.Windows;
using System.Windows.Controls;

namespace LoaCheck.View
{
    /// <summary>
    /// RestGageSeting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RestGageSeting : UserControl
    {
        /// <summary>
        /// An empty control that only loads its XAML.
        /// </summary>
        public RestGageSeting()
        {
            InitializeComponent();
        }
    }
}
