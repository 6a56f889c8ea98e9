/*
 * Tracks one character's weekly raid checklist for a WPF view and keeps Character.TotalGold in
 * step with it. Checking a raid part adds its reward when both the character's IsGoldCheck and
 * that raid's gold check are on. Bought extras and bus gold are subtracted. Switching to hard mode
 * swaps the reward and re-prices the extras. Every setter that moves gold saves the character
 * through Database.UpdateCharacter and then raises PropertyChanged. CheckLevel and ComputedHard
 * take an item level to unlock raids and turn on hard mode, and the per-part lists all share one
 * index order.
 */
using LoaCheck.Code.Database;
using LoaCheck.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;

namespace LoaCheck.Model
{
    /// <summary>
    /// Built around a single Character and exposes bindable properties. Its lists are positional:
    /// index n in _isHard and _busGold and the type code given to ComputedGold all mean the same
    /// raid part, with 0 Valtan, 1 Vykas, 2 KakulSaydon, 3 to 5 Brelshaza gates 1 to 3, and 6
    /// Akkan.
    /// </summary>
    public class Commander : ViewModelBase
    {
        #region List
        /// <summary>
        /// Hard-mode flag per raid part, in the same index order as _busGold and the ComputedGold
        /// type codes. Index 2 is written only by IsHard3, which moves no gold, because KakulSaydon
        /// prices are flat.
        /// </summary>
        private List<bool> _isHard = new List<bool>() { false, false, false, false, false, false, false };
        /// <summary>
        /// One flag per Brelshaza gate telling whether the character's level opens that gate.
        /// CheckLevel fills it, and the Brelshaza setters read it to decide which checked gate
        /// controls the shared completion mark.
        /// </summary>
        private List<bool> _enableBrelshaza = new List<bool>() { false, false, false };
        public List<bool> IsPlus = new List<bool>() { false, false, false, false, false, false, false };
        /// <summary>
        /// Completion marks with five entries: 0 Valtan, 1 Vykas, 2 KakulSaydon, 3 shared by all
        /// three Brelshaza gates, 4 Akkan. Setters change entries in place and then reassign
        /// Complete to itself, because editing an element raises no change notice.
        /// </summary>
        private List<Visibility> _complete = new List<Visibility>() { Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden };
        /// <summary>
        /// Bus gold per raid part, indexed like _isHard. Each entry is the amount currently taken
        /// off TotalGold for that part, which lets the setters undo it exactly before charging a
        /// new amount.
        /// </summary>
        private List<int> _busGold = new List<int>() { 0, 0, 0, 0, 0, 0, 0 };
        /// <summary>
        /// Extra-purchase flags, two for Valtan. The lists below hold three for Vykas, three for
        /// KakulSaydon, six for Brelshaza (two per gate) and three for Akkan, matching the PlusN
        /// properties that read them.
        /// </summary>
        private List<bool> _valtanPlus = new List<bool>() { false, false };
        private List<bool> _vvykasPlus = new List<bool>() { false, false, false };
        private List<bool> _kakulSaydonPlus = new List<bool>() { false, false, false };
        private List<bool> _brelshazaPlus = new List<bool>() { false, false, false, false, false, false };
        private List<bool> _akkanPlus = new List<bool>() { false, false, false };
        #endregion

        #region Property
        /// <summary>
        /// The character being tracked. Setters change its TotalGold and TopContentsGoldCnt and
        /// read IsGoldCheck and Level, and this object is what each Database.UpdateCharacter call
        /// saves.
        /// </summary>
        private Character Character;
        /// <summary>
        /// Completion flag for the raid. The public setter of each such flag adds or removes the
        /// reward and clears extras and bus gold when the raid is unchecked.
        /// </summary>
        private bool _valtan;
        /// <summary>
        /// Whether the level unlocks the raid. Only CheckLevel sets it, through the public
        /// property, which notifies the view but does not save.
        /// </summary>
        private bool _enableValtan;
        private bool _vykas;
        private bool _enableVykas;
        private bool _kakulSaydon;
        private bool _enableKakulSaydon;
        private bool _brelshaza1;
        private bool _brelshaza2;
        private bool _brelshaza3;
        private bool _akkan;
        private bool _enableAkkan;
        /// <summary>
        /// Visibility that the Brelshaza setters keep opposite to Complete[3]: hidden when the mark
        /// shows, visible when it is hidden.
        /// </summary>
        private Visibility _invComplete;

        /// <summary>
        /// Per-raid choice to count rewards as gold. A reward is added only while this flag, the
        /// raid's completion flag and Character.IsGoldCheck are all true; whichever of them turns
        /// on last triggers ComputedGold.
        /// </summary>
        private bool _valtanGoldCheck;
        private bool _vvykasGoldCheck;
        private bool _kakulSaydonGoldCheck;
        private bool _brelshazaGoldCheck;
        private bool _akkanGoldCheck;
        #endregion

        #region PropertyGetSet
        #region BusGold
        /// <summary>
        /// Bus gold for Valtan. The setter gives back the old amount and then takes the new one, so
        /// TotalGold changes by old minus new. Going from 500 to 800 adds 500 and removes 800, a
        /// net drop of 300, and setting 0 returns the whole previous amount.
        /// </summary>
        public int ValtanBusGold
        {
            get
            {
                return _busGold[0];
            }
            set
            {
                // The refund has to come before the slot is overwritten; once the old value is
                // gone there is no way to know how much to give back.
                Character.TotalGold += _busGold[0];
                _busGold[0] = value;
                Character.TotalGold -= value;

                // Saves the changed total before the view is told, the same order that every
                // gold-moving setter here follows.
                Database.UpdateCharacter(Character);
                OnPropertyChanged("ValtanBusGold");
            }
        }
        /// <summary>
        /// Same refund-then-charge rule as ValtanBusGold, on slot 1. The Vykas setter resets it to
        /// 0 when the raid is unchecked.
        /// </summary>
        public int VykasBusGold
        {
            get
            {
                return _busGold[1];
            }
            set
            {
                Character.TotalGold += _busGold[1];
                _busGold[1] = value;
                Character.TotalGold -= value;

                Database.UpdateCharacter(Character);
                OnPropertyChanged("VykasBusGold");
            }
        }
        /// <summary>
        /// Bus gold on slot 2, using the same refund-then-charge steps; reset to 0 by the
        /// KakulSaydon setter on uncheck.
        /// </summary>
        public int KakulSaydonBusGold
        {
            get
            {
                return _busGold[2];
            }
            set
            {
                Character.TotalGold += _busGold[2];
                _busGold[2] = value;
                Character.TotalGold -= value;

                Database.UpdateCharacter(Character);
                OnPropertyChanged("KakulSaydonBusGold");
            }
        }
        /// <summary>
        /// Bus gold for Brelshaza gate 1, slot 3. Unchecking Brelshaza1 sets it to 0, which refunds
        /// it.
        /// </summary>
        public int BrelshazaBusGold1
        {
            get
            {
                return _busGold[3];
            }
            set
            {
                Character.TotalGold += _busGold[3];
                _busGold[3] = value;
                Character.TotalGold -= value;

                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaBusGold1");
            }
        }
        /// <summary>
        /// Bus gold for gate 2, slot 4, cleared when Brelshaza2 is unchecked or when gate 1
        /// unchecks gate 2.
        /// </summary>
        public int BrelshazaBusGold2
        {
            get
            {
                return _busGold[4];
            }
            set
            {
                Character.TotalGold += _busGold[4];
                _busGold[4] = value;
                Character.TotalGold -= value;

                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaBusGold2");
            }
        }
        /// <summary>
        /// Bus gold for gate 3, slot 5, cleared when Brelshaza3 is unchecked, including through the
        /// gate 1 or gate 2 cascade.
        /// </summary>
        public int BrelshazaBusGold3
        {
            get
            {
                return _busGold[5];
            }
            set
            {
                Character.TotalGold += _busGold[5];
                _busGold[5] = value;
                Character.TotalGold -= value;

                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaBusGold3");
            }
        }
        /// <summary>
        /// Bus gold for Akkan, slot 6, reset to 0 by the Akkan setter on uncheck.
        /// </summary>
        public int AkkanBusGold
        {
            get
            {
                return _busGold[6];
            }
            set
            {
                Character.TotalGold += _busGold[6];
                _busGold[6] = value;
                Character.TotalGold -= value;

                Database.UpdateCharacter(Character);
                OnPropertyChanged("AkkanBusGold");
            }
        }
        #endregion

        #region + checkBox
        #region 발탄
        /// <summary>
        /// First Valtan extra. Checking it charges 300 on normal or 450 on hard, depending on
        /// _isHard[0] at that moment, and unchecking refunds the same figure. Because the price is
        /// read when the flag toggles, IsHard1 unchecks and rechecks this property around the mode
        /// flip to re-price it.
        /// </summary>
        public bool ValtanPlus1
        {
            get
            {
                return _valtanPlus[0];
            }
            set
            {
                // Returning on an unchanged value means a repeated assignment neither charges nor
                // refunds a second time, so the charge stays matched to the flag.
                if (_valtanPlus[0].Equals(value))
                {
                    return;
                }

                _valtanPlus[0] = value;
                if (value)
                {
                    if (_isHard[0])
                    {
                        Character.TotalGold -= 450;
                    }
                    else
                    {
                        Character.TotalGold -= 300;
                    }
                }
                else
                {
                    if (_isHard[0])
                    {
                        Character.TotalGold += 450;
                    }
                    else
                    {
                        Character.TotalGold += 300;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("ValtanPlus1");
            }
        }
        /// <summary>
        /// Second Valtan extra, 400 on normal and 600 on hard, with the same guard and the same
        /// price lookup at toggle time.
        /// </summary>
        public bool ValtanPlus2
        {
            get
            {
                return _valtanPlus[1];
            }
            set
            {
                if (_valtanPlus[1].Equals(value))
                {
                    return;
                }

                _valtanPlus[1] = value;
                if (value)
                {
                    if (_isHard[0])
                    {
                        Character.TotalGold -= 600;
                    }
                    else
                    {
                        Character.TotalGold -= 400;
                    }
                }
                else
                {
                    if (_isHard[0])
                    {
                        Character.TotalGold += 600;
                    }
                    else
                    {
                        Character.TotalGold += 400;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("ValtanPlus2");
            }
        }
        #endregion

        #region 비업
        /// <summary>
        /// First Vykas extra, priced by _isHard[1]: 200 normal or 300 hard. It is refunded through
        /// this setter when Vykas is unchecked.
        /// </summary>
        public bool VvykasPlus1
        {
            get
            {
                return _vvykasPlus[0];
            }
            set
            {
                if (_vvykasPlus[0].Equals(value))
                {
                    return;
                }

                _vvykasPlus[0] = value;
                if (value)
                {
                    if (_isHard[1])
                    {
                        Character.TotalGold -= 300;
                    }
                    else
                    {
                        Character.TotalGold -= 200;
                    }
                }
                else
                {
                    if (_isHard[1])
                    {
                        Character.TotalGold += 300;
                    }
                    else
                    {
                        Character.TotalGold += 200;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("VvykasPlus1");
            }
        }
        /// <summary>
        /// Second Vykas extra: 250 normal or 300 hard. A mode switch therefore changes its charge
        /// by only 50.
        /// </summary>
        public bool VvykasPlus2
        {
            get
            {
                return _vvykasPlus[1];
            }
            set
            {
                if (_vvykasPlus[1].Equals(value))
                {
                    return;
                }

                _vvykasPlus[1] = value;
                if (value)
                {
                    if (_isHard[1])
                    {
                        Character.TotalGold -= 300;
                    }
                    else
                    {
                        Character.TotalGold -= 250;
                    }
                }
                else
                {
                    if (_isHard[1])
                    {
                        Character.TotalGold += 300;
                    }
                    else
                    {
                        Character.TotalGold += 250;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("VvykasPlus2");
            }
        }
        /// <summary>
        /// Third Vykas extra: 400 normal or 600 hard.
        /// </summary>
        public bool VvykasPlus3
        {
            get
            {
                return _vvykasPlus[2];
            }
            set
            {
                if (_vvykasPlus[2].Equals(value))
                {
                    return;
                }

                _vvykasPlus[2] = value;
                if (value)
                {
                    if (_isHard[1])
                    {
                        Character.TotalGold -= 600;
                    }
                    else
                    {
                        Character.TotalGold -= 400;
                    }
                }
                else
                {
                    if (_isHard[1])
                    {
                        Character.TotalGold += 600;
                    }
                    else
                    {
                        Character.TotalGold += 400;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("VvykasPlus3");
            }
        }
        #endregion

        #region 쿠크세이튼
        /// <summary>
        /// KakulSaydon extras have flat prices because the raid has no hard pricing: 800 here, 1000
        /// for the second and 1300 for the third.
        /// </summary>
        public bool KakulSaydonPlus1
        {
            get
            {
                return _kakulSaydonPlus[0];
            }
            set
            {
                if (_kakulSaydonPlus[0].Equals(value))
                {
                    return;
                }

                _kakulSaydonPlus[0] = value;
                if (value)
                {
                    Character.TotalGold -= 800;
                }
                else
                {
                    Character.TotalGold += 800;
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("KakulSaydonPlus1");
            }
        }
        /// <summary>
        /// Second KakulSaydon extra at a flat 1000, with the same unchanged-value guard.
        /// </summary>
        public bool KakulSaydonPlus2
        {
            get
            {
                return _kakulSaydonPlus[1];
            }
            set
            {
                if (_kakulSaydonPlus[1].Equals(value))
                {
                    return;
                }

                _kakulSaydonPlus[1] = value;
                if (value)
                {
                    Character.TotalGold -= 1000;
                }
                else
                {
                    Character.TotalGold += 1000;
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("KakulSaydonPlus2");
            }
        }
        /// <summary>
        /// Third KakulSaydon extra at a flat 1300.
        /// </summary>
        public bool KakulSaydonPlus3
        {
            get
            {
                return _kakulSaydonPlus[2];
            }
            set
            {
                if (_kakulSaydonPlus[2].Equals(value))
                {
                    return;
                }

                _kakulSaydonPlus[2] = value;
                if (value)
                {
                    Character.TotalGold -= 1300;
                }
                else
                {
                    Character.TotalGold += 1300;
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("KakulSaydonPlus3");
            }
        }
        #endregion

        #region 브레1
        /// <summary>
        /// Brelshaza gate 1 extras are priced by _isHard[3]: this one costs 400 normal or 700 hard,
        /// and the next costs 600 or 800.
        /// </summary>
        public bool BrelshazaPlus1
        {
            get
            {
                return _brelshazaPlus[0];
            }
            set
            {
                if (_brelshazaPlus[0].Equals(value))
                {
                    return;
                }

                _brelshazaPlus[0] = value;
                if (value)
                {
                    if (_isHard[3])
                    {
                        Character.TotalGold -= 700;
                    }
                    else
                    {
                        Character.TotalGold -= 400;
                    }
                }
                else
                {
                    if (_isHard[3])
                    {
                        Character.TotalGold += 700;
                    }
                    else
                    {
                        Character.TotalGold += 400;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaPlus1");
            }
        }
        /// <summary>
        /// Second gate 1 extra: 600 normal or 800 hard. IsHard4 re-prices it.
        /// </summary>
        public bool BrelshazaPlus2
        {
            get
            {
                return _brelshazaPlus[1];
            }
            set
            {
                if (_brelshazaPlus[1].Equals(value))
                {
                    return;
                }

                _brelshazaPlus[1] = value;
                if (value)
                {
                    if (_isHard[3])
                    {
                        Character.TotalGold -= 800;
                    }
                    else
                    {
                        Character.TotalGold -= 600;
                    }
                }
                else
                {
                    if (_isHard[3])
                    {
                        Character.TotalGold += 800;
                    }
                    else
                    {
                        Character.TotalGold += 600;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaPlus2");
            }
        }
        #endregion

        #region 브레2
        /// <summary>
        /// Gate 2 extras are priced by _isHard[4]: this one costs 700 normal or 900 hard, and
        /// BrelshazaPlus4 costs 800 or 1100.
        /// </summary>
        public bool BrelshazaPlus3
        {
            get
            {
                return _brelshazaPlus[2];
            }
            set
            {
                if (_brelshazaPlus[2].Equals(value))
                {
                    return;
                }

                _brelshazaPlus[2] = value;
                if (value)
                {
                    if (_isHard[4])
                    {
                        Character.TotalGold -= 900;
                    }
                    else
                    {
                        Character.TotalGold -= 700;
                    }
                }
                else
                {
                    if (_isHard[4])
                    {
                        Character.TotalGold += 900;
                    }
                    else
                    {
                        Character.TotalGold += 700;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaPlus3");
            }
        }
        /// <summary>
        /// Second gate 2 extra: 800 normal or 1100 hard. IsHard5 re-prices it.
        /// </summary>
        public bool BrelshazaPlus4
        {
            get
            {
                return _brelshazaPlus[3];
            }
            set
            {
                if (_brelshazaPlus[3].Equals(value))
                {
                    return;
                }

                _brelshazaPlus[3] = value;
                if (value)
                {
                    if (_isHard[4])
                    {
                        Character.TotalGold -= 1100;
                    }
                    else
                    {
                        Character.TotalGold -= 800;
                    }
                }
                else
                {
                    if (_isHard[4])
                    {
                        Character.TotalGold += 1100;
                    }
                    else
                    {
                        Character.TotalGold += 800;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaPlus4");
            }
        }
        #endregion

        #region 브레3
        /// <summary>
        /// Gate 3 extras are priced by _isHard[5]: this one costs 900 normal or 1100 hard, and
        /// BrelshazaPlus6 costs 1100 or 1400.
        /// </summary>
        public bool BrelshazaPlus5
        {
            get
            {
                return _brelshazaPlus[4];
            }
            set
            {
                if (_brelshazaPlus[4].Equals(value))
                {
                    return;
                }

                _brelshazaPlus[4] = value;
                if (value)
                {
                    if (_isHard[5])
                    {
                        Character.TotalGold -= 1100;
                    }
                    else
                    {
                        Character.TotalGold -= 900;
                    }
                }
                else
                {
                    if (_isHard[5])
                    {
                        Character.TotalGold += 1100;
                    }
                    else
                    {
                        Character.TotalGold += 900;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaPlus5");
            }
        }
        /// <summary>
        /// Second gate 3 extra: 1100 normal or 1400 hard. IsHard6 re-prices it.
        /// </summary>
        public bool BrelshazaPlus6
        {
            get
            {
                return _brelshazaPlus[5];
            }
            set
            {
                if (_brelshazaPlus[5].Equals(value))
                {
                    return;
                }

                _brelshazaPlus[5] = value;
                if (value)
                {
                    if (_isHard[5])
                    {
                        Character.TotalGold -= 1400;
                    }
                    else
                    {
                        Character.TotalGold -= 1100;
                    }
                }
                else
                {
                    if (_isHard[5])
                    {
                        Character.TotalGold += 1400;
                    }
                    else
                    {
                        Character.TotalGold += 1100;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaPlus6");
            }
        }
        #endregion

        #region 아칸
        /// <summary>
        /// Akkan extras are priced by _isHard[6]: this one costs 900 normal or 1200 hard, the
        /// second 1100 or 1400, and the third 1500 or 1900.
        /// </summary>
        public bool AkanPlus1
        {
            get
            {
                return _akkanPlus[0];
            }
            set
            {
                if (_akkanPlus[0].Equals(value))
                {
                    return;
                }

                _akkanPlus[0] = value;
                if (value)
                {
                    if (_isHard[6])
                    {
                        Character.TotalGold -= 1200;
                    }
                    else
                    {
                        Character.TotalGold -= 900;
                    }
                }
                else
                {
                    if (_isHard[6])
                    {
                        Character.TotalGold += 1200;
                    }
                    else
                    {
                        Character.TotalGold += 900;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("AkanPlus1");
            }
        }
        /// <summary>
        /// Second Akkan extra: 1100 normal or 1400 hard.
        /// </summary>
        public bool AkanPlus2
        {
            get
            {
                return _akkanPlus[1];
            }
            set
            {
                if (_akkanPlus[1].Equals(value))
                {
                    return;
                }

                _akkanPlus[1] = value;
                if (value)
                {
                    if (_isHard[6])
                    {
                        Character.TotalGold -= 1400;
                    }
                    else
                    {
                        Character.TotalGold -= 1100;
                    }
                }
                else
                {
                    if (_isHard[6])
                    {
                        Character.TotalGold += 1400;
                    }
                    else
                    {
                        Character.TotalGold += 1100;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("AkanPlus2");
            }
        }
        /// <summary>
        /// Third Akkan extra: 1500 normal or 1900 hard. It is the largest extra in the class.
        /// </summary>
        public bool AkanPlus3
        {
            get
            {
                return _akkanPlus[2];
            }
            set
            {
                if (_akkanPlus[2].Equals(value))
                {
                    return;
                }

                _akkanPlus[2] = value;
                if (value)
                {
                    if (_isHard[6])
                    {
                        Character.TotalGold -= 1900;
                    }
                    else
                    {
                        Character.TotalGold -= 1500;
                    }
                }
                else
                {
                    if (_isHard[6])
                    {
                        Character.TotalGold += 1900;
                    }
                    else
                    {
                        Character.TotalGold += 1500;
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("AkanPlus3");
            }
        }
        #endregion
        #endregion

        #region 숙제체크
        /// <summary>
        /// Marks Valtan as a raid that pays gold. TopContentsGoldCnt moves on every real change.
        /// The reward itself moves only when Character.IsGoldCheck is on and Valtan is already
        /// checked; otherwise the Valtan setter adds it later, when the raid is checked.
        /// </summary>
        public bool ValtanGoldCheck
        {
            get
            {
                return _valtanGoldCheck;
            }
            set
            {
                // Without this return, a repeated true would raise the counter again and could add
                // the reward twice.
                if (_valtanGoldCheck.Equals(value))
                {
                    return;
                }

                _valtanGoldCheck = value;

                if (value)
                {
                    // The counter goes up before the gold test, so it counts gold-checked raids
                    // whether or not gold counting is on.
                    Character.TopContentsGoldCnt++;
                    if (Character.IsGoldCheck)
                    {
                        // The reward is added only for a completed raid; if Valtan is checked
                        // later, the Valtan setter adds it instead.
                        if (Valtan)
                        {
                            ComputedGold(0);
                        }
                    }
                }
                else
                {
                    // Mirrors the increment above, so the count stays equal to the number of gold
                    // checks that are on, given it started in step.
                    Character.TopContentsGoldCnt--;
                    if (Character.IsGoldCheck)
                    {
                        if (Valtan)
                        {
                            // Subtracts at the current _isHard[0], which matches the figure added
                            // earlier because IsHard1 moves the normal/hard difference itself
                            // whenever the mode changes.
                            ComputedInvGold(0);
                        }
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("ValtanGoldCheck");
            }
        }
        /// <summary>
        /// Same counter and reward rule as ValtanGoldCheck, for Vykas (type 1): 1600 normal or 2400
        /// hard.
        /// </summary>
        public bool VvykasGoldCheck
        {
            get
            {
                return _vvykasGoldCheck;
            }
            set
            {
                if (_vvykasGoldCheck.Equals(value))
                {
                    return;
                }

                _vvykasGoldCheck = value;

                if (value)
                {
                    Character.TopContentsGoldCnt++;
                    if (Character.IsGoldCheck)
                    {
                        if (Vykas)
                        {
                            ComputedGold(1);
                        }
                    }
                }
                else
                {
                    Character.TopContentsGoldCnt--;
                    if (Character.IsGoldCheck)
                    {
                        if (Vykas)
                        {
                            ComputedInvGold(1);
                        }
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("VvykasGoldCheck");
            }
        }
        /// <summary>
        /// Same rule for KakulSaydon (type 2), whose reward is a flat 4500.
        /// </summary>
        public bool KakulSaydonGoldCheck
        {
            get
            {
                return _kakulSaydonGoldCheck;
            }
            set
            {
                if (_kakulSaydonGoldCheck.Equals(value))
                {
                    return;
                }

                _kakulSaydonGoldCheck = value;

                if (value)
                {
                    Character.TopContentsGoldCnt++;
                    if (Character.IsGoldCheck)
                    {
                        if (KakulSaydon)
                        {
                            ComputedGold(2);
                        }
                    }
                }
                else
                {
                    Character.TopContentsGoldCnt--;
                    if (Character.IsGoldCheck)
                    {
                        if (KakulSaydon)
                        {
                            ComputedInvGold(2);
                        }
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("KakulSaydonGoldCheck");
            }
        }
        /// <summary>
        /// One gold check covers all three Brelshaza gates and moves the counter by one, while each
        /// checked gate adds its own reward. In normal mode with gates 1 and 2 done, checking adds
        /// 4500 + 1500 = 6000.
        /// </summary>
        public bool BrelshazaGoldCheck
        {
            get
            {
                return _brelshazaGoldCheck;
            }
            set
            {
                if (_brelshazaGoldCheck.Equals(value))
                {
                    return;
                }

                _brelshazaGoldCheck = value;
                if (value)
                {
                    Character.TopContentsGoldCnt++;
                    if (Character.IsGoldCheck)
                    {
                        if (Brelshaza1)
                        {
                            ComputedGold(3);
                        }
                        if (Brelshaza2)
                        {
                            ComputedGold(4);
                        }
                        if (Brelshaza3)
                        {
                            ComputedGold(5);
                        }
                    }
                }
                else
                {
                    // Unchecking removes the reward of every checked gate, each at its own gate's
                    // current mode.
                    Character.TopContentsGoldCnt--;
                    if (Character.IsGoldCheck)
                    {
                        if (Brelshaza1)
                        {
                            ComputedInvGold(3);
                        }
                        if (Brelshaza2)
                        {
                            ComputedInvGold(4);
                        }
                        if (Brelshaza3)
                        {
                            ComputedInvGold(5);
                        }
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("BrelshazaGoldCheck");
            }
        }
        /// <summary>
        /// Same rule for Akkan (type 6): 5500 normal or 7500 hard.
        /// </summary>
        public bool AkkanGoldCheck
        {
            get
            {
                return _akkanGoldCheck;
            }
            set
            {
                if (_akkanGoldCheck.Equals(value))
                {
                    return;
                }

                _akkanGoldCheck = value;

                if (value)
                {
                    Character.TopContentsGoldCnt++;
                    if (Character.IsGoldCheck)
                    {
                        if (Akkan)
                        {
                            ComputedGold(6);
                        }
                    }
                }
                else
                {
                    Character.TopContentsGoldCnt--;
                    if (Character.IsGoldCheck)
                    {
                        if (Akkan)
                        {
                            ComputedInvGold(6);
                        }
                    }
                }
                Database.UpdateCharacter(Character);
                OnPropertyChanged("AkkanGoldCheck");
            }
        }
        #endregion

        #region 스펙체크
        /// <summary>
        /// Switches Valtan between normal and hard. If the reward is already in TotalGold (gold
        /// counting on, Valtan checked, Valtan gold check on), the setter swaps the 1200 normal
        /// reward for the 1800 hard one, a net +600, or does the reverse. Then it re-prices any
        /// bought extras.
        /// </summary>
        public bool IsHard1
        {
            get
            {
                return _isHard[0];
            }
            set
            {
                // An unchanged value returns here, so a repeated true from ComputedHard moves no
                // gold.
                if (value.Equals(_isHard[0]))
                {
                    return;
                }

                // These locals remember which extras were bought, so they can be restored after
                // the mode flips.
                bool plus1Bought = false;
                bool plus2Bought = false;
                if (Character.IsGoldCheck)
                {
                    if (Valtan)
                    {
                        // The gold-check flag for this swap is read through
                        // Character.HomeWork.Weekly.Commander.
                        if (Character.HomeWork.Weekly.Commander.ValtanGoldCheck)
                        {
                            if (value)
                            {
                                // The old reward is removed and the new one added directly here,
                                // because _isHard[0] has not flipped yet and ComputedInvGold would
                                // use the old figure.
                                Character.TotalGold -= 1200;
                                Character.TotalGold += 1800;
                            }
                            else
                            {
                                Character.TotalGold += 1200;
                                Character.TotalGold -= 1800;
                            }
                        }
                    }
                }

                // Unchecking while _isHard[0] still holds the old mode refunds the old price. For
                // example, ValtanPlus1 bought on normal refunds 300 here, and after the flip below
                // rechecking charges 450, so 150 more is spent.
                if (ValtanPlus1)
                {
                    ValtanPlus1 = false;
                    plus1Bought = true;
                }
                if (ValtanPlus2)
                {
                    ValtanPlus2 = false;
                    plus2Bought = true;
                }

                // The flip has to sit between the uncheck and the recheck. If it came first, the
                // refund would use the new price and TotalGold would drift by the price difference
                // on every switch.
                _isHard[0] = value;

                // ValtanPlus1 is false after the uncheck above, so this condition reduces to
                // whether the extra was bought before.
                if (!(ValtanPlus1) && plus1Bought)
                {
                    ValtanPlus1 = true;
                }
                if (!(ValtanPlus2) && plus2Bought)
                {
                    ValtanPlus2 = true;
                }

                Database.UpdateCharacter(Character);
                OnPropertyChanged("IsHard1");
            }
        }
        /// <summary>
        /// Switches Vykas between normal and hard. When the reward is counted it swaps 1600 for
        /// 2400 (net +800) or back, then re-prices all three extras in the same uncheck, flip,
        /// recheck order.
        /// </summary>
        public bool IsHard2
        {
            get
            {
                return _isHard[1];
            }
            set
            {
                bool plus1Bought = false;
                bool plus2Bought = false;
                bool plus3Bought = false;

                if (Character.IsGoldCheck)
                {
                    if (Vykas)
                    {
                        if (Character.HomeWork.Weekly.Commander.VvykasGoldCheck)
                        {
                            if (value)
                            {
                                Character.TotalGold -= 1600;
                                Character.TotalGold += 2400;
                            }
                            else
                            {
                                Character.TotalGold += 1600;
                                Character.TotalGold -= 2400;
                            }
                        }
                    }
                }

                // The refund uses the old mode. Switching to hard with all three extras bought
                // refunds 200 + 250 + 400 = 850 and then charges 300 + 300 + 600 = 1200.
                if (VvykasPlus1)
                {
                    VvykasPlus1 = false;
                    plus1Bought = true;
                }
                if (VvykasPlus2)
                {
                    VvykasPlus2 = false;
                    plus2Bought = true;
                }
                if (VvykasPlus3)
                {
                    VvykasPlus3 = false;
                    plus3Bought = true;
                }

                // The flag changes between the refund and the recharge, so each extra is charged
                // at the new mode's price.
                _isHard[1] = value;

                if (plus1Bought)
                {
                    VvykasPlus1 = true;
                }
                if (plus2Bought)
                {
                    VvykasPlus2 = true;
                }
                if (plus3Bought)
                {
                    VvykasPlus3 = true;
                }

                Database.UpdateCharacter(Character);
                OnPropertyChanged("IsHard2");
            }
        }
        /// <summary>
        /// Only stores the flag. KakulSaydon rewards and extras use flat figures, so no gold moves
        /// and there are no extras to re-price.
        /// </summary>
        public bool IsHard3
        {
            get
            {
                return _isHard[2];
            }
            set
            {
                _isHard[2] = value;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("IsHard3");
            }
        }
        /// <summary>
        /// Switches Brelshaza gate 1. When that gate's reward is counted it swaps 4500 for 5500
        /// (net +1000) or back, then re-prices BrelshazaPlus1 and BrelshazaPlus2.
        /// </summary>
        public bool IsHard4
        {
            get
            {
                return _isHard[3];
            }
            set
            {
                bool plus1Bought = false;
                bool plus2Bought = false;

                if (Character.IsGoldCheck)
                {
                    if (Brelshaza1)
                    {
                        // The swap needs the shared Brelshaza gold check and gate 1 being checked,
                        // the same conditions under which ComputedGold(3) would have added the
                        // reward.
                        if (Character.HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        {
                            if (value)
                            {
                                Character.TotalGold -= 4500;
                                Character.TotalGold += 5500;
                            }
                            else
                            {
                                Character.TotalGold += 4500;
                                Character.TotalGold -= 5500;
                            }
                        }
                    }
                }

                if (BrelshazaPlus1)
                {
                    BrelshazaPlus1 = false;
                    plus1Bought = true;
                }
                if (BrelshazaPlus2)
                {
                    BrelshazaPlus2 = false;
                    plus2Bought = true;
                }

                // The gate 1 flag changes between refund and recharge, for example 400 back and
                // 700 charged for BrelshazaPlus1.
                _isHard[3] = value;

                if (plus1Bought)
                {
                    BrelshazaPlus1 = true;
                }
                if (plus2Bought)
                {
                    BrelshazaPlus2 = true;
                }

                Database.UpdateCharacter(Character);
                OnPropertyChanged("IsHard4");
            }
        }
        /// <summary>
        /// Switches Brelshaza gate 2: a counted reward goes 1500 to 2000 or back, and
        /// BrelshazaPlus3 and BrelshazaPlus4 are re-priced.
        /// </summary>
        public bool IsHard5
        {
            get
            {
                return _isHard[4];
            }
            set
            {
                bool plus3Bought = false;
                bool plus4Bought = false;

                if (Character.IsGoldCheck)
                {
                    if (Brelshaza2)
                    {
                        if (Character.HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        {
                            if (value)
                            {
                                Character.TotalGold -= 1500;
                                Character.TotalGold += 2000;
                            }
                            else
                            {
                                Character.TotalGold += 1500;
                                Character.TotalGold -= 2000;
                            }
                        }
                    }
                }

                if (BrelshazaPlus3)
                {
                    BrelshazaPlus3 = false;
                    plus3Bought = true;
                }
                if (BrelshazaPlus4)
                {
                    BrelshazaPlus4 = false;
                    plus4Bought = true;
                }

                // Set between refund and recharge, so BrelshazaPlus4 moves from 800 to 1100 when
                // switching to hard.
                _isHard[4] = value;

                if (plus3Bought)
                {
                    BrelshazaPlus3 = true;
                }
                if (plus4Bought)
                {
                    BrelshazaPlus4 = true;
                }

                Database.UpdateCharacter(Character);
                OnPropertyChanged("IsHard5");
            }
        }
        /// <summary>
        /// Switches Brelshaza gate 3: a counted reward goes 2500 to 3000 or back, and
        /// BrelshazaPlus5 and BrelshazaPlus6 are re-priced.
        /// </summary>
        public bool IsHard6
        {
            get
            {
                return _isHard[5];
            }
            set
            {
                bool plus5Bought = false;
                bool plus6Bought = false;

                if (Character.IsGoldCheck)
                {
                    if (Brelshaza3)
                    {
                        if (Character.HomeWork.Weekly.Commander.BrelshazaGoldCheck)
                        {
                            if (value)
                            {
                                Character.TotalGold -= 2500;
                                Character.TotalGold += 3000;
                            }
                            else
                            {
                                Character.TotalGold += 2500;
                                Character.TotalGold -= 3000;
                            }
                        }
                    }
                }

                if (BrelshazaPlus5)
                {
                    BrelshazaPlus5 = false;
                    plus5Bought = true;
                }
                if (BrelshazaPlus6)
                {
                    BrelshazaPlus6 = false;
                    plus6Bought = true;
                }

                // Set between refund and recharge, so BrelshazaPlus6 moves from 1100 to 1400 when
                // switching to hard.
                _isHard[5] = value;

                if (plus5Bought)
                {
                    BrelshazaPlus5 = true;
                }
                if (plus6Bought)
                {
                    BrelshazaPlus6 = true;
                }

                Database.UpdateCharacter(Character);
                OnPropertyChanged("IsHard6");
            }
        }
        /// <summary>
        /// Switches Akkan: a counted reward goes 5500 to 7500 (net +2000) or back, and all three
        /// Akkan extras are re-priced.
        /// </summary>
        public bool IsHard7
        {
            get
            {
                return _isHard[6];
            }
            set
            {
                bool plus1Bought = false;
                bool plus2Bought = false;
                bool plus3Bought = false;

                if (Character.IsGoldCheck)
                {
                    if (Akkan)
                    {
                        if (Character.HomeWork.Weekly.Commander.AkkanGoldCheck)
                        {
                            if (value)
                            {
                                Character.TotalGold -= 5500;
                                Character.TotalGold += 7500;
                            }
                            else
                            {
                                Character.TotalGold += 5500;
                                Character.TotalGold -= 7500;
                            }
                        }
                    }
                }

                if (AkanPlus1)
                {
                    AkanPlus1 = false;
                    plus1Bought = true;
                }
                if (AkanPlus2)
                {
                    AkanPlus2 = false;
                    plus2Bought = true;
                }
                if (AkanPlus3)
                {
                    AkanPlus3 = false;
                    plus3Bought = true;
                }

                // Set between refund and recharge. With all extras bought, switching to hard
                // refunds 900 + 1100 + 1500 = 3500 and charges 1200 + 1400 + 1900 = 4500.
                _isHard[6] = value;

                if (plus1Bought)
                {
                    AkanPlus1 = true;
                }
                if (plus2Bought)
                {
                    AkanPlus2 = true;
                }
                if (plus3Bought)
                {
                    AkanPlus3 = true;
                }

                Database.UpdateCharacter(Character);
                OnPropertyChanged("IsHard7");
            }
        }
        #endregion

        #region Valtan 체크박스
        /// <summary>
        /// Completion checkbox for Valtan. Checking shows the mark and, when both gold switches are
        /// on, adds the reward. Unchecking takes the reward back, drops both extras and the bus
        /// gold (their setters refund what they charged) and hides the mark.
        /// </summary>
        public bool Valtan
        {
            get
            {
                return _valtan;
            }
            set
            {
                _valtan = value;
                if (value)
                {
                    // Edits the entry in place; the self-assignment further down is what tells the
                    // view.
                    Complete[0] = Visibility.Visible;
                    if (Character.IsGoldCheck)
                    {
                        if (ValtanGoldCheck)
                        {
                            ComputedGold(0);
                        }
                    }
                }
                else
                {
                    if (Character.IsGoldCheck)
                    {
                        // The reward comes off before the extras are cleared, and each step uses
                        // the current _isHard[0], so the amounts match what was added.
                        if (ValtanGoldCheck)
                        {
                            ComputedInvGold(0);
                        }
                    }
                    // Unchecking goes through each extra's setter, which refunds its price at the
                    // current mode.
                    if (ValtanPlus1)
                    {
                        ValtanPlus1 = false;
                    }
                    if (ValtanPlus2)
                    {
                        ValtanPlus2 = false;
                    }

                    // Setting bus gold to 0 returns whatever was charged for it through the
                    // refund-then-charge setter.
                    ValtanBusGold = 0;

                    Complete[0] = Visibility.Hidden;
                }
                // The self-assignment raises the Complete notice, since changing a list element
                // raises none.
                Complete = Complete;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Valtan");
            }
        }
        /// <summary>
        /// Set to true by CheckLevel from level 1415. Only the view is notified; nothing is saved.
        /// </summary>
        public bool EnableValtan
        { 
            get
            {
                return _enableValtan;
            } 
            set
            {
                _enableValtan = value;
                OnPropertyChanged("EnableValtan");
            }
        }
        #endregion

        #region Vykas 체크박스
        /// <summary>
        /// Completion checkbox for Vykas, following the Valtan pattern on reward type 1, mark index
        /// 1, three extras and bus slot 1.
        /// </summary>
        public bool Vykas
        {
            get
            {
                return _vykas;
            }
            set
            {
                _vykas = value;
                if (value)
                {
                    Complete[1] = Visibility.Visible;
                    if (Character.IsGoldCheck)
                    {
                        if (VvykasGoldCheck)
                        {
                            ComputedGold(1);
                        }
                    }
                }
                else
                {
                    if (Character.IsGoldCheck)
                    {
                        if (VvykasGoldCheck)
                        {
                            ComputedInvGold(1);
                        }
                    }
                    if (VvykasPlus1)
                    {
                        VvykasPlus1 = false;
                    }
                    if (VvykasPlus2)
                    {
                        VvykasPlus2 = false;
                    }
                    if (VvykasPlus3)
                    {
                        VvykasPlus3 = false;
                    }

                    // Returns the Vykas bus gold to TotalGold.
                    VykasBusGold = 0;

                    Complete[1] = Visibility.Hidden;
                }
                Complete = Complete;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Vykas");
            }
        }
        /// <summary>
        /// Set by CheckLevel from level 1430.
        /// </summary>
        public bool EnableVykas
        {
            get
            {
                return _enableVykas;
            }
            set
            {
                _enableVykas = value;
                OnPropertyChanged("EnableVykas");
            }
        }
        #endregion

        #region KakulSaydon 체크박스
        /// <summary>
        /// Completion checkbox for KakulSaydon, following the same pattern on reward type 2 with a
        /// flat 4500. Here the mark is hidden before the gold is undone, which does not change the
        /// amounts.
        /// </summary>
        public bool KakulSaydon
        {
            get
            {
                return _kakulSaydon;
            }
            set
            {
                _kakulSaydon = value;
                if (value)
                {
                    Complete[2] = Visibility.Visible;
                    if (Character.IsGoldCheck)
                    {
                        if (KakulSaydonGoldCheck)
                        {
                            ComputedGold(2);
                        }
                    }
                }
                else
                {
                    Complete[2] = Visibility.Hidden;
                    if (Character.IsGoldCheck)
                    {
                        if (KakulSaydonGoldCheck)
                        {
                            ComputedInvGold(2);
                        }
                    }
                    if (KakulSaydonPlus1)
                    {
                        KakulSaydonPlus1 = false;
                    }
                    if (KakulSaydonPlus2)
                    {
                        KakulSaydonPlus2 = false;
                    }
                    if (KakulSaydonPlus3)
                    {
                        KakulSaydonPlus3 = false;
                    }

                    // Returns the KakulSaydon bus gold.
                    KakulSaydonBusGold = 0;

                }
                Complete = Complete;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("KakulSaydon");
            }
        }
        /// <summary>
        /// Set by CheckLevel from level 1475.
        /// </summary>
        public bool EnableKakulSaydon
        {
            get
            {
                return _enableKakulSaydon;
            }
            set
            {
                _enableKakulSaydon = value;
                OnPropertyChanged("EnableKakulSaydon");
            }
        }
        #endregion

        #region Brelshaza1 체크박스
        /// <summary>
        /// Gate 1 of Brelshaza. Checking adds the gate 1 reward when it is counted. Unchecking
        /// removes it and also unchecks gates 2 and 3, whose setters refund their own rewards,
        /// extras and bus gold, so no later gate stays checked without gate 1.
        /// </summary>
        public bool Brelshaza1
        {
            get
            {
                return _brelshaza1;
            }
            set
            {
                _brelshaza1 = value;
                if (value)
                {
                    if (Character.IsGoldCheck)
                    {
                        if (BrelshazaGoldCheck)
                        {
                            ComputedGold(3);
                        }
                    }
                }
                else
                {
                    if (Character.IsGoldCheck)
                    {
                        if (BrelshazaGoldCheck)
                        {
                            ComputedInvGold(3);
                        }
                    }

                    // When gate 2 was checked, its setter clears gate 3 as well, so the following
                    // test then finds gate 3 already false.
                    if (Brelshaza2)
                    {
                        Brelshaza2 = false;
                    }
                    if (Brelshaza3)
                    {
                        Brelshaza3 = false;
                    }

                    if (BrelshazaPlus1)
                    {
                        BrelshazaPlus1 = false;
                    }
                    if (BrelshazaPlus2)
                    {
                        BrelshazaPlus2 = false;
                    }

                    // Returns the gate 1 bus gold after the later gates have already refunded
                    // theirs.
                    BrelshazaBusGold1 = 0;
                }

                // Gate 1 controls the shared mark only when gate 2 is not unlocked; otherwise a
                // later gate does. For example, at level 1495 only gate 1 is open, so checking it
                // shows Complete[3] and hides InvComplete.
                if (!EnableBrelshaza[1])
                {
                    if (value)
                    {
                        Complete[3] = Visibility.Visible;
                        InvComplete = Visibility.Hidden;
                    }
                    else
                    {
                        Complete[3] = Visibility.Hidden;
                        InvComplete = Visibility.Visible;
                    }
                    Complete = Complete;
                }

                Database.UpdateCharacter(Character);
                OnPropertyChanged("Brelshaza1");
            }
        }
        #endregion

        #region Brelshaza2 체크박스
        /// <summary>
        /// Gate 2 of Brelshaza. Checking it also checks gate 1, so both rewards are counted.
        /// Unchecking removes its reward, its two extras, gate 3 and its bus gold.
        /// </summary>
        public bool Brelshaza2
        {
            get
            {
                return _brelshaza2;
            }
            set
            {
                // The flag is stored before the cascade, so any setter reached from here already
                // sees gate 2 as checked.
                _brelshaza2 = value;
                if (value)
                {
                    // Going through Brelshaza1's setter adds gate 1's reward when it is counted
                    // and lets gate 1 update the mark if it owns it.
                    if (!Brelshaza1)
                    {
                        Brelshaza1 = true;
                    }

                    if (Character.IsGoldCheck)
                    {
                        if (BrelshazaGoldCheck)
                        {
                            ComputedGold(4);
                        }
                    }
                }
                else
                {
                    if (Character.IsGoldCheck)
                    {
                        if (BrelshazaGoldCheck)
                        {
                            ComputedInvGold(4);
                        }
                    }

                    if (BrelshazaPlus3)
                    {
                        BrelshazaPlus3 = false;
                    }
                    if (BrelshazaPlus4)
                    {
                        BrelshazaPlus4 = false;
                    }
                    // Gate 3 cannot stay checked without gate 2; its setter refunds its own
                    // reward, extras and bus gold.
                    if (Brelshaza3)
                    {
                        Brelshaza3 = false;
                    }

                    BrelshazaBusGold2 = 0;
                }

                // Gate 2 controls the shared mark only while gate 3 is not unlocked, which
                // CheckLevel gives for levels from 1500 up to below 1520.
                if (!EnableBrelshaza[2])
                {
                    if (value)
                    {
                        Complete[3] = Visibility.Visible;
                        InvComplete = Visibility.Hidden;
                    }
                    else
                    {
                        Complete[3] = Visibility.Hidden;
                        InvComplete = Visibility.Visible;
                    }
                    Complete = Complete;
                }

                Database.UpdateCharacter(Character);
                OnPropertyChanged("Brelshaza2");
            }
        }
        #endregion

        #region Brelshaza3 체크박스
        /// <summary>
        /// Gate 3 of Brelshaza. Checking it checks gates 1 and 2 in order, so all three rewards are
        /// added: 4500 + 1500 + 2500 = 8500 on normal with counting on, or 5500 + 2000 + 3000 =
        /// 10500 on hard. Gate 3 always sets the shared mark.
        /// </summary>
        public bool Brelshaza3
        {
            get
            {
                return _brelshaza3;
            }
            set
            {
                _brelshaza3 = value;
                if (value)
                {
                    if (!Brelshaza1)
                    {
                        Brelshaza1 = true;
                    }
                    // Gate 1 is checked by this point, so Brelshaza2's setter skips its own
                    // cascade and adds only its own reward.
                    if (!Brelshaza2)
                    {
                        Brelshaza2 = true;
                    }

                    if (Character.IsGoldCheck)
                    {
                        if (BrelshazaGoldCheck)
                        {
                            ComputedGold(5);
                        }
                    }
                    // Unlike gates 1 and 2, gate 3 updates the mark without checking
                    // EnableBrelshaza, because no later gate exists.
                    Complete[3] = Visibility.Visible;
                    InvComplete = Visibility.Hidden;
                }
                else
                {
                    if (Character.IsGoldCheck)
                    {
                        if (BrelshazaGoldCheck)
                        {
                            ComputedInvGold(5);
                        }
                    }

                    if (BrelshazaPlus5)
                    {
                        BrelshazaPlus5 = false;
                    }
                    if (BrelshazaPlus6)
                    {
                        BrelshazaPlus6 = false;
                    }

                    // Returns the gate 3 bus gold after its extras have been refunded.
                    BrelshazaBusGold3 = 0;

                    Complete[3] = Visibility.Hidden;
                    InvComplete = Visibility.Visible;
                }

                Complete = Complete;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Brelshaza3");
            }
        }
        /// <summary>
        /// The three gate-unlock flags. CheckLevel edits the elements and then reassigns the list
        /// to raise the notice.
        /// </summary>
        public List<bool> EnableBrelshaza
        {
            get
            {
                return _enableBrelshaza;
            }
            set
            {
                _enableBrelshaza = value;
                OnPropertyChanged("EnableBrelshaza");
            }
        }
        #endregion

        #region Akkan 체크박스
        /// <summary>
        /// Completion checkbox for Akkan, following the Valtan pattern on reward type 6 (5500
        /// normal or 7500 hard) with mark index 4. The reward is added before the mark is shown.
        /// </summary>
        public bool Akkan
        {
            get
            {
                return _akkan;
            }
            set
            {
                _akkan = value;
                if (value)
                {
                    if (Character.IsGoldCheck)
                    {
                        if (AkkanGoldCheck)
                        {
                            ComputedGold(6);
                        }
                    }
                    Complete[4] = Visibility.Visible;
                }
                else
                {
                    if (Character.IsGoldCheck)
                    {
                        if (AkkanGoldCheck)
                        {
                            ComputedInvGold(6);
                        }
                    }
                    if (AkanPlus1)
                    {
                        AkanPlus1 = false;
                    }
                    if (AkanPlus2)
                    {
                        AkanPlus2 = false;
                    }
                    if (AkanPlus3)
                    {
                        AkanPlus3 = false;
                    }

                    // Returns the Akkan bus gold.
                    AkkanBusGold = 0;

                    Complete[4] = Visibility.Hidden;
                }
                Complete = Complete;
                Database.UpdateCharacter(Character);
                OnPropertyChanged("Akkan");
            }
        }
        /// <summary>
        /// Set by CheckLevel from level 1580.
        /// </summary>
        public bool EnableAkkan
        {
            get
            {
                return _enableAkkan;
            }
            set
            {
                _enableAkkan = value;
                OnPropertyChanged("EnableAkkan");
            }
        }
        #endregion

        /// <summary>
        /// The setter only notifies; the raid setters pass the same list back in after editing an
        /// entry.
        /// </summary>
        public List<Visibility> Complete
        {
            get
            {
                return _complete;
            }
            set
            {
                _complete = value;
                OnPropertyChanged("Complete");
            }
        }
        /// <summary>
        /// Opposite of Complete[3], maintained by the Brelshaza setters.
        /// </summary>
        public Visibility InvComplete
        {
            get
            {
                return _invComplete;
            }
            set
            {
                _invComplete = value;
                OnPropertyChanged("InvComplete");
            }
        }
        #endregion

        /// <summary>
        /// Keeps the character for all later gold changes and saves. Every flag starts false and
        /// every bus slot at 0, so TotalGold is not touched here.
        /// </summary>
        public Commander(Character character)
        {
            Character = character;
        }
        /// <summary>
        /// Unlocks raids by item level in cumulative tiers: 1415 Valtan, 1430 adds Vykas, 1475
        /// KakulSaydon, 1490 Brelshaza gate 1, 1500 gate 2, 1520 gate 3, and 1580 Akkan. It only
        /// sets flags to true. For example, 1505 takes the 1500 branch and opens Valtan, Vykas,
        /// KakulSaydon and gates 1 and 2.
        /// </summary>
        public void CheckLevel(float level)
        {
            // The tiers are tested from highest to lowest, so the else-if chain runs only the
            // single branch for the highest tier reached.
            if (level >= 1580)
            {
                EnableValtan = true;
                EnableVykas = true;
                EnableKakulSaydon = true;
                EnableBrelshaza[0] = true;
                EnableBrelshaza[1] = true;
                EnableBrelshaza[2] = true;
                EnableAkkan = true;
            }
            else if (level >= 1520)
            {
                EnableValtan = true;
                EnableVykas = true;
                EnableKakulSaydon = true;
                EnableBrelshaza[0] = true;
                EnableBrelshaza[1] = true;
                EnableBrelshaza[2] = true;
            }
            else if (level >= 1500)
            {
                EnableValtan = true;
                EnableVykas = true;
                EnableKakulSaydon = true;
                EnableBrelshaza[0] = true;
                EnableBrelshaza[1] = true;
            }
            else if (level >= 1490)
            {
                EnableValtan = true;
                EnableVykas = true;
                EnableKakulSaydon = true;
                EnableBrelshaza[0] = true;
            }
            else if (level >= 1475)
            {
                EnableValtan = true;
                EnableVykas = true;
                EnableKakulSaydon = true;
            }
            else if (level >= 1430)
            {
                EnableValtan = true;
                EnableVykas = true;
            }
            else if (level >= 1415)
            {
                EnableValtan = true;
            }
            // The gate flags were changed in place, so reassigning the list is what tells the
            // view.
            EnableBrelshaza = EnableBrelshaza;
        }
        /// <summary>
        /// Switches hard mode on through the IsHardN setters, so rewards and extras already
        /// counted are re-priced as when the user switches, also on a level refresh. It only ever
        /// sets flags to true, and index 2 is never set because that raid has no hard variant.
        /// </summary>
        public void ComputedHard(float level)
        {
            // IsHard1 needs no !_isHard[0] test here because its setter returns at once on an
            // unchanged value; the later lines test first, so their setters run only while hard is
            // still off.
            if (level >= 1445)
            {
                IsHard1 = true;
            }
            // At level 1555, IsHard1, IsHard2, IsHard4 and IsHard5 turn on, while IsHard6 (1560)
            // and IsHard7 (1600) do not.
            if (level >= 1460 && !_isHard[1])
            {
                IsHard2 = true;
            }
            if (level >= 1540 && !_isHard[3])
            {
                IsHard4 = true;
            }
            if (level >= 1550 && !_isHard[4])
            {
                IsHard5 = true;
            }
            if (level >= 1560 && !_isHard[5])
            {
                IsHard6 = true;
            }
            if (level >= 1600 && !_isHard[6])
            {
                IsHard7 = true;
            }
        }
        /// <summary>
        /// Adds the reward for one raid part to TotalGold using the _isHard type codes,
        /// normal/hard: 0 Valtan 1200/1800, 1 Vykas 1600/2400, 2 KakulSaydon flat 4500, 3 to 5
        /// Brelshaza gates 4500/5500, 1500/2000, 2500/3000, and 6 Akkan 5500/7500. A code outside 0
        /// to 6 adds nothing. It does not save; callers do that.
        /// </summary>
        public void ComputedGold(int type)
        {
            float level = Character.Level;

            if (type == 0)
            {
                if (_isHard[type])
                {
                    Character.TotalGold += 1800;
                }
                else
                {
                    Character.TotalGold += 1200;
                }
            }
            if (type == 1)
            {
                if (_isHard[type])
                {
                    Character.TotalGold += 2400;
                }
                else
                {
                    Character.TotalGold += 1600;
                }
            }
            // No hard branch here, because _isHard[2] is never read for the reward.
            if (type == 2)
            {
                Character.TotalGold += 4500;
            }
            if (type == 3)
            {
                if (_isHard[type])
                {
                    Character.TotalGold += 5500;
                }
                else
                {
                    Character.TotalGold += 4500;
                }
            }
            if (type == 4)
            {
                if (_isHard[type])
                {
                    Character.TotalGold += 2000;
                }
                else
                {
                    Character.TotalGold += 1500;
                }
            }
            if (type == 5)
            {
                if (_isHard[type])
                {
                    Character.TotalGold += 3000;
                }
                else
                {
                    Character.TotalGold += 2500;
                }
            }
            if (type == 6)
            {
                if (_isHard[type])
                {
                    Character.TotalGold += 7500;
                }
                else
                {
                    Character.TotalGold += 5500;
                }
            }
        }
        /// <summary>
        /// Mirror of ComputedGold that subtracts the same figure for the same type code. The two
        /// cancel only when the part's _isHard value is the same at both calls, which is why the
        /// IsHardN setters move the normal/hard difference themselves.
        /// </summary>
        public void ComputedInvGold(int type)
        {
            float level = Character.Level;

            if (type == 0)
            {
                if (_isHard[type])
                {
                    Character.TotalGold -= 1800;
                }
                else
                {
                    Character.TotalGold -= 1200;
                }
            }
            if (type == 1)
            {
                if (_isHard[type])
                {
                    Character.TotalGold -= 2400;
                }
                else
                {
                    Character.TotalGold -= 1600;
                }
            }
            if (type == 2)
            {
                // Removes the flat 4500, matching the add for type 2 whatever _isHard[2] holds.
                Character.TotalGold -= 4500;
            }
            if (type == 3)
            {
                if (_isHard[type])
                {
                    Character.TotalGold -= 5500;
                }
                else
                {
                    Character.TotalGold -= 4500;
                }
            }
            if (type == 4)
            {
                if (_isHard[type])
                {
                    Character.TotalGold -= 2000;
                }
                else
                {
                    Character.TotalGold -= 1500;
                }
            }
            if (type == 5)
            {
                if (_isHard[type])
                {
                    Character.TotalGold -= 3000;
                }
                else
                {
                    Character.TotalGold -= 2500;
                }
            }
            if (type == 6)
            {
                if (_isHard[type])
                {
                    Character.TotalGold -= 7500;
                }
                else
                {
                    Character.TotalGold -= 5500;
                }
            }
        }
    }
}
