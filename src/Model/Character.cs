/*
 * A bindable model of one game character in an expedition that tracks its level, class mark image
 * and weekly gold state. Most setters store the value and raise PropertyChanged so bound views
 * refresh. Turning IsGoldCheck on or off walks every cleared raid and abyss stage in the
 * character's HomeWork, calls the matching gold or inverse-gold routine, adjusts the expedition's
 * GoldCheckCnt and saves the character through Database. The TotalGold setter recomputes the
 * expedition-wide total from all of its characters. The constructor needs the owning Expedition,
 * and HomeWork must exist before the gold setters run because they dereference it.
 */
using LoaCheck.Code.Database;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LoaCheck.Model
{
    public class Character : ViewModel.ViewModelBase
    {
        /// <summary>
        /// Maps a class name to its mark image file. A name that is not a key leaves MarkImage
        /// unchanged.
        /// </summary>
        Dictionary<string, string> _ClassMark = new Dictionary<string, string> {
            { "기상술사" , "mark-aeromancer-border-hover.png" },
            { "아르카나" , "mark-arcana-border-hover.png" },
            { "도화가" , "mark-artist-border-hover.png" },
            { "바드" , "mark-bard-border-hover.png" },
            { "배틀마스터" , "mark-battlemaster-border-hover.png" },
            { "버서커" , "mark-berserker-border-hover.png" },
            { "블레이드" , "mark-blade-border-hover.png" },
            { "블래스터" , "mark-blaster-border-hover.png" },
            { "데모닉" , "mark-demonic-border-hover.png" },
            { "디스트로이어" , "mark-destroyer-border-hover.png" },
            { "데빌헌터" , "mark-devilhunter-border-hover.png" },
            { "건슬링어" , "mark-gunslinger-border-hover.png" },
            { "호크아이" , "mark-hawkeye-border-hover.png" },
            { "홀리나이트" , "mark-holyknight-border-hover.png" },
            { "인파이터" , "mark-infighter-border-hover.png" },
            { "창술사" , "mark-lancemaster-border-hover.png" },
            { "리퍼" , "mark-reaper-border-hover.png" },
            { "스카우터" , "mark-scouter-border-hover.png" },
            { "슬레이어" , "mark-slayer-border-hover.png" },
            { "소서리스" , "mark-sorceress-border-hover.png" },
            { "기공사" , "mark-soulmaster-border-hover.png" },
            { "스트라이커" , "mark-striker-border-hover.png" },
            { "서머너" , "mark-summoner-border-hover.png" },
            { "워로드" , "mark-warlord-border-hover.png" },
        };

        float _level;
        string _name = "tmp";
        /// <summary>
        /// The field starts at this value without going through the Class setter, so MarkImage
        /// stays null until Class is assigned.
        /// </summary>
        string _class = "배틀마스터";
        string _markImage;
        HomeWork _homeWork;
        bool _isGoldCheckEnable = true;
        int _totlaGold;
        bool _isGoldCheck;
        Expedition _Expedition;
        /// <summary>
        /// One flag per top content, in this order: 0 Valtan, 1 Vykas, 2 Kakul-Saydon, 3 Brelshaza,
        /// 4 Akkan, 5 Ivory Tower, 6 Kayangel. The setters below rely on this order and on the
        /// count of seven.
        /// </summary>
        List<bool> _topContentsGoldEnable = new List<bool> { false, false, false, false, false, false, false };
        public int Priority;
        int _topContentsGoldCnt;
        public int TopContentsGoldCnt
        {
            get { return _topContentsGoldCnt; }
            set
            {
                _topContentsGoldCnt = value;
                // With three or more, only the flags of contents whose gold check is off are
                // cleared, and set flags are left as they are. For example, with a count of 3 and
                // only Valtan, Vykas and Akkan gold-checked, indices 1 to 3 and 5 to 6 become
                // false.
                if (_topContentsGoldCnt >= 3)
                {
                    if (!HomeWork.Weekly.Commander.ValtanGoldCheck)
                        TopContentsGoldEnable[0] = false;
                    if (!HomeWork.Weekly.Commander.VvykasGoldCheck)
                        TopContentsGoldEnable[1] = false;
                    if (!HomeWork.Weekly.Commander.KakulSaydonGoldCheck)
                        TopContentsGoldEnable[2] = false;
                    if (!HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        TopContentsGoldEnable[3] = false;
                    if (!HomeWork.Weekly.Commander.AkkanGoldCheck)
                        TopContentsGoldEnable[4] = false;
                    if (!HomeWork.Weekly.Abyss.IvoryTowerGoldCheck)
                        TopContentsGoldEnable[5] = false;
                    if (!HomeWork.Weekly.Abyss.KayangelGoldCheck)
                        TopContentsGoldEnable[6] = false;
                }
                else
                {
                    // Below three, every content is open again for gold.
                    for (int i = 0; i < TopContentsGoldEnable.Count; i++)
                        TopContentsGoldEnable[i] = true;

                }
                // Changing list elements raises no notification, so the list is assigned to itself
                // to fire PropertyChanged for TopContentsGoldEnable.
                TopContentsGoldEnable = TopContentsGoldEnable;
            }
        }
        public List<bool> TopContentsGoldEnable
        {
            get { return _topContentsGoldEnable; }
            set
            {
                _topContentsGoldEnable = value;
                OnPropertyChanged("TopContentsGoldEnable");
            }
        }
        public int TotalGold
        {
            get { return _totlaGold; }
            set
            {
                // The field is stored before the loop, so the sum already includes this
                // character's new value. For example, a character going from 500 to 800 in an
                // expedition with another character at 300 gives an expedition total of 1100.
                _totlaGold = value;
                // The expedition total is reset and rebuilt from every character, not adjusted by
                // a difference. _Expedition must be non-null.
                _Expedition.TotalGold = 0;
                for(int i=0; i < _Expedition.CharacterList.Count; i++)
                {
                    _Expedition.TotalGold += _Expedition.CharacterList[i].TotalGold;
                }
                OnPropertyChanged("TotalGold");
            }
        }
        public string MarkImage
        {
            get { return _markImage; }
            set
            {
                _markImage = value;
                OnPropertyChanged("MarkImage");
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        public float Level
        {
            get { return _level; }
            set
            {
                _level = value;
                OnPropertyChanged("Level");
            }
        }
        public string Class
        {
            get { return _class; }
            set
            {
                _class = value;
                // The pack URI points at the image as an application resource under
                // Resources/Mark.
                if (_ClassMark.ContainsKey(_class))
                {
                    MarkImage = "pack://application:,,,/Resources/Mark/" + _ClassMark[_class];
                }
                OnPropertyChanged("Class");
            }
        }
        public HomeWork HomeWork
        {
            get { return _homeWork; }
            set
            {
                _homeWork = value;
                OnPropertyChanged("HomeWork");
            }
        }
        public bool IsGoldCheck
        {
            get { return _isGoldCheck; }
            set
            {
                _isGoldCheck = value;
                // Enabling reopens every top content flag, then applies gold only for contents
                // that are both cleared and gold-checked.
                if (value == true) // 골드체크 활성
                {
                    for (int i = 0; i < TopContentsGoldEnable.Count; i++)
                        TopContentsGoldEnable[i] = true;
                    TopContentsGoldEnable = TopContentsGoldEnable;
                    // Commander takes indices 0 to 6, with Brelshaza split into three gates at 3,
                    // 4 and 5 that share one gold check.
                    if (HomeWork.Weekly.Commander.Valtan && HomeWork.Weekly.Commander.ValtanGoldCheck)
                        HomeWork.Weekly.Commander.ComputedGold(0);
                    if (HomeWork.Weekly.Commander.Vykas && HomeWork.Weekly.Commander.VvykasGoldCheck)
                        HomeWork.Weekly.Commander.ComputedGold(1);
                    if (HomeWork.Weekly.Commander.KakulSaydon && HomeWork.Weekly.Commander.KakulSaydonGoldCheck)
                        HomeWork.Weekly.Commander.ComputedGold(2);
                    if (HomeWork.Weekly.Commander.Brelshaza1 && HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        HomeWork.Weekly.Commander.ComputedGold(3);
                    if (HomeWork.Weekly.Commander.Brelshaza2 && HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        HomeWork.Weekly.Commander.ComputedGold(4);
                    if (HomeWork.Weekly.Commander.Brelshaza3 && HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        HomeWork.Weekly.Commander.ComputedGold(5);
                    if (HomeWork.Weekly.Commander.Akkan && HomeWork.Weekly.Commander.AkkanGoldCheck)
                        HomeWork.Weekly.Commander.ComputedGold(6);
                    // Abyss indices start at 2. The four Ivory Tower gates use 2 to 5 and the four
                    // Kayangel gates use 6 to 9, each gated by its content's gold check.
                    if (HomeWork.Weekly.Abyss.IvoryTowerGoldCheck == true)
                    {
                        if (HomeWork.Weekly.Abyss.IvoryTower1)
                            HomeWork.Weekly.Abyss.ComputedGold(2);
                        if (HomeWork.Weekly.Abyss.IvoryTower2)
                            HomeWork.Weekly.Abyss.ComputedGold(3);
                        if (HomeWork.Weekly.Abyss.IvoryTower3)
                            HomeWork.Weekly.Abyss.ComputedGold(4);
                        if (HomeWork.Weekly.Abyss.IvoryTower4)
                            HomeWork.Weekly.Abyss.ComputedGold(5);
                    }
                    if (HomeWork.Weekly.Abyss.KayangelGoldCheck == true)
                    {
                        if (HomeWork.Weekly.Abyss.Kayangel1)
                            HomeWork.Weekly.Abyss.ComputedGold(6);
                        if (HomeWork.Weekly.Abyss.Kayangel2)
                            HomeWork.Weekly.Abyss.ComputedGold(7);
                        if (HomeWork.Weekly.Abyss.Kayangel3)
                            HomeWork.Weekly.Abyss.ComputedGold(8);
                        if (HomeWork.Weekly.Abyss.Kayangel4)
                            HomeWork.Weekly.Abyss.ComputedGold(9);
                    }

                    // Each enable adds one to the expedition's count of gold-checked characters,
                    // and the disable branch subtracts one.
                    _Expedition.GoldCheckCnt++;
                }
                else // 골드체크 비활성
                {                   
                    // Disabling closes every flag and mirrors the enable branch with the
                    // inverse-gold calls on the same indices and conditions. This keeps the two
                    // branches symmetric.
                    for (int i = 0; i < TopContentsGoldEnable.Count; i++)
                        TopContentsGoldEnable[i] = false;
                    TopContentsGoldEnable = TopContentsGoldEnable;
                    if (HomeWork.Weekly.Commander.Valtan && HomeWork.Weekly.Commander.ValtanGoldCheck)
                        HomeWork.Weekly.Commander.ComputedInvGold(0);
                    if (HomeWork.Weekly.Commander.Vykas && HomeWork.Weekly.Commander.VvykasGoldCheck)
                        HomeWork.Weekly.Commander.ComputedInvGold(1);
                    if (HomeWork.Weekly.Commander.KakulSaydon && HomeWork.Weekly.Commander.KakulSaydonGoldCheck)
                        HomeWork.Weekly.Commander.ComputedInvGold(2);
                    if (HomeWork.Weekly.Commander.Brelshaza1 && HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        HomeWork.Weekly.Commander.ComputedInvGold(3);
                    if (HomeWork.Weekly.Commander.Brelshaza2 && HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        HomeWork.Weekly.Commander.ComputedInvGold(4);
                    if (HomeWork.Weekly.Commander.Brelshaza3 && HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        HomeWork.Weekly.Commander.ComputedInvGold(5);
                    if (HomeWork.Weekly.Commander.Akkan && HomeWork.Weekly.Commander.AkkanGoldCheck)
                        HomeWork.Weekly.Commander.ComputedInvGold(6);
                    if (HomeWork.Weekly.Abyss.IvoryTowerGoldCheck)
                    {
                        if (HomeWork.Weekly.Abyss.IvoryTower1)
                            HomeWork.Weekly.Abyss.ComputedInvGold(2);
                        if (HomeWork.Weekly.Abyss.IvoryTower2)
                            HomeWork.Weekly.Abyss.ComputedInvGold(3);
                        if (HomeWork.Weekly.Abyss.IvoryTower3)
                            HomeWork.Weekly.Abyss.ComputedInvGold(4);
                        if (HomeWork.Weekly.Abyss.IvoryTower4)
                            HomeWork.Weekly.Abyss.ComputedInvGold(5);
                    }
                    if (HomeWork.Weekly.Abyss.KayangelGoldCheck == true)
                    {
                        if (HomeWork.Weekly.Abyss.Kayangel1)
                            HomeWork.Weekly.Abyss.ComputedInvGold(6);
                        if (HomeWork.Weekly.Abyss.Kayangel2)
                            HomeWork.Weekly.Abyss.ComputedInvGold(7);
                        if (HomeWork.Weekly.Abyss.Kayangel3)
                            HomeWork.Weekly.Abyss.ComputedInvGold(8);
                        if (HomeWork.Weekly.Abyss.Kayangel4)
                            HomeWork.Weekly.Abyss.ComputedInvGold(9);
                    }

                    _Expedition.GoldCheckCnt--;
                }
                // The character is persisted after the gold changes, in both branches, and before
                // the property notification.
                Database.UpdateCharacter(this);
                OnPropertyChanged("IsGoldCheck");
            }
        }
        public bool IsGoldCheckEnable
        {
            get { return _isGoldCheckEnable; }
            set
            {
                _isGoldCheckEnable = value;
                OnPropertyChanged("IsGoldCheckEnable");
            }
        }
        public static int Count;
        public static int MaxKey;
        public int Key;
        /// <summary>
        /// The expedition is stored before HomeWork is created, because HomeWork receives this
        /// character as its owner.
        /// </summary>
        public Character(Expedition expedition)
        {
            _Expedition = expedition;
            HomeWork = new HomeWork(this);
        }

        public void ComputeLevel()
        {
            // The current Level is passed to both commander and abyss level checks, and then to
            // the commander's hard-mode computation. This call must run again after Level changes,
            // because the Level setter does not trigger it.
            HomeWork.Weekly.Commander.CheckLevel(Level);
            HomeWork.Weekly.Abyss.CheckLevel(Level);
            HomeWork.Weekly.Commander.ComputedHard(Level);
        }
    }
}
