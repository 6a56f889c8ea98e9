using LoaCheck.Model;
using LoaCheck.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LoaCheck.View
{
    /// <summary>
    /// CharacterAdd.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CharacterAdd : UserControl
    {
     
		/// <summary>
		/// Builds the elements declared in CharacterAdd.xaml. Nothing else is set up here.
		/// </summary>
		public CharacterAdd()
        {
            InitializeComponent();
        }
    }
}
