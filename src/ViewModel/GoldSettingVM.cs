/*
 * Tracks a character chosen by name for a gold settings view: setting SelectItem finds the
 * matching character in the main window's CharacterList and publishes it as SelectCharacter.
 * SelectOptions is a string collection created empty on first read.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace LoaCheck.ViewModel
{
    public class GoldSettingVM : ViewModelBase
    {
        private ObservableCollection<String> _selectOption;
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
                // A null name is stored without a notification and leaves SelectCharacter
                // unchanged.
                if (value != null)
                {
                    for (int i = 0; i < (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList.Count; i++)
                    {

                        // The search doesn't stop at a match, so with duplicate names the last one
                        // is kept; with no match, the previous character stays.
                        if ((Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].Name == _selectItme)
                        {
                            SelectCharacter = (Application.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i];
                        }
                    }
                    OnPropertyChanged("SelectItem");
                }
            }
        }

        public ObservableCollection<String> SelectOptions
        {
            get
            {
                if (_selectOption == null)
                {
                    _selectOption = new ObservableCollection<String>();
                }
                return _selectOption;
            }
            set
            {
                _selectOption = value;
                // Replacing the collection notifies through NotifyPropertyChanged, not the
                // OnPropertyChanged that the other setters use.
                this.NotifyPropertyChanged("SelectOptions");
            }
        }
    }
}
