/*
 * Tracks a character chosen by name: setting SelectItem looks the name up in the main window's
 * CharacterList and publishes the match as SelectCharacter.
 */
using System.Windows;

namespace LoaCheck.ViewModel
{
    public class DifficultyCheckVM : ViewModelBase
    {
        private string _selectItme;
        private Model.Character _selectCharacter;
        public Model.Character SelectCharacter
        {
            get { return _selectCharacter; }
            set
            {
                _selectCharacter = value;
                OnPropertyChanged("SelectCharacter");
            }
        }

        public string SelectItem
        {
            get { return _selectItme; }
            set
            {
                _selectItme = value;
                // A null name is stored, but it raises no notification and leaves SelectCharacter
                // as it was.
                if(value != null)
                {
                    for(int i = 0; i < (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList.Count; i++)
                    {
                        
                        // The loop doesn't stop at a match, so with duplicate names the last one
                        // wins; with no match, SelectCharacter keeps its previous value.
                        if((Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].Name == _selectItme)
                        {
                            SelectCharacter = (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i];
                        }
                    }
                    OnPropertyChanged("SelectItem");
                }          
            }
        }
    }
}
