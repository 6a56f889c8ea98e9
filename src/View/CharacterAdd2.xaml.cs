using LoaCheck.Code.Enum;
using LoaCheck.Model;
using LoaCheck.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LoaCheck.View
{
    /// <summary>
    /// CharacterAdd2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CharacterAdd2 : UserControl
    {
  
		/// <summary>
		/// Builds the elements declared in CharacterAdd2.xaml. Nothing else is set up here.
		/// </summary>
		public CharacterAdd2()
        {
            InitializeComponent();
        }
    }
}
