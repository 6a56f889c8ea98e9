/*
 * Holds the rest-gauge values for one character and writes them into that character when
 * confirmed. CommanderCheckVM sets SelectItem to a character name, and the user enters Chaos,
 * Guardian and Epona, each capped at 10. ConfirmCommand then runs ConfirmMethond. That method
 * finds characters by name in the main window's expedition list, stores the three counts, rebuilds
 * the three ten-slot visibility gauges and saves the character to the database. SelectOptions is a
 * list of strings for a picker, created the first time it is read.
 */
using LoaCheck.Code;
using LoaCheck.View;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace LoaCheck.ViewModel
{
    public class RestGageSetingVM : ViewModelBase
    {
        ObservableCollection<string> _selectOption;
        ICommand _confirmCommand;
        /// <summary>
        /// These are the backing fields for the three gauge properties; writing them directly skips
        /// both the cap of 10 and the change notice.
        /// </summary>
        public int _Chaos, _Guardian, _Epona;

        #region Properties
        /// <summary>
        /// Holds a character name, which is the key ConfirmMethond matches against each character's
        /// Name.
        /// </summary>
        string _selectItme;
        public string SelectItem
        {
            get { return _selectItme; }
            set
            {
                _selectItme = value;
                // A null value is still stored but raises no change notice.
                if (value != null)
                    OnPropertyChanged("SelectItem");
            }
        }
        #region Commands
        public ICommand ConfirmCommand
        {
            get
            {
                // The command is built on first read, and the same instance is returned
                // afterwards.
                if (_confirmCommand == null)
                {
                    _confirmCommand = new RelayCommand(ConfirmMethond);
                }
                return _confirmCommand;
            }
        }
        #endregion
        public ObservableCollection<string> SelectOptions
        {
            get
            {
                // The list is created on first read, so a binding never receives null.
                if (_selectOption == null)
                    _selectOption = new ObservableCollection<string>();
                return _selectOption;
            }
            set
            {
                _selectOption = value;
                NotifyPropertyChanged("SelectOptions");
            }
        }
        public int Chaos
        {
            get { return _Chaos; }
            set
            {
                // Values above 10 become 10, so the fill loop in ConfirmMethond never runs past
                // the ten-entry gauge list; values of 10 or less are stored as given.
                if (value > 10)
                    _Chaos = 10;
                else
                    _Chaos = value;
                OnPropertyChanged("Chaos");
            }
        }
        public int Guardian
        {
            get { return _Guardian; }
            set
            {
                // This uses the same cap of 10 as Chaos, for the same ten-slot Guardian gauge.
                if (value > 10)
                    _Guardian = 10;
                else
                    _Guardian = value;
                OnPropertyChanged("Guardian");
            }
        }
        public int Epona
        {
            get { return _Epona; }
            set
            {
                // This uses the same cap of 10 as Chaos, for the same ten-slot Epona gauge.
                if (value > 10)
                    _Epona = 10;
                else
                    _Epona = value;
                OnPropertyChanged("Epona");
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Fetches MainWindowVM from the main window on every access and compares SelectItem with
        /// each character's Name by ordinal string equality. Every character with exactly that name
        /// is updated, and when nothing matches the list is left untouched.
        /// </summary>
        public void ConfirmMethond(object sender)
        {
            for(int i= 0; i < (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList.Count; i++)
            {
                if(SelectItem == (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].Name)
                {
                    (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.EponaCnt = Epona;
                    (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.GuardianCnt = Guardian;
                    (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.ChaosCnt = Chaos;
                    (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.ChaosRestGage = new List<Visibility>()
                    { Visibility.Hidden,Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden };
                    (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.GuardianRestGage = new List<Visibility>()
                    { Visibility.Hidden,Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden };
                    (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.EponaRestGage = new List<Visibility>()
                    { Visibility.Hidden,Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden };
                    // Each gauge is first rebuilt as ten Hidden slots, then its first Cnt slots
                    // are turned Visible. For example, Chaos 3 gives slots 0 to 2 Visible and 3 to
                    // 9 Hidden, and a count of 0 leaves all ten Hidden.
                    for (int j = 0; j < (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.ChaosCnt; j++)
                        (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.ChaosRestGage[j] = Visibility.Visible;
                    for (int j = 0; j < (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.GuardianCnt; j++)
                        (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.GuardianRestGage[j] = Visibility.Visible;
                    for (int j = 0; j < (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.EponaCnt; j++)
                        (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.EponaRestGage[j] = Visibility.Visible;
                    // The save comes after the counts and gauges are set, so the stored row
                    // carries the new values.
                    Code.Database.Database.UpdateCharacter((App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i]);
                    (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.GuardianRestGage = (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.GuardianRestGage;
                    (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.ChaosRestGage = (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.ChaosRestGage;
                    (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.EponaRestGage = (App.Current.MainWindow.DataContext as MainWindowVM).Expedition.CharacterList[i].HomeWork.Daily.EponaRestGage;
                }
            }
        }
        #endregion
    }
}
