using LoaCheck.Code.Database;
using LoaCheck.ViewModel;
using System.Collections.ObjectModel;

namespace LoaCheck.Model
{
    /// <summary>
    /// The whole roster: its characters in display order, its server, the gold all of them earn
    /// this week and the two roster-wide weekly challenges.
    /// </summary>
    public class Expedition : ViewModelBase
    {
        private ObservableCollection<Character> _characterList = new ObservableCollection<Character>();
        private string _serverName;
        private int _totalGold;
        private int _goldCheckCnt;
        private bool _challangeGuardian;
        private bool _challangeAbyss;

        public ObservableCollection<Character> CharacterList
        {
            get { return _characterList; }
            set
            {
                _characterList = value;
                OnPropertyChanged("CharacterList");
            }
        }
        public string ServerName
        {
            get { return _serverName; }
            set
            {
                _serverName = value;
                OnPropertyChanged("ServerName");
            }
        }
        /// <summary>
        /// Rebuilt by Character.TotalGold from every character of the list.
        /// </summary>
        public int TotalGold
        {
            get { return _totalGold; }
            set
            {
                _totalGold = value;
                OnPropertyChanged("TotalGold");
            }
        }
        /// <summary>
        /// Counted up and down by Character.IsGoldCheck. The game pays weekly gold to six
        /// characters of a roster: from six on, every character whose gold check is off is
        /// disabled so no more can be chosen; below six every character is enabled again.
        /// </summary>
        public int GoldCheckCnt
        {
            get { return _goldCheckCnt; }
            set
            {
                _goldCheckCnt = value;
                for (int i = 0; i < CharacterList.Count; i++)
                {
                    if (_goldCheckCnt >= 6)
                    {
                        if (!CharacterList[i].IsGoldCheck)
                            CharacterList[i].IsGoldCheckEnable = false;
                    }
                    else
                    {
                        CharacterList[i].IsGoldCheckEnable = true;
                    }
                }
            }
        }
        public bool ChallangeGuardian
        {
            get { return _challangeGuardian; }
            set
            {
                _challangeGuardian = value;
                Database.UpdateExpedition(this);
                OnPropertyChanged("ChallangeGuardian");
            }
        }
        public bool ChallangeAbyss
        {
            get { return _challangeAbyss; }
            set
            {
                _challangeAbyss = value;
                Database.UpdateExpedition(this);
                OnPropertyChanged("ChallangeAbyss");
            }
        }
    }
}
