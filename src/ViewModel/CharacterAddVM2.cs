/*
 * Backs a form for adding a character by name, level and class. AddCommand checks the three fields
 * in turn, hands them to MainWindowVM.AddCharacter, clears them and closes the form.
 * KeyBoardDownCommand turns the editable class combo box into a type-to-filter list.
 */
using LoaCheck.Code;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LoaCheck.ViewModel
{
    public class CharacterAddVM2 : ViewModelBase
    {
        private ObservableCollection<String> _options;
        private string _characterName;
        private float _level;

        /// <summary>
        /// Class name chosen from Options; AddMethod treats null or empty as nothing chosen.
        /// </summary>
        public string SelectItem
        {
            get { return _selectItem; }
            set { _selectItem = value; OnPropertyChanged("SelectItem"); }
        }

        public string CharacterName
        {
            get { return _characterName; }
            set { _characterName = value; OnPropertyChanged("CharacterName"); }
        }
        public float Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
                // Values above 1650 are clamped, so setting 1700 stores and reports 1650; there is
                // no lower bound, and AddMethod reads 0 as not entered.
                if (_level > 1650)
                    _level = 1650;
                OnPropertyChanged("Level");
            }
        }
        public ObservableCollection<String> Options
        {
            get
            {
                // Built on first read and sorted with the default culture-aware string order; the
                // same collection is returned every time after that.
                if (_options == null)
                {
                    var tmpOptions = new List<String>()
                    {
                        "버서커", "디스트로이어" ,"워로드" ,"홀리나이트" ,"슬레이어" ,"배틀마스터" ,"인파이터" ,"기공사" ,"창술사"
                        ,"스트라이커" ,"데빌헌터" ,"블래스터" ,"호크아이" ,"스카우터" ,"건슬링어" ,"아르카나" ,"서머너" ,"소서리스" ,"데모닉" ,"블레이드" ,"리퍼" ,"소울이터" ,"도화가" ,"기상술사" ,"바드"};
                    tmpOptions.Sort();
                    _options = new ObservableCollection<String>(tmpOptions);
                }
                return _options;
            }
        }

        ICommand _addCommand;
        RelayCommand _keyBoardDownCommand;
        private string _selectItem;

        public ICommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new RelayCommand(param => this.AddMethod(param));
                }
                return _addCommand;
            }
        }

        public ICommand KeyBoardDownCommand
        {
            get
            {
                if (_keyBoardDownCommand == null)
                {
                    // Created once with a two-argument delegate, so KeyDownMethod receives both
                    // the sender and the key event.
                    _keyBoardDownCommand = new RelayCommand((sender, e) => this.KeyDownMethod(sender, e), null);
                }
                return _keyBoardDownCommand;
            }
        }
        public void AddMethod(object sender)
        {
            // The checks run in the order name, level, class; the first one that fails shows its
            // message and returns, leaving every field as typed.
            if (CharacterName == null || CharacterName == "")
            {
                MessageBox.Show("캐릭터 명을 입력하세요");
          
                return;
            }

            if (Level == 0)
            {
                MessageBox.Show("레벨을 입력하세요");
           
                return;
            }

            if (SelectItem == null || SelectItem == "")
            {
                MessageBox.Show("직업을 선택하세요");
               
                return;
            }
            (Application.Current.MainWindow.DataContext as MainWindowVM).AddCharacter(CharacterName, Level, SelectItem);
            // Fields are reset only after AddCharacter, so the next use of the form starts empty;
            // Level goes back through its setter as 0.
            CharacterName = "";
            Level = 0;
            SelectItem = null;
            this.Close();
        }

        public void KeyDownMethod(object sender, object e)
        {
            // Assumes the sender is an editable ComboBox and the event is a KeyEventArgs;
            // PART_EditableTextBox is the template part that holds the typed text.
            var comboBox = (ComboBox)sender;
            var eKeyEvent = e as KeyEventArgs;
            var txt = comboBox.Template.FindName("PART_EditableTextBox", comboBox) as TextBox;

            // Confirm and navigation keys leave the current filter alone, so the user can move
            // through the filtered list.
            if (eKeyEvent.Key == Key.Return || eKeyEvent.Key == Key.Tab ||
               eKeyEvent.Key == Key.Up || eKeyEvent.Key == Key.Down || eKeyEvent.Key == Key.Left || eKeyEvent.Key == Key.Right)
            {
                return;
            }
            else if (eKeyEvent.Key == Key.Back)
            {
                // Backspace clears the selection and the filter, showing every option again.
                comboBox.SelectedIndex = -1;
                comboBox.Items.Filter = null;
                return;
            }
            else
            {
                if (txt.Text != "")
                {
                    comboBox.IsDropDownOpen = true;
                    // The filter reads txt.Text each time an item is tested and does a
                    // case-sensitive substring match; for example, typing 서 keeps 버서커, 서머너 and
                    // 소서리스.
                    comboBox.Items.Filter = o =>
                    {

                        if (o is string)
                        {
                            string tmp = o.ToString();
                            if (tmp == "" || tmp == null)
                                return false;
                            if (tmp.Contains(txt.Text))
                                return true;
                        }
                        else if (o is ComboBoxItem)
                        {
                          

                            string tmp = string.Empty;

                            // For ComboBoxItem entries, the text comes from the property named by
                            // DisplayMemberPath, read by reflection; a missing property or a null
                            // value hides the item.
                            PropertyInfo propertyInfo = o.GetType().GetProperty(comboBox.DisplayMemberPath);
                            if (propertyInfo != null)
                            {
                                object propertyValue = propertyInfo.GetValue(o, null);
                              

                                if (propertyValue != null)
                                    tmp = propertyValue.ToString();
                            }

                            if (!string.IsNullOrEmpty(tmp) && tmp.Contains(txt.Text))
                                return true;
                        }
                        // Items of any other type, and items that don't match, are hidden.
                        return false;
                    };
                }
                
            }
        }
    }
}
