using System;
using System.Collections;
using System.Linq;
using System.Reactive.Subjects;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// One item of a dungeon run, in the bag or on the floor: its master, its instance id and
    /// Value (the count of a stack or a wand, the correction of a weapon or shield, the enemy
    /// image of a monster crystal), its bonus ability, curse and identification.
    /// An unidentified item shows an alias (weapons and shields their bare name); an item
    /// identified indirectly (its kind became known) shows its name without Value.
    /// </summary>
    public class DungeonItem
    {
        /// <summary> The highest correction a weapon or shield can be raised to. </summary>
        public const int MaxStrengthCorrection = 99;

        readonly Item _item;
        readonly Subject<int> _valueChanged = new Subject<int>();
        ItemIdentificationState _identificationState;
        SkillBase _skill;

        public DungeonItem(Item item, ItemMaster master, bool isIdentified)
        {
            _item = item;
            Master = master;
            _identificationState = isIdentified ? ItemIdentificationState.IdentifiedDirectly : ItemIdentificationState.Unidentified;
        }

        public int Id { get { return _item.Id; } }
        public int MasterId { get { return Master.Id; } }
        public ItemMaster Master { get; private set; }
        public ItemCategoryType Type { get { return Master.Type; } }
        public SkillType SkillId { get { return Master.SkillId; } }
        public int ImageId { get { return Master.ImageId; } }
        public int Order { get { return Master.Order; } }
        public int Strength { get { return Master.Strength; } }
        public int Value { get { return _item.Value; } }
        public IObservable<int> ValueChanged { get { return _valueChanged; } }
        public BonusAbility BonusAbility { get { return _item.BonusAbility; } }
        public bool IsCursed { get { return _item.IsCursed; } }
        public bool IsUnidentified { get { return _identificationState == ItemIdentificationState.Unidentified; } }

        /// <summary> The enemy hidden in this item, if it is a mimic. </summary>
        public int? MimicEnemyId { get; private set; }

        public bool IsWeapon { get { return Type == ItemCategoryType.Weapon; } }
        public bool IsShield { get { return Type == ItemCategoryType.Shield; } }
        public bool IsArrow { get { return Type == ItemCategoryType.Arrow; } }
        public bool IsAccessory { get { return Type == ItemCategoryType.Accessory; } }
        public bool IsWand { get { return Type == ItemCategoryType.Wand; } }
        public bool IsPotion { get { return Type == ItemCategoryType.Potion; } }
        public bool IsFood { get { return Type == ItemCategoryType.Food; } }
        public bool IsGold { get { return Type == ItemCategoryType.Gold; } }
        public bool IsCrystal { get { return Type == ItemCategoryType.Crystal; } }

        /// <summary>
        /// The name with Value, whatever the player knows.
        /// </summary>
        public string TrueName { get { return Master.GetDisplayName(Value); } }

        public string DisplayName
        {
            get
            {
                switch (_identificationState)
                {
                    case ItemIdentificationState.IdentifiedDirectly:
                        return TrueName;
                    case ItemIdentificationState.IdentifiedIndirectly:
                        return Master.GetDisplayName();
                    default:
                        var aliasFormat = GetAliasFormat();
                        return aliasFormat != null
                            ? string.Format(aliasFormat, TermDefinition.Common.Unidentified)
                            : Master.GetDisplayName();
                }
            }
        }

        public string Desc { get { return IsUnidentified ? TermDefinition.Common.Unidentified : Master.Description; } }

        /// <summary>
        /// The master's abilities, then the bonus ability.
        /// </summary>
        public Ability[] Abilities
        {
            get
            {
                var abilities = Master.Abilities ?? new Ability[0];
                return BonusAbility != null && BonusAbility.Ability != null
                    ? abilities.Concat(new[] { BonusAbility.Ability }).ToArray()
                    : abilities;
            }
        }

        public bool HasAbility(AbilityType abilityType)
        {
            return Abilities.Any(e => e.Id == abilityType);
        }

        public bool HasAnySkill { get { return SkillId != SkillType.None; } }

        public bool HasSkill(SkillType skillType)
        {
            return SkillId == skillType;
        }

        SkillBase Skill
        {
            get
            {
                return _skill ?? (_skill = SkillFactory.Create(Master.Skill, new SkillOwner(SkillOwnerType.Item, SkillId, itemMaster: Master)));
            }
        }

        public bool IsEscape { get { return Skill.IsEscape; } }
        public SkillEscapeDungeonType EscapeType { get { return Skill.EscapeType; } }
        public bool ShouldDisplayWandHitEffect { get { return Skill.ShouldDisplayWandHitEffect; } }

        public IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Skill.Use(sender, sys);
        }

        public IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            return Skill.Use(sender, targetItem, sys);
        }

        public IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Skill.Hit(sender, target, sys);
        }

        public IEnumerator Hit(CharacterBase sender, Loc target, MainSystem sys)
        {
            return Skill.Hit(sender, target, sys);
        }

        /// <summary>
        /// The coloured name for the message log.
        /// </summary>
        public string MessageItemName()
        {
            return this.GetDungeonItemName();
        }

        public void IncreaseValue(int delta)
        {
            SetValue(Value + delta);
        }

        public void DecreaseValue(int delta)
        {
            SetValue(Value - delta);
        }

        /// <summary>
        /// Splits one off this stack (which keeps the rest) as a new item.
        /// </summary>
        public DungeonItem RemoveOne()
        {
            DecreaseValue(1);
            var one = DungeonItemFactory.CreateWithValue(Master, 1, BonusAbility, ItemIdentificationType.None);
            one._identificationState = _identificationState;
            if (IsCursed)
            {
                one.SetCurse();
            }
            return one;
        }

        public bool CanUpgradeStrength()
        {
            return (IsWeapon || IsShield) && Value < MaxStrengthCorrection;
        }

        /// <summary>
        /// Raises the correction by delta, up to MaxStrengthCorrection; false when it could not
        /// rise.
        /// </summary>
        public bool UpgradeStrength(int delta)
        {
            if (!CanUpgradeStrength() || delta <= 0)
            {
                return false;
            }
            SetValue(Math.Min(MaxStrengthCorrection, Value + delta));
            return true;
        }

        /// <summary>
        /// Lowers the correction by delta, not below lowerLimit; false when it is already there.
        /// </summary>
        public bool DowngradeStrength(int delta, int lowerLimit)
        {
            if (Value <= lowerLimit || delta <= 0)
            {
                return false;
            }
            SetValue(Math.Max(lowerLimit, Value - delta));
            return true;
        }

        /// <summary>
        /// Brings a negative correction back to 0.
        /// </summary>
        public void Repair()
        {
            if (Value < 0)
            {
                SetValue(0);
            }
        }

        public void SetCurse()
        {
            _item.IsCursed = true;
        }

        public void RemoveCurse()
        {
            _item.IsCursed = false;
        }

        public void IdentifyDirectly()
        {
            _identificationState = ItemIdentificationState.IdentifiedDirectly;
        }

        /// <summary>
        /// The kind becomes known; an item already identified directly stays so.
        /// </summary>
        public void IdentifyIndirectly()
        {
            if (IsUnidentified)
            {
                _identificationState = ItemIdentificationState.IdentifiedIndirectly;
            }
        }

        public void SetBonusAbility(BonusAbility bonusAbility)
        {
            _item.BonusAbility = bonusAbility;
        }

        public void SetMimic(int enemyMasterId)
        {
            MimicEnemyId = enemyMasterId;
        }

        public Item ToItem()
        {
            return new Item(Id, MasterId, Value, BonusAbility, IsCursed);
        }

        public ItemInterruptionData ToInterruptionData()
        {
            return new ItemInterruptionData(ToItem());
        }

        void SetValue(int value)
        {
            if (_item.Value == value)
            {
                return;
            }
            _item.Value = value;
            _valueChanged.OnNext(value);
        }

        string GetAliasFormat()
        {
            switch (Type)
            {
                case ItemCategoryType.Accessory: return TermDefinition.DungeonPage.AliasOfAccessoryFormat;
                case ItemCategoryType.Magic: return TermDefinition.DungeonPage.AliasOfMagicFormat;
                case ItemCategoryType.Potion: return TermDefinition.DungeonPage.AliasOfPotionFormat;
                case ItemCategoryType.Wand: return TermDefinition.DungeonPage.AliasOfWandFormat;
                default: return null;
            }
        }
    }
}
