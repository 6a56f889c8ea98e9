/*
 * Backs the main window. It loads the saved expedition, memo and API settings, builds the child
 * view models from the same Expedition object, and starts a background loop that applies the
 * game's daily and weekly resets to the stored checklists. Six boolean toggles drive six side
 * panels, and turning any one on collapses the other five and clears their flags. Characters
 * fetched from the web service are buffered by GetCharacter; SetExpedition then replaces the
 * roster with them, or UpdateLevel only copies their levels, while AddCharacter appends one manual
 * entry. Init must run before the other methods, and Close writes characters, memo and window
 * height back to the database.
 */
using LoaCheck.Code;
using LoaCheck.Code.Database;
using LoaCheck.Model;
using LoaCheck.Model.Item;
using LoaCheck.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace LoaCheck.ViewModel
{
    /// <summary>
    /// Holds the loaded Expedition and one child view model per panel. CommanderCheckVM,
    /// AbyssCheckVM and CustomCheckListVM are built in Init with the same Expedition reference that
    /// the reset thread and the methods below change.
    /// </summary>
    public class MainWindowVM : ViewModelBase
    {
        /// <summary>
        /// Null until Init loads it from the database, and every other method here reads it.
        /// SetExpedition refills its CharacterList in place rather than replacing the object, so
        /// view models built from it keep pointing at the current roster.
        /// </summary>
        public Model.Expedition Expedition { get; set; }
        public CommanderCheckVM CommanderCheckVM { get; set; }
        public AbyssCheckVM AbyssCheckVM { get; set; }
        /// <summary>
        /// Its SelectOptions is the same collection object as GoldSettingVM's after both Init and
        /// SetExpedition, so a name added through one picker list shows in the other as well.
        /// </summary>
        public RestGageSetingVM RestGageSetingVM { get; set; }
        public CharacterAddVM CharacterAddVM { get; set; }
        public CharacterAddVM2 CharacterAddVM2 { get; set; }
        public GoldSettingVM GoldSettingVM { get; set; }
        public DifficultyCheckVM DifficultyCheckVM { get; set; }
        public CustomCheckListVM CustomCheckListVM { get; set; }
        /// <summary>
        /// Panel visibilities start Hidden, and the toggle setters below only ever write Visible or
        /// Collapsed to them.
        /// </summary>
        Visibility _revCardVisbility = Visibility.Hidden;
        Visibility _apiAddVisbility = Visibility.Hidden;
        Visibility _characterAddVisbility = Visibility.Hidden;
        Visibility _restGageVisbility = Visibility.Hidden;
        Visibility _goldSettingVisbility = Visibility.Hidden;
        Visibility _DifficaltyCheckVisbility = Visibility.Hidden;
        Visibility _MemoCheckVisbility = Visibility.Hidden;
        /// <summary>
        /// No initializer, so this starts at Visibility.Visible, the enum's zero value, while the
        /// reversed card view starts Hidden.
        /// </summary>
        Visibility _cardVisbility;
        /// <summary>
        /// Backing flags for the six panel toggles. They start false and are not loaded or saved
        /// anywhere in this class.
        /// </summary>
        bool _isAPIChecked;
        bool _isCharacterAddChecked;
        bool _isRestGageChecked;
        bool _isGoldSettingChecked;
        bool _isDifficaltyChecked;
        bool _isMemoChecked;
        /// <summary>
        /// Last window height reported through MainWindow.OnSaveHeight. Close writes it to the
        /// database, and it stays 0 if the event never fired.
        /// </summary>
        double _height;
        /// <summary>
        /// Key for the next buffered web character. GetCharacter hands out 0, 1, 2 and so on, and
        /// SetExpedition sets it back to 0.
        /// </summary>
        int _nextKey;
        /// <summary>
        /// Pending characters from the web service. GetCharacter fills this list, and either
        /// UpdateLevel or SetExpedition empties it.
        /// </summary>
        List<Character> characters = new List<Character>();
        /// <summary>
        /// Holds the card-view flag that IsCardCheck reads and writes. A fresh Setting is created
        /// for each view model, and nothing in this class loads or saves it.
        /// </summary>
        Setting Setting { get; set; } = new Setting();

        /// <summary>
        /// Static hooks raised at the end of SetExpedition so that views can rebuild after the
        /// roster is replaced. Because they are static, every instance shares them, and each one is
        /// checked for null before it is called.
        /// </summary>
        public static InitAbyss1 OnInitAbyss;
        public static InitAbyss2 OnInitAbyss2;
        public static InitCommander OnInitCommander;
        public static InitDaily OnInitDaily;
        /// <summary>
        /// Stored in Setting rather than in a field. Setting it swaps which of the two card views
        /// is shown, so exactly one of CardVisibility and RevCardVisibility is Visible afterwards.
        /// For example, true gives CardVisibility Visible and RevCardVisibility Collapsed.
        /// </summary>
        public bool IsCardCheck
        {
            get
            {
                return Setting.IsCardChecked;
            }
            set
            {
                Setting.IsCardChecked = value;

                if (value)
                {
                    RevCardVisibility = Visibility.Collapsed;
                    CardVisibility = Visibility.Visible;
                }
                else
                {
                    CardVisibility = Visibility.Collapsed;
                    RevCardVisibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// One of six mutually exclusive panel toggles. Setting it true shows its panel, collapses
        /// the other five and sets their flags false. Those nested setters take their false branch,
        /// which only collapses their own panel, so the chain stops after one level. Setting it
        /// false only collapses this panel.
        /// </summary>
        public bool IsDifficaltyChecked
        {
            get
            {
                return _isDifficaltyChecked;
            }
            set
            {
                _isDifficaltyChecked = value;

                if (value)
                {
                    DifficaltyCheckVisbility = Visibility.Visible;
                    GoldSettingVisbility = Visibility.Collapsed;
                    CharacterAddVisbility = Visibility.Collapsed;
                    ApiAddVisbility = Visibility.Collapsed;
                    RestGageVisbility = Visibility.Collapsed;
                    MemoCheckVisbility = Visibility.Collapsed;

                    // The other flags are cleared through their properties, not their fields, so
                    // their change notifications are raised and bound toggles uncheck.
                    IsGoldSettingChecked = false;
                    IsRestGageChecked = false;
                    IsAPIChecked = false;
                    IsCharacterAddChecked = false;
                    IsMemoChecked = false;
                }
                else
                {
                    DifficaltyCheckVisbility = Visibility.Collapsed;
                }
                // Raised last in both branches, after the other panels and flags have been
                // updated.
                OnPropertyChanged();

            }
        }
        /// <summary>
        /// Same pattern as IsDifficaltyChecked, for the memo panel. Turning it on clears the
        /// difficulty, gold, rest-gauge, API and character-add flags.
        /// </summary>
        public bool IsMemoChecked
        {
            get
            {
                return _isMemoChecked;
            }
            set
            {
                _isMemoChecked = value;

                if (value)
                {
                    MemoCheckVisbility = Visibility.Visible;
                    DifficaltyCheckVisbility = Visibility.Collapsed;
                    GoldSettingVisbility = Visibility.Collapsed;
                    CharacterAddVisbility = Visibility.Collapsed;
                    ApiAddVisbility = Visibility.Collapsed;
                    RestGageVisbility = Visibility.Collapsed;

                    IsGoldSettingChecked = false;
                    IsRestGageChecked = false;
                    IsAPIChecked = false;
                    IsCharacterAddChecked = false;
                    IsDifficaltyChecked = false;

                }
                else
                {
                    MemoCheckVisbility = Visibility.Collapsed;
                }
                OnPropertyChanged();

            }
        }
        /// <summary>
        /// Same pattern for the gold-setting panel. Its false branch touches only its own
        /// visibility, which lets the other toggles clear it without recursing back.
        /// </summary>
        public bool IsGoldSettingChecked
        {
            get
            {
                return _isGoldSettingChecked;
            }
            set
            {
                _isGoldSettingChecked = value;

                if (value)
                {
                    GoldSettingVisbility = Visibility.Visible;
                    CharacterAddVisbility = Visibility.Collapsed;
                    ApiAddVisbility = Visibility.Collapsed;
                    RestGageVisbility = Visibility.Collapsed;
                    DifficaltyCheckVisbility = Visibility.Collapsed;
                    MemoCheckVisbility = Visibility.Collapsed;

                    IsRestGageChecked = false;
                    IsAPIChecked = false;
                    IsCharacterAddChecked = false;
                    IsDifficaltyChecked = false;
                    IsMemoChecked = false;

                }
                else
                {
                    GoldSettingVisbility = Visibility.Collapsed;
                }
                OnPropertyChanged();

            }
        }
        /// <summary>
        /// Same pattern for the character-add panel, which holds the form whose API key, character
        /// name and server name SetExpedition later stores.
        /// </summary>
        public bool IsCharacterAddChecked
        {
            get
            {
                return _isCharacterAddChecked;
            }
            set
            {
                _isCharacterAddChecked = value;
                if (value)
                {
                    CharacterAddVisbility = Visibility.Visible;
                    ApiAddVisbility = Visibility.Collapsed;
                    RestGageVisbility = Visibility.Collapsed;
                    GoldSettingVisbility = Visibility.Collapsed;
                    DifficaltyCheckVisbility = Visibility.Collapsed;
                    MemoCheckVisbility = Visibility.Collapsed;

                    IsRestGageChecked = false;
                    IsAPIChecked = false;
                    IsGoldSettingChecked = false;
                    IsDifficaltyChecked = false;
                    IsMemoChecked = false;

                }
                else
                {
                    CharacterAddVisbility = Visibility.Collapsed;
                }
                OnPropertyChanged();

            }
        }
        /// <summary>
        /// Same pattern for the rest-gauge panel, whose character picker shares its name list with
        /// the gold panel.
        /// </summary>
        public bool IsRestGageChecked
        {
            get
            {
                return _isRestGageChecked;
            }
            set
            {
                _isRestGageChecked = value;
                if (value)
                {
                    RestGageVisbility = Visibility.Visible;
                    ApiAddVisbility = Visibility.Collapsed;
                    CharacterAddVisbility = Visibility.Collapsed;
                    GoldSettingVisbility = Visibility.Collapsed;
                    DifficaltyCheckVisbility = Visibility.Collapsed;
                    MemoCheckVisbility = Visibility.Collapsed;


                    IsCharacterAddChecked = false;
                    IsAPIChecked = false;
                    IsGoldSettingChecked = false;
                    IsDifficaltyChecked = false;
                    IsMemoChecked = false;

                }
                else
                {
                    RestGageVisbility = Visibility.Collapsed;
                }
                OnPropertyChanged();

            }
        }
        /// <summary>
        /// Same pattern for the API panel. Once every toggle has been turned off, each panel is
        /// Collapsed and none is shown.
        /// </summary>
        public bool IsAPIChecked
        {
            get
            {
                return _isAPIChecked;
            }
            set
            {
                _isAPIChecked = value;
                if (value)
                {
                    ApiAddVisbility = Visibility.Visible;
                    CharacterAddVisbility = Visibility.Collapsed;
                    RestGageVisbility = Visibility.Collapsed;
                    GoldSettingVisbility = Visibility.Collapsed;
                    DifficaltyCheckVisbility = Visibility.Collapsed;
                    MemoCheckVisbility = Visibility.Collapsed;

                    IsGoldSettingChecked = false;
                    IsRestGageChecked = false;
                    IsCharacterAddChecked = false;
                    IsDifficaltyChecked = false;
                    IsMemoChecked = false;

                }
                else
                {
                    ApiAddVisbility = Visibility.Collapsed;
                }
                OnPropertyChanged();

            }
        }

        /// <summary>
        /// The Visibility properties below are plain notifying wrappers. The toggle setters are
        /// what keep them consistent, so writing one of them directly bypasses the
        /// one-panel-at-a-time pattern.
        /// </summary>
        public Visibility MemoCheckVisbility
        {
            get { return _MemoCheckVisbility; }
            set
            {
                _MemoCheckVisbility = value;
                OnPropertyChanged();

            }
        }

        public Visibility DifficaltyCheckVisbility
        {
            get { return _DifficaltyCheckVisbility; }
            set
            {
                _DifficaltyCheckVisbility = value;
                OnPropertyChanged();

            }
        }

        public Visibility GoldSettingVisbility
        {
            get { return _goldSettingVisbility; }
            set
            {
                _goldSettingVisbility = value;
                OnPropertyChanged();

            }
        }

        public Visibility ApiAddVisbility
        {
            get { return _apiAddVisbility; }
            set
            {
                _apiAddVisbility = value;
                OnPropertyChanged();

            }
        }

        public Visibility CharacterAddVisbility
        {
            get { return _characterAddVisbility; }
            set
            {
                _characterAddVisbility = value;
                OnPropertyChanged();

            }
        }

        public Visibility RestGageVisbility
        {
            get { return _restGageVisbility; }
            set
            {
                _restGageVisbility = value;
                OnPropertyChanged();

            }
        }

        /// <summary>
        /// In this class, only IsCardCheck writes this property, and it always sets the opposite
        /// value to RevCardVisibility.
        /// </summary>
        public Visibility CardVisibility
        {
            get { return _cardVisbility; }
            set
            {
                _cardVisbility = value;
                OnPropertyChanged();
            }
        }
        public Visibility RevCardVisibility
        {
            get { return _revCardVisbility; }
            set
            {
                _revCardVisbility = value;
                OnPropertyChanged();

            }
        }

        /// <summary>
        /// Auto-property without change notification. Init loads it from the database, and Close
        /// saves whatever value it holds at that point.
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// Subscribes to the static MainWindow.OnSaveHeight event. The handler only stores the
        /// reported height, and Close persists it. The static event keeps a reference to this
        /// instance for as long as the subscription exists.
        /// </summary>
        public MainWindowVM()
        {
            MainWindow.OnSaveHeight += (height) =>
            {
                _height = height;
            };
        }
        /// <summary>
        /// Must run before any other method. It loads the expedition, memo and API settings,
        /// creates the child view models and starts the reset thread. GoldSettingVM,
        /// RestGageSetingVM and CommanderCheckVM stay null until then, and AddCharacter and
        /// SetExpedition dereference them.
        /// </summary>
        public void Init()
        {
            // Loaded first because the child view models and the picker names below are built from
            // it.
            this.Expedition = Database.LoadDB();
            this.Memo = Database.LoadMemo();
            this.RestGageSetingVM = new RestGageSetingVM();
            this.GoldSettingVM = new GoldSettingVM();
            this.DifficultyCheckVM = new DifficultyCheckVM();
            // A single collection object is given to both pickers, so both list the same names in
            // roster order.
            ObservableCollection<string> characterNames = new ObservableCollection<string>();
            for (int i = 0; i < Expedition.CharacterList.Count; i++)
            {
                characterNames.Add(Expedition.CharacterList[i].Name);
            }
            this.RestGageSetingVM.SelectOptions = characterNames;
            this.GoldSettingVM.SelectOptions = characterNames;
            this.CommanderCheckVM = new CommanderCheckVM(Expedition);
            // The guard leaves no selection for an empty roster instead of indexing into an empty
            // list.
            if (Expedition.CharacterList.Count != 0)
                this.CommanderCheckVM.SelecetdCharacter = Expedition.CharacterList[0];
            this.AbyssCheckVM = new AbyssCheckVM(Expedition);
            this.CustomCheckListVM = new CustomCheckListVM(Expedition);
            // The three API values are stored together. They seed the add-character form and
            // decide whether the level request and the reset thread do any work.
            string apiKey, characterName, serverName;
            Database.LoadAPI(out apiKey, out characterName, out serverName);
            this.CharacterAddVM = new CharacterAddVM();
            this.CharacterAddVM.ApiKey = apiKey;
            this.CharacterAddVM.CharacterName = characterName;
            this.CharacterAddVM.ServerName = serverName;
            // The level request is made only when a key is stored and the roster holds at least
            // one character.
            if (apiKey != null && apiKey != "" && Expedition.CharacterList.Count != 0)
            {
                LoaAPI.GetLevel(characterName, serverName, apiKey);
            }
            this.CharacterAddVM2 = new CharacterAddVM2();
            // The delegate captures the local apiKey, so the loop keeps testing the key read
            // above. A key typed into CharacterAddVM later does not change it. With no key, each
            // pass only sleeps.
            Thread resetThread = new Thread(delegate ()
            {
                // Lets the gauge refresh at the end of the loop body run on the first pass only.
                bool start = false;
                // This fixes the stored day stamp once at startup. It rebuilds the last saved date
                // from the stored day of the year, taking the year from now, and rewrites the stamp
                // when that date's day of year differs from the stored one.
                if(apiKey != "" && apiKey != null)
                {
                    int prevDayOfYear, prevMonth, prevHour;
                    DateTime nowDate = DateTime.Now;
                    Database.LoadTime(out prevMonth, out prevDayOfYear, out prevHour);

                    // default(DateTime) is 1 January of year 1. Adding Year - 1 years lands on 1
                    // January of the current year, and adding prevDayOfYear - 1 days lands on that
                    // day. Example: a stored day 366 in a non-leap year rolls to 1 January of the
                    // next year, whose day of year is 1. That differs from 366, so the stamp is
                    // rewritten as day 1. Any other stored day maps to itself, and nothing is
                    // written.
                    DateTime prevDate = new DateTime();
                    prevDate = prevDate.AddYears(nowDate.Year-1);
                    prevDate = prevDate.AddDays(prevDayOfYear-1);
                    if (prevDate.DayOfYear <= nowDate.DayOfYear)
                    {
                        if (prevDayOfYear != prevDate.DayOfYear){
                            prevDayOfYear = prevDate.DayOfYear;
                            // This write stores the current month and hour along with the day, so
                            // the checks in the loop compare against the current hour.
                            Database.UpdateTime(nowDate.Month, prevDayOfYear, nowDate.Hour);
                        }
                    }
                }
                
                // Polls once a second for the life of the process. Each pass reloads the stamp
                // from the database, so the stamp SetExpedition writes is picked up on the next
                // pass.
                while (true)
                {
                    
                   
                    if(apiKey!="")
                    {
                        if( apiKey!=null)
                        {
                        int prevDayOfYear, prevMonth, prevHour;
                        Database.LoadTime(out prevMonth, out prevDayOfYear, out prevHour);
                        DateTime nowDate = DateTime.Now;
                        // The gap is measured in day-of-year only; a stamp later in the year than
                        // today was saved last year, so that year's length is added.
                        int dayOfYearGap = nowDate.DayOfYear - prevDayOfYear;
                        // Example: a stored day 360 and today being day 3, after a non-leap year,
                        // give 3 - 360 + 365 = 8.
                        if (dayOfYearGap < 0)
                            dayOfYearGap += DateTime.IsLeapYear(nowDate.Year - 1) ? 366 : 365;

                        // Reset fires in three cases: same day, last saved before 06:00 and now
                        // past 06:00; a different day and now past 06:00; or two or more days
                        // apart (one, when the save was before 06:00) while it is still before
                        // 06:00. Between 00:00 and 06:00 the game day has not turned yet, so a
                        // one-day gap from a save after 06:00 does not count at that hour.
                        if ((prevDayOfYear == nowDate.DayOfYear && prevHour >=0&& prevHour<6 && nowDate.Hour >= 6) ||
                                (prevDayOfYear != nowDate.DayOfYear && nowDate.Hour >= 6) ||
                                    ((dayOfYearGap >= 2 || dayOfYearGap == 1 && prevHour < 6) && nowDate.Hour >= 0 && nowDate.Hour < 6))
                            {
                                // Number of missed resets to carry into the rest counters.
                                // Example: saved on day 100 at 23:00 and opened on day 103 at
                                // 08:00 gives 3; opened on day 103 at 04:00 instead gives 103 -
                                // 100 - 1 = 2, because day 103's reset is still to come. A save
                                // before 06:00 on an earlier day also missed that day's reset.
                                int needToUpdateCnt = 0;
                                // These branches repeat the three reset conditions in the same
                                // order, and the first one that holds sets the base count. A
                                // same-day crossing of 06:00 gives 1. A different day after 06:00
                                // gives the full gap. Before 06:00 the count is one less than the
                                // gap.
                                if (prevDayOfYear == nowDate.DayOfYear && prevHour >= 0 && prevHour < 6 && nowDate.Hour >= 6)
                                {
                                    needToUpdateCnt = 1;
                                }
                                else if (prevDayOfYear != nowDate.DayOfYear && nowDate.Hour >= 6)
                                {
                                    needToUpdateCnt = dayOfYearGap;
                                }
                                else if ((dayOfYearGap >= 2 || dayOfYearGap == 1 && prevHour < 6) && nowDate.Hour >= 0 && nowDate.Hour < 6)
                                {
                                    needToUpdateCnt = dayOfYearGap - 1;
                                }
                                // Example: a save on day 100 at 04:00, opened on day 101 at 08:00,
                                // gets 1 from the gap plus 1 here, for 2. Both day 100's reset and
                                // day 101's reset were missed.
                                if (prevDayOfYear != nowDate.DayOfYear && prevHour < 6)
                                {
                                    needToUpdateCnt++;
                                }
                                // The stamp is written before the counters change. It now holds
                                // today's day and hour, so none of the three conditions holds on
                                // the next pass, and each reset is applied once.
                                Database.UpdateTime(nowDate.Month, nowDate.DayOfYear, nowDate.Hour);

                                // Each missed reset adds one point per unchecked run, and every
                                // kind is capped at 10. Example: a character with both chaos runs
                                // unchecked over 3 missed days goes 0, 2, 4, 6. Only the first
                                // missed reset closes the day of the last save; no run was checked
                                // on the days after it, so those count every run.
                                for (int i = 0; i < needToUpdateCnt; i++)
                                {
                                    for (int j = 0; j < Expedition.CharacterList.Count; j++)
                                    {
                                        Expedition.CharacterList[j].HomeWork.Daily.ChaosCnt += (i > 0 || Expedition.CharacterList[j].HomeWork.Daily.Chaos1 == false) ? 1 : 0;
                                        Expedition.CharacterList[j].HomeWork.Daily.ChaosCnt += (i > 0 || Expedition.CharacterList[j].HomeWork.Daily.Chaos2 == false) ? 1 : 0;
                                        Expedition.CharacterList[j].HomeWork.Daily.GuardianCnt += (i > 0 || Expedition.CharacterList[j].HomeWork.Daily.Guardian1 == false) ? 1 : 0;
                                        Expedition.CharacterList[j].HomeWork.Daily.GuardianCnt += (i > 0 || Expedition.CharacterList[j].HomeWork.Daily.Guardian2 == false) ? 1 : 0;
                                        Expedition.CharacterList[j].HomeWork.Daily.EponaCnt += (i > 0 || Expedition.CharacterList[j].HomeWork.Daily.Epona1 == false) ? 1 : 0;
                                        Expedition.CharacterList[j].HomeWork.Daily.EponaCnt += (i > 0 || Expedition.CharacterList[j].HomeWork.Daily.Epona2 == false) ? 1 : 0;
                                        Expedition.CharacterList[j].HomeWork.Daily.EponaCnt += (i > 0 || Expedition.CharacterList[j].HomeWork.Daily.Epona3 == false) ? 1 : 0;
                                        // The cap is applied after every missed day, so a counter
                                        // already at 10 stays at 10 however many days are missed.
                                        if(Expedition.CharacterList[j].HomeWork.Daily.EponaCnt > 10)
                                        {
                                            Expedition.CharacterList[j].HomeWork.Daily.EponaCnt = 10;
                                        }
                                        if (Expedition.CharacterList[j].HomeWork.Daily.GuardianCnt > 10)
                                        {
                                            Expedition.CharacterList[j].HomeWork.Daily.GuardianCnt = 10;
                                        }
                                        if (Expedition.CharacterList[j].HomeWork.Daily.ChaosCnt > 10)
                                        {
                                            Expedition.CharacterList[j].HomeWork.Daily.ChaosCnt = 10;

                                        }
                                    }


                                }
                                // The weekly reset falls on Wednesday at 06:00. With no visit
                                // since then, the gap in days depends on today's weekday: on
                                // Monday the last save was 5 days ago, the Wednesday before, and
                                // before its 06:00, or more than 5 days ago. Early Wednesday
                                // counts back 7 days to the previous Wednesday.
                                bool weekReset = false;
                                if (nowDate.DayOfWeek == DayOfWeek.Monday)
                                {
                                    if (dayOfYearGap > 5 || dayOfYearGap == 5 && prevHour < 6)
                                    {
                                        weekReset = true;
                                    }

                                }
                                else if (nowDate.DayOfWeek == DayOfWeek.Tuesday)
                                {
                                    if (dayOfYearGap > 6 || dayOfYearGap == 6 && prevHour < 6)
                                    {
                                        weekReset = true;
                                    }
                                }
                                else if (nowDate.DayOfWeek == DayOfWeek.Thursday)
                                {
                                    // On Thursday from 06:00, a save from before Wednesday, or
                                    // from Wednesday before 06:00, missed the latest weekly reset.
                                    if (dayOfYearGap > 1 || dayOfYearGap == 1 && prevHour < 6)
                                    {
                                        weekReset = true;
                                    }
                                }
                                else if (nowDate.DayOfWeek == DayOfWeek.Friday)
                                {

                                    if (dayOfYearGap > 2 || dayOfYearGap == 2 && prevHour < 6)
                                    {
                                        weekReset = true;
                                    }
                                }
                                else if (nowDate.DayOfWeek == DayOfWeek.Saturday)
                                {

                                    if (dayOfYearGap > 3 || dayOfYearGap == 3 && prevHour < 6)
                                    {
                                        weekReset = true;
                                    }
                                }
                                else if (nowDate.DayOfWeek == DayOfWeek.Sunday)
                                {
                                    if (dayOfYearGap > 4 || dayOfYearGap == 4 && prevHour < 6)
                                    {
                                        weekReset = true;
                                    }
                                }
                                else if (nowDate.DayOfWeek == DayOfWeek.Wednesday && nowDate.Hour < 6)
                                {
                                    // Example: on Wednesday at 03:00, a save from the previous
                                    // Wednesday at 05:00 gives gap 7 and passes, because it came
                                    // before that Wednesday's reset. The same save made at 08:00
                                    // does not pass.
                                    if (dayOfYearGap > 7 || dayOfYearGap == 7 && prevHour < 6)
                                    {
                                        weekReset = true;
                                    }
                                }

                                // Weekly data is cleared only on a pass where a daily reset fired.
                                // Wednesday from 06:00, or Thursday before 06:00, catches a reset
                                // crossed since the last visit, and weekReset covers longer
                                // absences. Example: a save on Wednesday at 10:00 opened Thursday
                                // at 03:00 gives gap 1 with a save after 06:00. No daily reset
                                // fires, so the weekly checks are kept.
                                if (nowDate.DayOfWeek == DayOfWeek.Wednesday && nowDate.Hour >= 6||
                                    (nowDate.DayOfWeek == DayOfWeek.Thursday && (nowDate.Hour >= 0 && nowDate.Hour < 6)) ||
                                      weekReset)
                                {
                                    
                                    // Both expedition-wide challenge flags are cleared, along with
                                    // each character's raid checks and gold total. Each character
                                    // is saved as soon as its own fields are cleared.
                                    Expedition.ChallangeGuardian = false;
                                    Expedition.ChallangeAbyss = false;
                                    for (int j = 0; j < Expedition.CharacterList.Count; j++)
                                    {
                                        Expedition.CharacterList[j].HomeWork.Weekly.Commander.Valtan = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Commander.Vykas = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Commander.KakulSaydon = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Commander.Brelshaza1 = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Commander.Brelshaza2 = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Commander.Brelshaza3 = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Commander.Akkan = false;

                                        Expedition.CharacterList[j].HomeWork.Weekly.Abyss.CardSix = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Abyss.CardTwo = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Abyss.Kayangel1 = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Abyss.Kayangel2 = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Abyss.IvoryTower1 = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Abyss.IvoryTower2 = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Abyss.IvoryTower3 = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Abyss.IvoryTower4 = false;
                                        Expedition.CharacterList[j].HomeWork.Weekly.Abyss.Argos = false;
                                        Expedition.CharacterList[j].TotalGold = 0;
                                        Database.UpdateCharacter(Expedition.CharacterList[j]);
                                    }
                                }

                                // Runs on every daily reset. It caps the three counters again and
                                // marks the first ChaosCnt, GuardianCnt and EponaCnt gauge slots
                                // Visible. It then zeroes the over and previous counters, unchecks
                                // all seven daily runs and saves the character. Example: a
                                // GuardianCnt of 4 makes slots 0 to 3 Visible.
                                for (int i = 0; i < Expedition.CharacterList.Count; i++)
                                {                                   
                                    if (Expedition.CharacterList[i].HomeWork.Daily.ChaosCnt > 10)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.ChaosCnt = 10;
                                    }
                                    if (Expedition.CharacterList[i].HomeWork.Daily.GuardianCnt > 10)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.GuardianCnt = 10;
                                    }
                                    if (Expedition.CharacterList[i].HomeWork.Daily.EponaCnt > 10)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.EponaCnt = 10;
                                    }
                                    // The cap above keeps every index written here at 9 or below,
                                    // and a count of 0 writes no slot.
                                    for (int j = 0; j < Expedition.CharacterList[i].HomeWork.Daily.ChaosCnt; j++)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.ChaosRestGage[j] = Visibility.Visible;
                                    }
                                    for (int j = 0; j < Expedition.CharacterList[i].HomeWork.Daily.GuardianCnt; j++)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.GuardianRestGage[j] = Visibility.Visible;
                                    }
                                    for (int j = 0; j < Expedition.CharacterList[i].HomeWork.Daily.EponaCnt; j++)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.EponaRestGage[j] = Visibility.Visible;
                                    }
                                    Expedition.CharacterList[i].HomeWork.Daily.overGuaidianCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.overChaosCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.overEponaCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevchaosCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PreveponaCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevguardianCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevchaosCnt2 = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PreveponaCnt2 = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevguardianCnt2 = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.Chaos1 = false;
                                    Expedition.CharacterList[i].HomeWork.Daily.Chaos2 = false;
                                    Expedition.CharacterList[i].HomeWork.Daily.Guardian1 = false;
                                    Expedition.CharacterList[i].HomeWork.Daily.Guardian2 = false;
                                    Expedition.CharacterList[i].HomeWork.Daily.Epona1 = false;
                                    Expedition.CharacterList[i].HomeWork.Daily.Epona2 = false;
                                    Expedition.CharacterList[i].HomeWork.Daily.Epona3 = false;

                                    Expedition.CharacterList[i].HomeWork.Daily.overGuaidianCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.overChaosCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.overEponaCnt = 0;

                                    Expedition.CharacterList[i].HomeWork.Daily.PrevchaosCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PreveponaCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevguardianCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevchaosCnt2 = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PreveponaCnt2 = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevguardianCnt2 = 0;

                                    Database.UpdateCharacter(Expedition.CharacterList[i]);
                                    
                                }
                            }
                            


                            // Runs on the first pass only, whether or not a reset fired. It
                            // refreshes the gauges from the loaded counters and clears the over
                            // and previous counters. It leaves the daily checks as stored and
                            // writes nothing to the database.
                            if (start==false) {
                              
                                start = true;
                                for (int i = 0; i < Expedition.CharacterList.Count; i++)
                                {
                                    if (Expedition.CharacterList[i].HomeWork.Daily.ChaosCnt > 10)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.ChaosCnt = 10;
                                    }
                                    if (Expedition.CharacterList[i].HomeWork.Daily.GuardianCnt > 10)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.GuardianCnt = 10;
                                    }
                                    if (Expedition.CharacterList[i].HomeWork.Daily.EponaCnt > 10)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.EponaCnt = 10;
                                    }
                                    for (int j = 0; j < Expedition.CharacterList[i].HomeWork.Daily.ChaosCnt; j++)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.ChaosRestGage[j] = Visibility.Visible;
                                    }
                                    for (int j = 0; j < Expedition.CharacterList[i].HomeWork.Daily.GuardianCnt; j++)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.GuardianRestGage[j] = Visibility.Visible;
                                    }
                                    for (int j = 0; j < Expedition.CharacterList[i].HomeWork.Daily.EponaCnt; j++)
                                    {
                                        Expedition.CharacterList[i].HomeWork.Daily.EponaRestGage[j] = Visibility.Visible;
                                    }
                                    Expedition.CharacterList[i].HomeWork.Daily.overGuaidianCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.overChaosCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.overEponaCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevchaosCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PreveponaCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevguardianCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevchaosCnt2 = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PreveponaCnt2 = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevguardianCnt2 = 0;

                                    Expedition.CharacterList[i].HomeWork.Daily.overGuaidianCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.overChaosCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.overEponaCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevchaosCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PreveponaCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevguardianCnt = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevchaosCnt2 = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PreveponaCnt2 = 0;
                                    Expedition.CharacterList[i].HomeWork.Daily.PrevguardianCnt2 = 0;
                                }
                            }
                        }
                    }
                    // Pause between polls. The loop has no exit condition.
                    Thread.Sleep(1000);

                }

            });
            // Background, so closing the application does not wait on the endless loop.
            resetThread.IsBackground = true;
            resetThread.Start();
        }


        /// <summary>
        /// Buffers a character returned by the web service into the pending list without saving it.
        /// Keys come from the _nextKey counter. SetExpedition reassigns the order and then clears
        /// the list.
        /// </summary>
        public void GetCharacter(CharacterItem characterItem)
        {
            // A null item is ignored, and no key or count is used up.
            if (characterItem == null)
            {
                return;
            }
            Character character = new Character(Expedition);
            character.Name = characterItem.CharacterName;
            // The level is converted to double, then narrowed to float to match the float level
            // that AddCharacter also assigns.
            character.Level = (float)Convert.ToDouble(characterItem.ItemAvgLevel);
            character.Class = characterItem.CharacterClassName;
            // The key is read before _nextKey moves on, so a batch of three gets keys 0, 1 and 2.
            // SetExpedition later derives MaxKey from these keys.
            character.Key = _nextKey;
            character.ComputeLevel();
            _nextKey++;
            characters.Add(character);
            // The static counters go up here, before the character is in CharacterList.
            // SetExpedition zeroes them and counts again.
            Character.Count++;
            Character.MaxKey++;

        }


        /// <summary>
        /// Adds one manual character at the end: the key is one past MaxKey and the priority equals
        /// the current count. It is saved to the database before going into the list, its name goes
        /// into the shared picker list, the six-character gold cap is applied to it, and both
        /// static counters go up together.
        /// </summary>
        public void AddCharacter(string _name, float _level, string _class)
        {
            Character character = new Character(Expedition);
            // Example: with four characters and MaxKey 3, the new character gets key 4 and
            // priority 4. Afterwards Count reads 5 and MaxKey reads 4.
            character.Key = Character.MaxKey + 1;
            character.Priority = Character.Count;
            character.Name = _name;
            character.Level = _level;
            character.Class = _class;
            character.ComputeLevel();
            Database.AddCharacter(character);
            Expedition.CharacterList.Add(character);
            this.GoldSettingVM.SelectOptions.Add(_name);
            Expedition.GoldCheckCnt = Expedition.GoldCheckCnt;
            Character.Count++;
            Character.MaxKey++;

        }

        /// <summary>
        /// Copies levels from the pending web characters onto existing characters matched by name,
        /// then empties the pending list. Only the first character with a matching name is
        /// considered. A pending name with no match is dropped, and an equal level leaves the
        /// character untouched. Nothing is written to the database here.
        /// </summary>
        public void UpdateLevel()
        {
            for (int i = 0; i < characters.Count; i++)
            {
                for (int j = 0; j < Expedition.CharacterList.Count; j++)
                {
                    if (Expedition.CharacterList[j].Name != characters[i].Name)
                    {
                        continue;
                    }
                    // An equal level ends the search without calling ComputeLevel.
                    if (Expedition.CharacterList[j].Level == characters[i].Level)
                    {
                        break;
                    }
                    Expedition.CharacterList[j].Level = characters[i].Level;
                    Expedition.CharacterList[j].ComputeLevel();
                    break;
                }
            }
            characters.Clear();

        }


        /// <summary>
        /// Replaces the whole expedition with the pending characters. The static counters and
        /// stored rows are cleared first, then characters are sorted by level from high to low,
        /// given priorities 0..n-1 and counted again, so the counters cover the new keys. Gold and challenge flags are reset, and the current time is
        /// saved so the reset thread does not treat this as missed days.
        /// </summary>
        public void SetExpedition()
        {

            Character.Count = 0;
            Character.MaxKey = 0;
            // The old expedition is handed to deleteAll before its list is cleared and rebuilt
            // below.
            Database.deleteAll(Expedition);
            // OrderByDescending is a stable sort, so characters with equal levels keep the order
            // in which GetCharacter received them.
            characters = characters.OrderByDescending(x => x.Level).ToList();
            Expedition.CharacterList.Clear();
            for (int i = 0; i < characters.Count; i++)
            {
                // Example: pending keys 0, 1 and 2 with levels 1500, 1600 and 1550 get priority 0
                // for key 1, 1 for key 2 and 2 for key 0. That leaves Count 3 and MaxKey 2, and a
                // later AddCharacter uses key 3.
                characters[i].Priority = i;
                Expedition.CharacterList.Add(characters[i]);
                Character.Count++;
                Character.MaxKey = Math.Max(Character.MaxKey, characters[i].Key);
            }
            characters.Clear();
            // Set back to 0 so the next fetched batch starts numbering at 0 again.
            _nextKey = 0;
            // The server name, API key and character name come from the add-character form and are
            // stored with the expedition by AddDB.
            Expedition.ServerName = CharacterAddVM.ServerName;
            Expedition.GoldCheckCnt = 0;
            Expedition.TotalGold = 0;
            Expedition.ChallangeGuardian = false;
            Expedition.ChallangeAbyss = false;


            Database.AddDB(Expedition, CharacterAddVM.ApiKey, CharacterAddVM.CharacterName, CharacterAddVM.ServerName);
            DateTime nowDate = DateTime.Now;
            Database.UpdateTime(nowDate.Month, nowDate.DayOfYear, nowDate.Hour);
            // A new collection replaces the old one in both pickers, so they list the rebuilt
            // roster in priority order.
            ObservableCollection<string> characterNames = new ObservableCollection<string>();
            for (int i = 0; i < Expedition.CharacterList.Count; i++)
            {
                characterNames.Add(Expedition.CharacterList[i].Name);
            }
            this.RestGageSetingVM.SelectOptions = characterNames;
            this.GoldSettingVM.SelectOptions = characterNames;
            if (Expedition.CharacterList.Count != 0)
                this.CommanderCheckVM.SelecetdCharacter = Expedition.CharacterList[0];
            // The hooks run last, after the roster, time stamp and pickers are in place. Each runs
            // only if something has subscribed to it.
            if (OnInitAbyss != null)
                OnInitAbyss();
            if (OnInitAbyss2 != null)
                OnInitAbyss2();
            if(OnInitCommander != null)
                OnInitCommander();
            if (OnInitDaily != null)
                OnInitDaily();
        }

        /// <summary>
        /// With the default false, this writes every character, the memo and the last reported
        /// window height to the database. With true, it writes nothing.
        /// </summary>
        internal void Close(bool isClosing=false)
        {
            if (!isClosing)
            {
                for (int i = 0; i < Expedition.CharacterList.Count; i++)
                {
                    Database.UpdateCharacter(Expedition.CharacterList[i]);
                }
                Database.UpdateMemo(this.Memo);
                Database.saveSize(_height);
            }
        }


        /// <summary>
        /// Parameterless callback types for the static hooks above. Subscribers receive no
        /// arguments when SetExpedition raises them.
        /// </summary>
        public delegate void InitAbyss1();
        public delegate void InitAbyss2();
        public delegate void InitCommander();
        public delegate void InitDaily();
    }
}
