/*
 * Tracks one character's weekly abyss content (cards, Argos, and two four-gate raids) as bindable
 * properties and keeps Character.TotalGold in step with the toggles that carry gold. Gate, card,
 * gold-check and difficulty setters add or remove fixed amounts, mostly through ComputedGold and
 * ComputedInvGold. Those two methods pick an amount from a type code plus the current difficulty
 * or character level. Gate setters cascade so cleared gates always form a prefix, and difficulty
 * setters rebalance gold already counted. Most setters then persist the character through
 * Database.UpdateCharacter and raise PropertyChanged so the view refreshes.
 */
using LoaCheck.Code.Database;
using LoaCheck.ViewModel;
using System.Collections.Generic;
using System.Windows;

namespace LoaCheck.Model
{
    /// <summary>
    /// Per-character view model; every instance mutates the Character passed to its constructor, so
    /// several properties here share that one TotalGold and must undo exactly what they added.
    /// </summary>
    public class Abyss : ViewModelBase
    {
        /// <summary>
        /// Backing flag for CardSix; it only drives _complete[0] and never moves gold.
        /// </summary>
        private bool _cardSix;
        private bool _cardTwo;
        /// <summary>
        /// Backing flags for Kayangel gates 1 to 4. Setters keep them monotone, so a true gate
        /// implies every earlier gate is true.
        /// </summary>
        private bool _kayangel1;
        private bool _kayangel2;
        private bool _kayangel3;
        private bool _kayangel4;
        /// <summary>
        /// UI enable flag for the Kayangel section; set only by CheckLevel here.
        /// </summary>
        private bool _enableKayangel;
        /// <summary>
        /// Backing flag for KayangelGoldCheck, which decides whether Kayangel clears are counted as
        /// earned gold.
        /// </summary>
        private bool _kayangelGoldCheck;
        /// <summary>
        /// Badge visibilities, indexed 0 CardSix, 1 CardTwo, 2 Kayangel gate 4, 3 IvoryTower gate
        /// 4, 4 Argos. Setters change elements in place and then reassign Complete to raise a
        /// change notification.
        /// </summary>
        private List<Visibility> _complete = new List<Visibility> { Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden };
        /// <summary>
        /// Inverse badges: index 0 mirrors Kayangel4 and index 1 mirrors IvoryTower4, Visible while
        /// that final gate is not cleared.
        /// </summary>
        private List<Visibility> _invComplete = new List<Visibility> { Visibility.Visible, Visibility.Visible };
        /// <summary>
        /// Per-gate extra-cost flags for IvoryTower, indexed gate minus one; when true, that gate's
        /// extra cost is already subtracted from TotalGold.
        /// </summary>
        private List<bool> _ivoryTowerGoldPlus = new List<bool> { false, false, false, false };
        /// <summary>
        /// Same layout as _ivoryTowerGoldPlus, for the Kayangel gates.
        /// </summary>
        private List<bool> _kayangelGoldPlus = new List<bool> { false, false, false, false };
        /// <summary>
        /// Backing flags for IvoryTower gates 1 to 4, kept as a prefix in the same way as the
        /// Kayangel gates.
        /// </summary>
        private bool _ivoryTower1;
        private bool _ivoryTower2;
        private bool _ivoryTower3;
        private bool _ivoryTower4;
        private bool _enableIvoryTower;
        private bool _ivoryTowerGoldCheck;
        /// <summary>
        /// Backing flag for Argos; see the Argos property for the level limit on its gold.
        /// </summary>
        private bool _argos;
        public bool EnableKayangel { get { return _enableKayangel; } set { _enableKayangel = value; OnPropertyChanged(nameof(EnableKayangel)); } }
        /// <summary>
        /// Stores a Kayangel bus amount in _busGold[0] and charges only the difference. The old
        /// value is added back before the new one is subtracted: going 0 to 500 takes 500 off
        /// TotalGold, then 500 to 300 gives back 500 and takes 300, so the net charge is 300.
        /// </summary>
        public int KayangelBusGold { get { return _busGold[0]; } set { this.Character.TotalGold += _busGold[0]; _busGold[0] = value; this.Character.TotalGold -= value; Database.UpdateCharacter(Character); OnPropertyChanged(nameof(KayangelBusGold)); } }
        /// <summary>
        /// IvoryTower counterpart of KayangelBusGold, using _busGold[1] with the same
        /// add-back-then-subtract rule.
        /// </summary>
        public int IvoryTowerBusGold { get { return _busGold[1]; } set { this.Character.TotalGold += _busGold[1]; _busGold[1] = value; this.Character.TotalGold -= value; Database.UpdateCharacter(Character); OnPropertyChanged(nameof(IvoryTowerBusGold)); } }
        /// <summary>
        /// Extra cost for Kayangel gate 1, 700 on hard and 600 on normal, read from IsKayangelHard
        /// at the moment of the change. The inequality guard stops a repeated value from charging
        /// or refunding twice. Unlike the gate gold, this cost is applied whether or not
        /// Character.IsGoldCheck is set.
        /// </summary>
        public bool KayangelGoldPlus1 { get { return _kayangelGoldPlus[0]; } set { if (_kayangelGoldPlus[0] != value) { _kayangelGoldPlus[0] = value; if (value) { if (IsKayangelHard) { Character.TotalGold -= 700; } else { Character.TotalGold -= 600; } } else { if (IsKayangelHard) { Character.TotalGold += 700; } else { Character.TotalGold += 600; } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(KayangelGoldPlus1)); } } }
        public bool KayangelGoldPlus2 { get { return _kayangelGoldPlus[1]; } set { if (_kayangelGoldPlus[1] != value) { _kayangelGoldPlus[1] = value; if (value) { if (IsKayangelHard) { Character.TotalGold -= 700; } else { Character.TotalGold -= 600; } } else { if (IsKayangelHard) { Character.TotalGold += 700; } else { Character.TotalGold += 600; } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(KayangelGoldPlus2)); } } }
        /// <summary>
        /// Gate 3 extra cost is 900 on hard and 800 on normal; otherwise it works like
        /// KayangelGoldPlus1.
        /// </summary>
        public bool KayangelGoldPlus3 { get { return _kayangelGoldPlus[2]; } set { if (_kayangelGoldPlus[2] != value) { _kayangelGoldPlus[2] = value; if (value) { if (IsKayangelHard) { Character.TotalGold -= 900; } else { Character.TotalGold -= 800; } } else { if (IsKayangelHard) { Character.TotalGold += 900; } else { Character.TotalGold += 800; } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(KayangelGoldPlus3)); } } }
        /// <summary>
        /// Gate 4 extra cost is 1100 on hard and 1000 on normal.
        /// </summary>
        public bool KayangelGoldPlus4 { get { return _kayangelGoldPlus[3]; } set { if (_kayangelGoldPlus[3] != value) { _kayangelGoldPlus[3] = value; if (value) { if (IsKayangelHard) { Character.TotalGold -= 1100; } else { Character.TotalGold -= 1000; } } else { if (IsKayangelHard) { Character.TotalGold += 1100; } else { Character.TotalGold += 1000; } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(KayangelGoldPlus4)); } } }
        /// <summary>
        /// Extra cost for IvoryTower gate 1, 1000 on hard and 700 on normal, following the
        /// IsTowerHard value at the time of the change. Gates 2 to 4 below use 1000/800, 1500/900
        /// and 2000/1100.
        /// </summary>
        public bool IvoryTowerGoldPlus1 { get { return _ivoryTowerGoldPlus[0]; } set { if (_ivoryTowerGoldPlus[0] != value) { _ivoryTowerGoldPlus[0] = value; if (value) { if (IsTowerHard) { Character.TotalGold -= 1000; } else { Character.TotalGold -= 700; } } else { if (IsTowerHard) { Character.TotalGold += 1000; } else { Character.TotalGold += 700; } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(IvoryTowerGoldPlus1)); } } }
        public bool IvoryTowerGoldPlus2 { get { return _ivoryTowerGoldPlus[1]; } set { if (_ivoryTowerGoldPlus[1] != value) { _ivoryTowerGoldPlus[1] = value; if (value) { if (IsTowerHard) { Character.TotalGold -= 1000; } else { Character.TotalGold -= 800; } } else { if (IsTowerHard) { Character.TotalGold += 1000; } else { Character.TotalGold += 800; } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(IvoryTowerGoldPlus2)); } } }
        public bool IvoryTowerGoldPlus3 { get { return _ivoryTowerGoldPlus[2]; } set { if (_ivoryTowerGoldPlus[2] != value) { _ivoryTowerGoldPlus[2] = value; if (value) { if (IsTowerHard) { Character.TotalGold -= 1500; } else { Character.TotalGold -= 900; } } else { if (IsTowerHard) { Character.TotalGold += 1500; } else { Character.TotalGold += 900; } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(IvoryTowerGoldPlus3)); } } }
        public bool IvoryTowerGoldPlus4 { get { return _ivoryTowerGoldPlus[3]; } set { if (_ivoryTowerGoldPlus[3] != value) { _ivoryTowerGoldPlus[3] = value; if (value) { if (IsTowerHard) { Character.TotalGold -= 2000; } else { Character.TotalGold -= 1100; } } else { if (IsTowerHard) { Character.TotalGold += 2000; } else { Character.TotalGold += 1100; } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(IvoryTowerGoldPlus4)); } } }
        /// <summary>
        /// Backing flags for difficulty. Writing them directly would skip the gold rebalancing,
        /// which is why the setters below change them only midway through.
        /// </summary>
        private bool _isTowerHard;
        private bool _iskayangelHard;
        /// <summary>
        /// Switching Kayangel difficulty rebalances two kinds of gold that were counted under the
        /// old mode: the gate rewards, and the extra costs for cleared gates.
        /// </summary>
        public bool IsKayangelHard
        {
            get
            {
                return _iskayangelHard;
            }
            set
            {
                if (_iskayangelHard != value)
                {
                    bool kayangel1Gold = false;
                    bool kayangel2Gold = false;
                    bool kayangel3Gold = false;
                    bool kayangel4Gold = false;

                    // The gate rewards only shifted if they were counted at all. This test reads
                    // the gold check through Character.HomeWork.Weekly.Abyss rather than this
                    // instance's own KayangelGoldCheck.
                    if (this.Character.IsGoldCheck && this.Character.HomeWork.Weekly.Abyss.KayangelGoldCheck)
                    {
                        // Going to hard adds the difference between the hard and normal rewards
                        // for each cleared gate. Example: with gates 1 and 3 cleared, TotalGold
                        // gains (1000-800) + (1500-1200) = 500. Going back to normal removes the
                        // same amounts.
                        if (value)
                        {
                            if (Kayangel1)
                            {
                                this.Character.TotalGold += 1000;
                                this.Character.TotalGold -= 800;
                            }
                            if (Kayangel2)
                            {
                                this.Character.TotalGold += 1000;
                                this.Character.TotalGold -= 800;
                            }
                            if (Kayangel3)
                            {
                                this.Character.TotalGold += 1500;
                                this.Character.TotalGold -= 1200;
                            }
                            if (Kayangel4)
                            {
                                this.Character.TotalGold += 2000;
                                this.Character.TotalGold -= 1700;
                            }
                        }
                        else
                        {
                            if (Kayangel1)
                            {
                                this.Character.TotalGold -= 1000;
                                this.Character.TotalGold += 800;
                            }
                            if (Kayangel2)
                            {
                                this.Character.TotalGold -= 1000;
                                this.Character.TotalGold += 800;
                            }
                            if (Kayangel3)
                            {
                                this.Character.TotalGold -= 1500;
                                this.Character.TotalGold += 1200;
                            }
                            if (Kayangel4)
                            {
                                this.Character.TotalGold -= 2000;
                                this.Character.TotalGold += 1700;
                            }
                        }
                    }

                    // Extra costs are refunded while _iskayangelHard still holds the old mode, so
                    // each refund equals what was charged. Example: from normal, gate 1 gives back
                    // 600 here and is charged 700 again after the switch, a net -100.
                    if (this.Kayangel1 && this.KayangelGoldPlus1)
                    {
                        kayangel1Gold = true;
                        this.KayangelGoldPlus1 = false;
                    }
                    if (this.Kayangel2 && this.KayangelGoldPlus2)
                    {
                        kayangel2Gold = true;
                        this.KayangelGoldPlus2 = false;
                    }
                    if (this.Kayangel3 && this.KayangelGoldPlus3)
                    {
                        kayangel3Gold = true;
                        this.KayangelGoldPlus3 = false;
                    }
                    if (this.Kayangel4 && this.KayangelGoldPlus4)
                    {
                        kayangel4Gold = true;
                        this.KayangelGoldPlus4 = false;
                    }

                    // Commit the new mode between the refund and the re-charge, so the re-charge
                    // below prices each extra cost under the new difficulty.
                    _iskayangelHard = value;


                    // Re-apply only the extra costs that were on before the switch, now at the new
                    // mode's price.
                    if (Kayangel1 & kayangel1Gold)
                    {
                        this.KayangelGoldPlus1 = true;
                    }
                    if (Kayangel2 & kayangel2Gold)
                    {
                        this.KayangelGoldPlus2 = true;
                    }
                    if (Kayangel3 & kayangel3Gold)
                    {
                        this.KayangelGoldPlus3 = true;
                    }
                    if (Kayangel4 & kayangel4Gold)
                    {
                        this.KayangelGoldPlus4 = true;
                    }

                    // Persist once after all TotalGold adjustments, on top of the saves each
                    // GoldPlus setter already made.
                    Database.UpdateCharacter(Character);
                    OnPropertyChanged(nameof(IsKayangelHard));
                }
            }
        }
        /// <summary>
        /// IvoryTower version of IsKayangelHard, with the same three phases: shift the rewards,
        /// refund the extra costs under the old mode, then switch and re-charge them.
        /// </summary>
        public bool IsTowerHard
        {
            get
            {
                return _isTowerHard;
            }
            set
            {
                if(_isTowerHard != value)
                {
                    bool ivoryTower1Gold = false;
                    bool ivoryTower2Gold = false;
                    bool ivoryTower3Gold = false;
                    bool ivoryTower4Gold = false;

                    // Per cleared gate, the reward difference between hard and normal is 250, 500,
                    // 1000 and 1750 for gates 1 to 4. Moving to hard with all four cleared adds
                    // 3500.
                    if (this.Character.IsGoldCheck && this.Character.HomeWork.Weekly.Abyss.IvoryTowerGoldCheck)
                    {
                        if (value)
                        {
                            if (IvoryTower1)
                            {
                                this.Character.TotalGold += 1500;
                                this.Character.TotalGold -= 1250;
                            }
                            if (IvoryTower2)
                            {
                                this.Character.TotalGold += 2000;
                                this.Character.TotalGold -= 1500;
                            }
                            if (IvoryTower3)
                            {
                                this.Character.TotalGold += 3000;
                                this.Character.TotalGold -= 2000;
                            }
                            if (IvoryTower4)
                            {
                                this.Character.TotalGold += 4500;
                                this.Character.TotalGold -= 2750;
                            }
                        }
                        else
                        {
                            if (IvoryTower1)
                            {
                                this.Character.TotalGold -= 1500;
                                this.Character.TotalGold += 1250;
                            }
                            if (IvoryTower2)
                            {
                                this.Character.TotalGold -= 2000;
                                this.Character.TotalGold += 1500;
                            }
                            if (IvoryTower3)
                            {
                                this.Character.TotalGold -= 3000;
                                this.Character.TotalGold += 2000;
                            }
                            if (IvoryTower4)
                            {
                                this.Character.TotalGold -= 4500;
                                this.Character.TotalGold += 2750;
                            }
                        }
                    }

                    // Refund while IsTowerHard still reports the old mode. Example: gate 4 from
                    // normal to hard gives back 1100 and is charged 2000 again afterwards.
                    if (this.IvoryTower1 && this.IvoryTowerGoldPlus1)
                    {
                        ivoryTower1Gold = true;
                        this.IvoryTowerGoldPlus1 = false;
                    }
                    if (this.IvoryTower2 && this.IvoryTowerGoldPlus2)
                    {
                        ivoryTower2Gold = true;
                        this.IvoryTowerGoldPlus2 = false;
                    }
                    if (this.IvoryTower3 && this.IvoryTowerGoldPlus3)
                    {
                        ivoryTower3Gold = true;
                        this.IvoryTowerGoldPlus3 = false;
                    }
                    if (this.IvoryTower4 && this.IvoryTowerGoldPlus4)
                    {
                        ivoryTower4Gold = true;
                        this.IvoryTowerGoldPlus4 = false;
                    }

                    // The new difficulty must be set before the re-charge so the GoldPlus setters
                    // see it.
                    _isTowerHard = value;

                    if (IvoryTower1 & ivoryTower1Gold)
                    {
                        this.IvoryTowerGoldPlus1 = true;
                    }
                    if (IvoryTower2 & ivoryTower2Gold)
                    {
                        this.IvoryTowerGoldPlus2 = true;
                    }
                    if (IvoryTower3 & ivoryTower3Gold)
                    {
                        this.IvoryTowerGoldPlus3 = true;
                    }
                    if (IvoryTower4 & ivoryTower4Gold)
                    {
                        this.IvoryTowerGoldPlus4 = true;
                    }
                    
                    Database.UpdateCharacter(Character);
                    OnPropertyChanged(nameof(IsTowerHard));
                }
            }
        }
        /// <summary>
        /// Turning the tower gold check on or off counts or uncounts the rewards for gates already
        /// cleared (types 2 to 5), and also moves TopContentsGoldCnt by one. Both changes happen
        /// only while Character.IsGoldCheck is set. The flag itself is stored and saved either way.
        /// </summary>
        public bool IvoryTowerGoldCheck { get { return _ivoryTowerGoldCheck; } set { if (_ivoryTowerGoldCheck != value) { _ivoryTowerGoldCheck = value; if (this.Character.IsGoldCheck) { if (value) { this.Character.TopContentsGoldCnt++; if (IvoryTower1) { ComputedGold(2); } if (IvoryTower2) { ComputedGold(3); } if (IvoryTower3) { ComputedGold(4); } if (IvoryTower4) { ComputedGold(5); } } else { this.Character.TopContentsGoldCnt--; if (IvoryTower1) { ComputedInvGold(2); } if (IvoryTower2) { ComputedInvGold(3); } if (IvoryTower3) { ComputedInvGold(4); } if (IvoryTower4) { ComputedInvGold(5); } } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(IvoryTowerGoldCheck)); } } }
        /// <summary>
        /// Kayangel counterpart of IvoryTowerGoldCheck, using types 6 to 9 and the same
        /// TopContentsGoldCnt counter.
        /// </summary>
        public bool KayangelGoldCheck { get { return _kayangelGoldCheck; } set { if (_kayangelGoldCheck != value) { _kayangelGoldCheck = value; if (this.Character.IsGoldCheck) { if (value) { this.Character.TopContentsGoldCnt++; if (Kayangel1) { ComputedGold(6); } if (Kayangel2) { ComputedGold(7); } if (Kayangel3) { ComputedGold(8); } if (Kayangel4) { ComputedGold(9); } } else { this.Character.TopContentsGoldCnt--; if (Kayangel1) { ComputedInvGold(6); } if (Kayangel2) { ComputedInvGold(7); } if (Kayangel3) { ComputedInvGold(8); } if (Kayangel4) { ComputedInvGold(9); } } } Database.UpdateCharacter(this.Character); OnPropertyChanged(nameof(KayangelGoldCheck)); } } }
        /// <summary>
        /// Only drives the _complete[0] badge. Complete = Complete reassigns the same list so
        /// PropertyChanged fires after the element change.
        /// </summary>
        public bool CardSix { get { return _cardSix; } set { _cardSix = value; if (value) { _complete[0] = Visibility.Visible; } else { _complete[0] = Visibility.Hidden; } Complete = Complete; OnPropertyChanged(nameof(CardSix)); Database.UpdateCharacter(Character); } }
        /// <summary>
        /// Adds or removes the type 0 reward when Character.IsGoldCheck is set. That reward is
        /// nonzero only for levels 1325 up to but not including 1415, so outside that band toggling
        /// changes only the badge.
        /// </summary>
        public bool CardTwo { get { return _cardTwo; } set { _cardTwo = value; if (value) { if (this.Character.IsGoldCheck) { ComputedGold(0); } _complete[1] = Visibility.Visible; } else { if (this.Character.IsGoldCheck) { ComputedInvGold(0); } _complete[1] = Visibility.Hidden; } Complete = Complete; OnPropertyChanged(nameof(CardTwo)); Database.UpdateCharacter(Character); } }
        /// <summary>
        /// Gate 1 is the base of the prefix. Clearing it unclears every later gate, and those
        /// setters remove their own rewards and extra costs first.
        /// </summary>
        public bool Kayangel1
        {
            get { return _kayangel1; }
            set
            {
                // Cascade from the highest gates down. Kayangel2 = false already turns off 3 and 4
                // inside its own setter, so the later checks here find them false and skip them.
                if (!value)
                {
                    if (Kayangel2)
                    {
                        Kayangel2 = false;
                    }
                    if (Kayangel3)
                    {
                        Kayangel3 = false;
                    }
                    if (Kayangel4)
                    {
                        Kayangel4 = false;
                    }
                    // Remove the gate 1 reward before clearing its extra cost, so each piece is
                    // undone once. Both use the difficulty as it stands now.
                    if (this.Character.IsGoldCheck && this.KayangelGoldCheck)
                    {
                        ComputedInvGold(6);
                    }
                    if (this.KayangelGoldPlus1)
                    {
                        this.KayangelGoldPlus1 = false;
                    }
                    // Unclearing gate 1 also drops any Kayangel bus charge: through
                    // KayangelBusGold, the previous amount goes back into TotalGold.
                    this.KayangelBusGold = 0;
                }
                else
                {
                    // Clearing gate 1 never cascades, because it has no earlier gates.
                    if (this.Character.IsGoldCheck && this.KayangelGoldCheck)
                    {
                        ComputedGold(6);
                    }
                }
                // The backing field is written after the cascade, so recursive setters that read
                // Kayangel1 during the cascade still see the old value.
                _kayangel1 = value;
                OnPropertyChanged(nameof(Kayangel1));
                Database.UpdateCharacter(Character);
            }
        }
        /// <summary>
        /// Setting gate 2 pulls gate 1 on; clearing it pushes gates 3 and 4 off. The gold for gate
        /// 2 itself is counted or removed first.
        /// </summary>
        public bool Kayangel2
        {
            get { return _kayangel2; }
            set
            {
                if (value)
                {
                    if (this.Character.IsGoldCheck && this.KayangelGoldCheck)
                    {
                        ComputedGold(7);
                    }
                    // Kayangel1 = true here adds gate 1's reward through its own setter, so
                    // turning on gate 2 from nothing adds the gold for both gates.
                    if (!this.Kayangel1)
                    {
                        Kayangel1 = true;
                    }
                }
                else
                {
                    if (this.Character.IsGoldCheck && this.KayangelGoldCheck)
                    {
                        ComputedInvGold(7);
                    }
                    // Unclearing gate 2 leaves gate 1 and the bus charge alone; only the gate 1
                    // setter resets bus gold.
                    if (Kayangel3)
                    {
                        Kayangel3 = false;
                    }
                    if (Kayangel4)
                    {
                        Kayangel4 = false;
                    }
                    if (this.KayangelGoldPlus2)
                    {
                        this.KayangelGoldPlus2 = false;
                    }
                }
                _kayangel2 = value;
                OnPropertyChanged(nameof(Kayangel2));
                Database.UpdateCharacter(Character);
            }
        }
        /// <summary>
        /// Same pattern as Kayangel2, one gate higher. Setting it true turns gates 1 and 2 on in
        /// ascending order, and setting it false turns gate 4 off and refunds the gate 3 extra
        /// cost.
        /// </summary>
        public bool Kayangel3
        {
            get { return _kayangel3; }
            set
            {
                if (value)
                {
                    if (this.Character.IsGoldCheck && this.KayangelGoldCheck)
                    {
                        ComputedGold(8);
                    }
                    if (!this.Kayangel1)
                    {
                        Kayangel1 = true;
                    }
                    if (!this.Kayangel2)
                    {
                        Kayangel2 = true;
                    }
                }
                else
                {
                    if (this.Character.IsGoldCheck && this.KayangelGoldCheck)
                    {
                        ComputedInvGold(8);
                    }
                    if (Kayangel4)
                    {
                        Kayangel4 = false;
                    }
                    if (this.KayangelGoldPlus3)
                    {
                        this.KayangelGoldPlus3 = false;
                    }
                }
                _kayangel3 = value;
                OnPropertyChanged(nameof(Kayangel3));
                Database.UpdateCharacter(Character);
            }
        }
        /// <summary>
        /// Final Kayangel gate. Besides the reward and the cascade, it drives _complete[2] and
        /// _invComplete[0], the section's completion badges.
        /// </summary>
        public bool Kayangel4
        {
            get { return _kayangel4; }
            set
            {
                // Earlier gates are filled in before this gate's own reward is counted. Example:
                // from nothing on normal with the gold check on, gates 1 to 3 add 800 + 800 +
                // 1200, and this gate then adds 1700.
                if (value)
                {
                    if (!this.Kayangel1)
                    {
                        Kayangel1 = true;
                    }
                    if (!this.Kayangel2)
                    {
                        Kayangel2 = true;
                    }
                    if (!this.Kayangel3)
                    {
                        Kayangel3 = true;
                    }
                }
                // The badges are flipped in opposite directions, so exactly one of _complete[2]
                // and _invComplete[0] is Visible.
                if (value)
                {
                    if (this.Character.IsGoldCheck && this.KayangelGoldCheck)
                    {
                        ComputedGold(9);
                    }
                    _complete[2] = Visibility.Visible;
                    _invComplete[0] = Visibility.Hidden;
                }
                else
                {
                    if (this.Character.IsGoldCheck && this.KayangelGoldCheck)
                    {
                        ComputedInvGold(9);
                    }
                    _complete[2] = Visibility.Hidden;
                    _invComplete[0] = Visibility.Visible;
                    if (this.KayangelGoldPlus4)
                    {
                        this.KayangelGoldPlus4 = false;
                    }
                }
                _kayangel4 = value;
                // Both lists were changed in place; reassigning each to itself raises
                // PropertyChanged for InvComplete and Complete.
                InvComplete = InvComplete;
                Complete = Complete;
                OnPropertyChanged(nameof(Kayangel4));
                Database.UpdateCharacter(Character);
            }
        }

        /// <summary>
        /// IvoryTower version of Kayangel1: clearing gate 1 unclears gates 2 to 4, removes the type
        /// 2 reward, refunds the gate 1 extra cost and resets IvoryTowerBusGold to 0.
        /// </summary>
        public bool IvoryTower1
        {
            get { return _ivoryTower1; }
            set
            {
                if (!value)
                {
                    if (IvoryTower2)
                    {
                        IvoryTower2 = false;
                    }
                    if (IvoryTower3)
                    {
                        IvoryTower3 = false;
                    }
                    if (IvoryTower4)
                    {
                        IvoryTower4 = false;
                    }
                    if (this.Character.IsGoldCheck && this.IvoryTowerGoldCheck)
                    {
                        ComputedInvGold(2);
                    }
                    if (this.IvoryTowerGoldPlus1)
                    {
                        this.IvoryTowerGoldPlus1 = false;
                    }
                    // Setting the bus amount to 0 returns the previously charged bus gold to
                    // TotalGold through the add-back in IvoryTowerBusGold.
                    this.IvoryTowerBusGold = 0;
                }
                else
                {
                    if (this.Character.IsGoldCheck && this.IvoryTowerGoldCheck)
                    {
                        ComputedGold(2);
                    }
                }
                _ivoryTower1 = value;
                OnPropertyChanged(nameof(IvoryTower1));
                Database.UpdateCharacter(Character);
            }
        }
        /// <summary>
        /// Gate 2 reward is type 3; turning the gate on also turns gate 1 on, which adds that
        /// gate's reward too.
        /// </summary>
        public bool IvoryTower2
        {
            get { return _ivoryTower2; }
            set
            {
                if (value)
                {
                    if (this.Character.IsGoldCheck && this.IvoryTowerGoldCheck)
                    {
                        ComputedGold(3);
                    }
                    if (!this.IvoryTower1)
                    {
                        IvoryTower1 = true;
                    }
                }
                else
                {
                    if (this.Character.IsGoldCheck && this.IvoryTowerGoldCheck)
                    {
                        ComputedInvGold(3);
                    }
                    if (IvoryTower3)
                    {
                        IvoryTower3 = false;
                    }
                    if (IvoryTower4)
                    {
                        IvoryTower4 = false;
                    }
                    if (this.IvoryTowerGoldPlus2)
                    {
                        this.IvoryTowerGoldPlus2 = false;
                    }
                }
                _ivoryTower2 = value;
                OnPropertyChanged(nameof(IvoryTower2));
                Database.UpdateCharacter(Character);
            }
        }
        /// <summary>
        /// Gate 3 reward is type 4, 3000 on hard and 2000 on normal. Turning it on back-fills gates
        /// 1 and 2, and turning it off drops gate 4 and the gate 3 extra cost.
        /// </summary>
        public bool IvoryTower3
        {
            get { return _ivoryTower3; }
            set
            {
                if (value)
                {
                    if (this.Character.IsGoldCheck && this.IvoryTowerGoldCheck)
                    {
                        ComputedGold(4);
                    }
                    if (!this.IvoryTower1)
                    {
                        IvoryTower1 = true;
                    }
                    if (!this.IvoryTower2)
                    {
                        IvoryTower2 = true;
                    }
                }
                else
                {
                    if (this.Character.IsGoldCheck && this.IvoryTowerGoldCheck)
                    {
                        ComputedInvGold(4);
                    }
                    if (IvoryTower4)
                    {
                        IvoryTower4 = false;
                    }
                    if (this.IvoryTowerGoldPlus3)
                    {
                        this.IvoryTowerGoldPlus3 = false;
                    }
                }
                _ivoryTower3 = value;
                OnPropertyChanged(nameof(IvoryTower3));
                Database.UpdateCharacter(Character);
            }
        }
        /// <summary>
        /// Final IvoryTower gate. Its type 5 reward and its badges _complete[3] and _invComplete[1]
        /// follow the same pattern as Kayangel4.
        /// </summary>
        public bool IvoryTower4
        {
            get { return _ivoryTower4; }
            set
            {
                if (value)
                {
                    if (!this.IvoryTower1)
                    {
                        IvoryTower1 = true;
                    }
                    if (!this.IvoryTower2)
                    {
                        IvoryTower2 = true;
                    }
                    if (!this.IvoryTower3)
                    {
                        IvoryTower3 = true;
                    }
                }
                if (value)
                {
                    if (this.Character.IsGoldCheck && this.IvoryTowerGoldCheck)
                    {
                        ComputedGold(5);
                    }
                    _complete[3] = Visibility.Visible;
                    _invComplete[1] = Visibility.Hidden;
                }
                else
                {
                    if (this.Character.IsGoldCheck && this.IvoryTowerGoldCheck)
                    {
                        ComputedInvGold(5);
                    }
                    _complete[3] = Visibility.Hidden;
                    _invComplete[1] = Visibility.Visible;
                    if (this.IvoryTowerGoldPlus4)
                    {
                        this.IvoryTowerGoldPlus4 = false;
                    }
                }
                _ivoryTower4 = value;
                InvComplete = InvComplete;
                Complete = Complete;
                OnPropertyChanged(nameof(IvoryTower4));
                Database.UpdateCharacter(Character);
            }
        }
        /// <summary>
        /// UI enable flag for the IvoryTower section. Like EnableKayangel it is not saved or used
        /// in any gold calculation here.
        /// </summary>
        public bool EnableIvoryTower { get { return _enableIvoryTower; } set { _enableIvoryTower = value; OnPropertyChanged(nameof(EnableIvoryTower)); } }
        /// <summary>
        /// The type 1 reward is counted only below level 1475, so at higher levels toggling Argos
        /// changes only the _complete[4] badge.
        /// </summary>
        public bool Argos { get { return _argos; } set { _argos = value; if (value) { if (this.Character.IsGoldCheck) { ComputedGold(1); } _complete[4] = Visibility.Visible; } else { if (this.Character.IsGoldCheck) { ComputedInvGold(1); } _complete[4] = Visibility.Hidden; } Complete = Complete; OnPropertyChanged(nameof(Argos)); Database.UpdateCharacter(Character); } }
        /// <summary>
        /// Bound list of badge visibilities. Setters mostly mutate _complete and then assign it
        /// back here purely to notify.
        /// </summary>
        public List<Visibility> Complete { get { return _complete; } set { _complete = value; OnPropertyChanged(nameof(Complete)); } }
        public List<Visibility> InvComplete { get { return _invComplete; } set { _invComplete = value; OnPropertyChanged(nameof(InvComplete)); } }
        /// <summary>
        /// Bus amounts currently charged: index 0 Kayangel, index 1 IvoryTower. These are kept so
        /// the next set can refund them.
        /// </summary>
        private List<int> _busGold = new List<int> { 0, 0 };
        /// <summary>
        /// Shared mutable character; every gold change and every save goes through this reference.
        /// </summary>
        private Character Character;
        public Abyss(Character character)
        {
            this.Character = character;
        }

        /// <summary>
        /// Derives availability and difficulty from item level. It only ever sets flags to true, so
        /// a lower level never disables or downgrades anything here. Example: 1610 enables both
        /// raids and Kayangel hard but leaves the tower mode unchanged, while 1560 only enables
        /// Kayangel.
        /// </summary>
        public void CheckLevel(float level)
        {
            // Because these calls go through the difficulty setters, a change from normal to hard
            // here also rebalances gold for gates already cleared.
            if (level >= 1600)
            {
                EnableKayangel = true;
                EnableIvoryTower = true;
                IsKayangelHard = true;
                if (level >= 1620)
                {
                    IsTowerHard = true;
                }
            }
            else if (level >= 1580)
            {
                EnableKayangel = true;
                IsKayangelHard = true;
            }
            else if (level >= 1540)
            {
                EnableKayangel = true;
            }
        }

        /// <summary>
        /// Adds one reward to TotalGold, chosen by type. 0 and 1 are level-gated fixed amounts, 2
        /// to 5 are IvoryTower gates and 6 to 9 are Kayangel gates, priced by the current
        /// difficulty. Any other type adds nothing.
        /// </summary>
        public void ComputedGold(int type)
        {
            // The level is read at call time. A remove for types 0 or 1 therefore cancels the
            // earlier add only if the level is still in the same band.
            var characterLevel = this.Character.Level;
            // The band runs from 1325 up to but not including 1415: level 1400 earns 300 and 1415
            // earns nothing.
            if (type == 0)
            {
                //전정
                if (characterLevel >= 1325 && characterLevel < 1415)
                {
                    this.Character.TotalGold += 300;
                }
            }
            else if (type == 1)
            {
                //아르고
                if (characterLevel < 1475)
                {
                    this.Character.TotalGold += 1000;
                }
            }
            else if (type == 2)
            {
                //상아탑1
                if (this.IsTowerHard)
                {
                    this.Character.TotalGold += 1500;
                }
                else
                {
                    this.Character.TotalGold += 1250;
                }
            }
            else if (type == 3)
            {
                //상아탑2
                if (this.IsTowerHard)
                {
                    this.Character.TotalGold += 2000;
                }
                else
                {
                    this.Character.TotalGold += 1500;
                }
            }
            else if (type == 4)
            {
                //상아탑3
                if (this.IsTowerHard)
                {
                    this.Character.TotalGold += 3000;
                }
                else
                {
                    this.Character.TotalGold += 2000;
                }
            }
            else if (type == 5)
            {
                //상아탑4
                if (this.IsTowerHard)
                {
                    this.Character.TotalGold += 4500;
                }
                else
                {
                    this.Character.TotalGold += 2750;
                }
            }
            else if (type == 6)
            {
                //카양겔1
                if (this.IsKayangelHard)
                {
                    this.Character.TotalGold += 1000;
                }
                else
                {
                    this.Character.TotalGold += 800;
                }
            }
            else if (type == 7)
            {
                //카양겔2
                if (this.IsKayangelHard)
                {
                    this.Character.TotalGold += 1000;
                }
                else
                {
                    this.Character.TotalGold += 800;
                }
            }
            else if (type == 8)
            {
                //카양겔3
                if (this.IsKayangelHard)
                {
                    this.Character.TotalGold += 1500;
                }
                else
                {
                    this.Character.TotalGold += 1200;
                }
            }
            else if (type == 9)
            {
                //카양겔4
                if (this.IsKayangelHard)
                {
                    this.Character.TotalGold += 2000;
                }
                else
                {
                    this.Character.TotalGold += 1700;
                }
            }
            return;
        }

        /// <summary>
        /// Exact inverse of ComputedGold, with the same type codes, bands and difficulty tables. A
        /// matching add and remove cancel out when the level and difficulty have not changed in
        /// between, and the difficulty setters keep that pairing valid across mode switches.
        /// </summary>
        public void ComputedInvGold(int type)
        {
            // Level-gated types 0 and 1 subtract only when the current level falls in their band,
            // mirroring the checks in ComputedGold.
            var characterLevel = this.Character.Level;
            if (type == 0)
            {
                //전정
                if (characterLevel >= 1325 && characterLevel < 1415)
                {
                    this.Character.TotalGold -= 300;
                }
            }
            else if (type == 1)
            {
                //아르고
                if (characterLevel < 1475)
                {
                    this.Character.TotalGold -= 1000;
                }
            }
            else if (type == 2)
            {
                //상아탑1
                if (this.IsTowerHard)
                {
                    this.Character.TotalGold -= 1500;
                }
                else
                {
                    this.Character.TotalGold -= 1250;
                }
            }
            else if (type == 3)
            {
                //상아탑2
                if (this.IsTowerHard)
                {
                    this.Character.TotalGold -= 2000;
                }
                else
                {
                    this.Character.TotalGold -= 1500;
                }
            }
            else if (type == 4)
            {
                //상아탑3
                if (this.IsTowerHard)
                {
                    this.Character.TotalGold -= 3000;
                }
                else
                {
                    this.Character.TotalGold -= 2000;
                }
            }
            else if (type == 5)
            {
                //상아탑4
                if (this.IsTowerHard)
                {
                    this.Character.TotalGold -= 4500;
                }
                else
                {
                    this.Character.TotalGold -= 2750;
                }
            }
            else if (type == 6)
            {
                //카양겔1
                if (this.IsKayangelHard)
                {
                    this.Character.TotalGold -= 1000;
                }
                else
                {
                    this.Character.TotalGold -= 800;
                }
            }
            else if (type == 7)
            {
                //카양겔2
                if (this.IsKayangelHard)
                {
                    this.Character.TotalGold -= 1000;
                }
                else
                {
                    this.Character.TotalGold -= 800;
                }
            }
            else if (type == 8)
            {
                //카양겔3
                if (this.IsKayangelHard)
                {
                    this.Character.TotalGold -= 1500;
                }
                else
                {
                    this.Character.TotalGold -= 1200;
                }
            }
            else if (type == 9)
            {
                //카양겔4
                if (this.IsKayangelHard)
                {
                    this.Character.TotalGold -= 2000;
                }
                else
                {
                    this.Character.TotalGold -= 1700;
                }
            }
            return;
        }
    }
}
