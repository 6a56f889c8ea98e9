using LoaCheck.Code.Database;
using LoaCheck.ViewModel;
using System.Collections.Generic;
using System.Windows;

namespace LoaCheck.Model
{
    /// <summary>
    /// One character's daily runs and their rest gauges. A gauge counts in units of 10 rest
    /// points, 0 to 10, and shows slot j while j is below the count. A run ticked while its gauge
    /// holds at least 2 units spends 2 of them; the units each tick took are kept in the Prev and
    /// over counters (first, second and third run of a kind), so an untick gives back exactly
    /// that. The reset thread clears those counters before it unticks the day's runs, so its
    /// unticks give nothing back; they still reassign the gauge, which redraws it.
    /// </summary>
    public class Daily : ViewModelBase
    {
        private Character Character;
        private bool _chaos1, _chaos2, _guardian1, _guardian2, _epona1, _epona2, _epona3;
        private List<Visibility> _chaosRestGage = NewGage();
        private List<Visibility> _guardianRestGage = NewGage();
        private List<Visibility> _eponaRestGage = NewGage();

        public int ChaosCnt { get; set; }
        public int GuardianCnt { get; set; }
        public int EponaCnt { get; set; }
        public int PrevchaosCnt { get; set; }
        public int PrevchaosCnt2 { get; set; }
        public int PrevguardianCnt { get; set; }
        public int PrevguardianCnt2 { get; set; }
        public int PreveponaCnt { get; set; }
        public int PreveponaCnt2 { get; set; }
        public int overChaosCnt { get; set; }
        public int overGuaidianCnt { get; set; }
        public int overEponaCnt { get; set; }

        public List<Visibility> ChaosRestGage
        {
            get { return _chaosRestGage; }
            set { _chaosRestGage = value; OnPropertyChanged("ChaosRestGage"); }
        }
        public List<Visibility> GuardianRestGage
        {
            get { return _guardianRestGage; }
            set { _guardianRestGage = value; OnPropertyChanged("GuardianRestGage"); }
        }
        public List<Visibility> EponaRestGage
        {
            get { return _eponaRestGage; }
            set { _eponaRestGage = value; OnPropertyChanged("EponaRestGage"); }
        }

        public bool Chaos1
        {
            get { return _chaos1; }
            set
            {
                _chaos1 = value;
                int cnt = ChaosCnt, taken = PrevchaosCnt;
                ChaosRestGage = Spend(value, ChaosRestGage, ref cnt, ref taken);
                ChaosCnt = cnt; PrevchaosCnt = taken;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Chaos1");
            }
        }
        public bool Chaos2
        {
            get { return _chaos2; }
            set
            {
                _chaos2 = value;
                int cnt = ChaosCnt, taken = PrevchaosCnt2;
                ChaosRestGage = Spend(value, ChaosRestGage, ref cnt, ref taken);
                ChaosCnt = cnt; PrevchaosCnt2 = taken;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Chaos2");
            }
        }
        public bool Guardian1
        {
            get { return _guardian1; }
            set
            {
                _guardian1 = value;
                int cnt = GuardianCnt, taken = PrevguardianCnt;
                GuardianRestGage = Spend(value, GuardianRestGage, ref cnt, ref taken);
                GuardianCnt = cnt; PrevguardianCnt = taken;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Guardian1");
            }
        }
        public bool Guardian2
        {
            get { return _guardian2; }
            set
            {
                _guardian2 = value;
                int cnt = GuardianCnt, taken = PrevguardianCnt2;
                GuardianRestGage = Spend(value, GuardianRestGage, ref cnt, ref taken);
                GuardianCnt = cnt; PrevguardianCnt2 = taken;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Guardian2");
            }
        }
        public bool Epona1
        {
            get { return _epona1; }
            set
            {
                _epona1 = value;
                int cnt = EponaCnt, taken = PreveponaCnt;
                EponaRestGage = Spend(value, EponaRestGage, ref cnt, ref taken);
                EponaCnt = cnt; PreveponaCnt = taken;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Epona1");
            }
        }
        public bool Epona2
        {
            get { return _epona2; }
            set
            {
                _epona2 = value;
                int cnt = EponaCnt, taken = PreveponaCnt2;
                EponaRestGage = Spend(value, EponaRestGage, ref cnt, ref taken);
                EponaCnt = cnt; PreveponaCnt2 = taken;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Epona2");
            }
        }
        public bool Epona3
        {
            get { return _epona3; }
            set
            {
                _epona3 = value;
                int cnt = EponaCnt, taken = overEponaCnt;
                EponaRestGage = Spend(value, EponaRestGage, ref cnt, ref taken);
                EponaCnt = cnt; overEponaCnt = taken;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Epona3");
            }
        }

        public Daily(Character character)
        {
            Character = character;
        }

        /// <summary>
        /// A tick takes 2 units when the gauge holds at least 2 and hides their slots; an untick
        /// gives back what its tick took (capped at 10) and shows those slots again. The list is
        /// returned so that the caller reassigns it, which raises the change notice.
        /// </summary>
        private static List<Visibility> Spend(bool tick, List<Visibility> gage, ref int cnt, ref int taken)
        {
            if (tick)
            {
                taken = cnt >= 2 ? 2 : 0;
                cnt -= taken;
                for (int j = cnt; j < cnt + taken; j++)
                    gage[j] = Visibility.Hidden;
            }
            else
            {
                int back = System.Math.Min(taken, 10 - cnt);
                for (int j = cnt; j < cnt + back; j++)
                    gage[j] = Visibility.Visible;
                cnt += back;
                taken = 0;
            }
            return gage;
        }

        private static List<Visibility> NewGage()
        {
            return new List<Visibility> { Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden,
                Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden };
        }
    }
}
