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

        /// <summary>
        /// Hands the class box's key events to the view model, which filters the list.
        /// </summary>
        private void ClassBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            (DataContext as CharacterAddVM2).KeyBoardDownCommand.Execute(e);
        }
    }
}
