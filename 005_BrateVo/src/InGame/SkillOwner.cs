/*
 * Records where a skill came from and turns that into a DamageCause. It holds an owner type, the
 * skill id, and optional enemy, item or trap master data. ToDamageCause combines three derived
 * values. The cause type comes from the owner type and, for items, the item's category. The
 * display name comes from the matching master, and the cause attribute comes from the skill id.
 * The masters are set only through the constructor.
 */
using System;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillOwner
    {
        /// <summary>
        /// Only the master that matches skillOwnerType is read later, so the others may stay null.
        /// CauseType reads ItemMaster.Type for Item owners, so an Item owner needs a non-null
        /// ItemMaster there.
        /// </summary>
        public SkillOwner(
            SkillOwnerType skillOwnerType,
            SkillType skillId,
            EnemyMaster enemyMaster = null, 
            ItemMaster itemMaster = null,
            TrapMaster trapMaster = null)
        {
            SkillOwnerType = skillOwnerType;
            SkillId = skillId;
            EnemyMaster = enemyMaster;
            ItemMaster = itemMaster;
            TrapMaster = trapMaster;
        }

        public SkillOwnerType SkillOwnerType
        {
            get;
            private set;
        }

        /// <summary>
        /// スキル識別値
        /// </summary>
        SkillType SkillId
        {
            get;
            set;
        }

        /// <summary>
        /// 敵マスタ
        /// </summary>
        EnemyMaster EnemyMaster
        {
            get;
            set;
        }

        /// <summary>
        /// アイテムマスタ
        /// </summary>
        ItemMaster ItemMaster
        {
            get;
            set;
        }

        /// <summary>
        /// 罠マスタ
        /// </summary>
        TrapMaster TrapMaster
        {
            get;
            set;
        }

        /// <summary>
        /// Maps the owner to a cause category. Item owners map by item category; for example,
        /// Medicine gives ItemPotion, Stick gives ItemWand and WeaponStart gives ItemWeapon. A
        /// category outside the ten listed fails the assertion and falls back to ItemWeapon. An
        /// unknown owner type falls back to Enemy.
        /// </summary>
        public CauseType CauseType
        {
            get
            {
                switch (SkillOwnerType)
                {
                    case SkillOwnerType.Enemy:
                        return CauseType.Enemy;

                    case SkillOwnerType.Item:
                        {
                            switch (ItemMaster.Type)
                            {
                                case ItemCategoryType.Gold:
                                    return CauseType.ItemGold;

                                case ItemCategoryType.Magic:
                                    return CauseType.ItemMagic;

                                case ItemCategoryType.Medicine:
                                    return CauseType.ItemPotion;

                                case ItemCategoryType.Stick:
                                    return CauseType.ItemWand;

                                case ItemCategoryType.Food:
                                    return CauseType.ItemFood;

                                case ItemCategoryType.WeaponStart:
                                    return CauseType.ItemWeapon;

                                case ItemCategoryType.Shield:
                                    return CauseType.ItemShield;

                                case ItemCategoryType.Arrow:
                                    return CauseType.ItemArrow;

                                case ItemCategoryType.Ring:
                                    return CauseType.ItemRing;

                                case ItemCategoryType.Crystal:
                                    return CauseType.ItemCrystal;

                                default:
                                    Assert.Fail("undefined type: {0}", ItemMaster.Type);
                                    return CauseType.ItemWeapon;
                            }
                        }

                    case SkillOwnerType.Trap:
                        return CauseType.Trap;

                    case SkillOwnerType.PlayerSelfDestruction:
                        return CauseType.PlayerSelfDestruction;

                    default:
                        Assert.Fail("undefiend skill owner type: {0}", SkillOwnerType);
                        return CauseType.Enemy;
                }
            }
        }

        /// <summary>
        /// Source name for the damage cause. It is the matching master's Name, or "???" when that
        /// master is null. Self-destruction gets an empty string, and so does an unknown owner type
        /// after the assertion.
        /// </summary>
        string SourceName
        {
            get
            {
                switch (SkillOwnerType)
                {
                    case SkillOwnerType.Enemy:
                        if (EnemyMaster == null) return "???";
                        return EnemyMaster.Name;
                    case SkillOwnerType.Item:
                        if (ItemMaster == null) return "???";
                        return ItemMaster.Name;
                    case SkillOwnerType.Trap:
                        if (TrapMaster == null) return "???";
                        return TrapMaster.Name;
                    case SkillOwnerType.PlayerSelfDestruction:
                        return string.Empty;

                    default:
                        Assert.Fail("undefined skill owner type: {0}", SkillOwnerType);
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Only a Blast skill carries DisallowEnemyBlast; every other skill id gives None.
        /// </summary>
        CauseAttribute CauseAttribute
        {
            get
            {
                switch (SkillId)
                {
                    case SkillType.Blast:
                        return CauseAttribute.DisallowEnemyBlast;

                    default:
                        return CauseAttribute.None;
                }
            }
        }

        /// <summary>
        /// Builds a new DamageCause on each call from the current CauseType, SourceName and
        /// CauseAttribute.
        /// </summary>
        public DamageCause ToDamageCause()
        {
            return new DamageCause(CauseType, SourceName, CauseAttribute);
        }
    }
}
