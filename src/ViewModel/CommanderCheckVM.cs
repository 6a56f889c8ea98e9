using LoaCheck.Code;
using LoaCheck.Code.Database;
using LoaCheck.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace LoaCheck.ViewModel
{
    public class CommanderCheckVM : ViewModelBase
    {
        private Expedition _expedition = new Expedition();
        private Character _selectedCharacter;
        private ICommand _deleteCommand;

        #region Properties
        public Expedition Expedition
        {
            get { return _expedition; }
            set
            {
                _expedition = value;
                OnPropertyChanged("Expedition");
            }
        }
        /// <summary>
        /// Setting a character also pushes its name to the rest-gauge, gold and difficulty setting
        /// view models so they all edit the same character; clearing it to null leaves their
        /// selections unchanged.
        /// </summary>
        public Character SelecetdCharacter
        {
            get { return _selectedCharacter; }
            set
            {
                _selectedCharacter = value;
                if (value != null)
                {
                    (Application.Current.MainWindow.DataContext as MainWindowVM).RestGageSetingVM.SelectItem = _selectedCharacter.Name;
                    (Application.Current.MainWindow.DataContext as MainWindowVM).GoldSettingVM.SelectItem = _selectedCharacter.Name;
                    (Application.Current.MainWindow.DataContext as MainWindowVM).DifficultyCheckVM.SelectItem = _selectedCharacter.Name;
                }
                OnPropertyChanged("SelecetdCharacter");
            }
        }
        #endregion Properties
        #region Commands
        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                    _deleteCommand = new RelayCommand(DeleteMethod);
                return _deleteCommand;

            }
        }
        #endregion

        public CommanderCheckVM(Expedition expedition)
        {
            Expedition = expedition;
        }
        #region Methods
        /// <summary>
        /// Deletes the selected character from the database, the list and the shared picker list,
        /// counts it out of GoldCheckCnt when it earned gold, then renumbers the rest so Priority
        /// runs 0 to Count-1 in list order and rebuilds the shared Count, MaxKey and the roster's
        /// TotalGold from the characters left.
        /// </summary>
        public void DeleteMethod(object sender)
        {
            // Starts below any key so the first character's key is always taken. If the list is
            // now empty, MaxKey is left at int.MinValue and Count at 0.
            int maxKey = int.MinValue;
            if (SelecetdCharacter != null)
            {
                // The database row is removed before the list entry; both use the same selected
                // instance, kept here since the grid clears the selection once the row is gone.
                Character character = SelecetdCharacter;
                Database.deleteCharacter(SelecetdCharacter);
                Expedition.CharacterList.Remove(SelecetdCharacter);
                (Application.Current.MainWindow.DataContext as MainWindowVM).GoldSettingVM.SelectOptions.Remove(character.Name);
                if (character.IsGoldCheck)
                    Expedition.GoldCheckCnt--;
                // Count is reset and recounted, ending equal to the number of characters left.
                // Example: deleting one of three characters leaves Priority 0 and 1 and Count 2.
                Model.Character.Count = 0;
                Expedition.TotalGold = 0;
                for (int i = 0; i < Expedition.CharacterList.Count; i++)
                {
                    Expedition.CharacterList[i].Priority = i;
                    Expedition.TotalGold += Expedition.CharacterList[i].TotalGold;
                    if (Expedition.CharacterList[i].Key > maxKey)
                    {
                        maxKey = Expedition.CharacterList[i].Key;
                    }
                    Model.Character.Count++;
                }
                Model.Character.MaxKey = maxKey;
            }
        }
        #endregion

    }
}
