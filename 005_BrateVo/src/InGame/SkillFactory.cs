/*
 * Turns a Skill record into the SkillBase subclass that runs it, by switching on skill.Id and
 * constructing a new instance with the same skill and owner, so each call yields a separate
 * object. Several ids share one class, and that class then receives the original Skill, with its
 * Id and values. A null skill, or an id with no case, produces a SkillNone, so every path returns
 * a non-null object. Other skills call back into this factory, as SkillFireOrDoubleSpeed does with
 * an item's skill.
 */
using BrateVo.DotRike;

namespace InGame
{
    public static class SkillFactory
    {
        /// <summary>
        /// Hands the Skill data and the owner unchanged to the chosen constructor; skillOwner is
        /// not checked here, so a null owner passes straight through.
        /// </summary>
        public static SkillBase Create(Skill skill, SkillOwner skillOwner)
        {
            // A null skill is passed on as null into SkillNone, unlike the default branch, which
            // builds a fresh Skill with SkillType.None and null values; code that reads the Skill
            // of a SkillNone has to handle both shapes.
            if (skill == null) return new SkillNone(skill, skillOwner);
            // skill.Id alone selects the class; a SkillType member without a case here falls to
            // the default branch and becomes a SkillNone without any error.
            switch (skill.Id)
            {
                // SkillType.None, the null check above and the default branch all end in
                // SkillNone, though each passes a different Skill into it.
                case SkillType.None: return new SkillNone(skill, skillOwner);
                // CureHp builds SkillCure; the same class also serves CrystalHeal further down,
                // and SkillHealEnemy constructs a SkillCure with a CureHp skill directly instead
                // of going through this factory.
                case SkillType.CureHp: return new SkillCure(skill, skillOwner);
                // SkillBread also exposes a static RecoverySatiety helper, which
                // SkillForgetMinimapAndIncreaseSatiety calls without creating a SkillBread.
                case SkillType.Bread: return new SkillBread(skill, skillOwner);
                case SkillType.MoldyBread: return new SkillMoldyBread(skill, skillOwner);
                case SkillType.RecoverPower: return new SkillRecoverPower(skill, skillOwner);
                case SkillType.RecoverPersistentPoison: return new SkillRecoverPersistentPoison(skill, skillOwner);
                case SkillType.Elixir: return new SkillElixir(skill, skillOwner);
                case SkillType.CureHpAndHunger: return new SkillCureHpAndHunger(skill, skillOwner);
                // SkillFrontLineDamage and SkillIceRod below cast their sender to Player, so
                // building them for a non-player owner fails once they run.
                case SkillType.SimpleDamage: return new SkillSimpleDamage(skill, skillOwner);
                case SkillType.FrontLineDamage: return new SkillFrontLineDamage(skill, skillOwner);
                case SkillType.Thrust: return new SkillThrust(skill, skillOwner);
                case SkillType.IceRod: return new SkillIceRod(skill, skillOwner); //氷杖
                //Enemy
                case SkillType.HealEnemy: return new SkillHealEnemy(skill, skillOwner);
                // SkillFireBreath acts through Apply, which picks its own victim as the first
                // character in front of the enemy and does not use the target argument.
                case SkillType.FireBreath: return new SkillFireBreath(skill, skillOwner);
                case SkillType.BossSkillAttack: return new SkillBossSkillAttack(skill, skillOwner);
                case SkillType.BossDragonBeam: return new SkillBossDragonBeam(skill, skillOwner);
                case SkillType.BabyDragonFireBreath: return new SkillBabyDragonFireBreath(skill, skillOwner);
                case SkillType.BlockerAttack: return new SkillBlockerAttack(skill, skillOwner);
                case SkillType.ShamanAttack: return new SkillShamanAttack(skill, skillOwner);
                case SkillType.SideEffectCurseEquipment: return new SkillSideEffectCurseEquipment(skill, skillOwner);
                case SkillType.ReflectorIceAttack: return new SkillReflectorIceAttack(skill, skillOwner);
                case SkillType.BreadPursuerLongDistanceAttack: return new SkillBreadPursuerLongDistanceAttack(skill, skillOwner);
                case SkillType.SideEffectPoison: return new SkillSideEffectPoison(skill, skillOwner);
                case SkillType.KingSlimeSkill: return new SkillKingSlimeSkill(skill, skillOwner);
                case SkillType.MotherSlimeSkill: return new SkillMotherSlimeSkill(skill, skillOwner);
                case SkillType.PinkQueenSlime: return new SkillPinkQueenSlime(skill, skillOwner);
                //Status
                case SkillType.DeepSleep: return new SkillDeepSleep(skill, skillOwner);
                case SkillType.Eyewash: return new SkillEyewash(skill, skillOwner);
                case SkillType.OffenseUp: return new SkillOffenseUp(skill, skillOwner);
                case SkillType.DefenseUp: return new SkillDefenseUp(skill, skillOwner);
                case SkillType.Confusion: return new SkillConfusion(skill, skillOwner);
                case SkillType.DoubleSpeed: return new SkillDoubleSpeed(skill, skillOwner);
                // The Blind id maps to a class named SkillBlindness.
                case SkillType.Blind: return new SkillBlindness(skill, skillOwner);
                // SkillHalfSpeed and SkillInvincible in this group derive from SkillStatusBase and
                // only supply a StatusType, sounds and an effect coroutine, while Run in that base
                // class does the work.
                case SkillType.HalfSpeed: return new SkillHalfSpeed(skill, skillOwner);
                // SkillInvincible overrides only Status_Use, whereas SkillHalfSpeed also overrides
                // Status_Hit and Status_Apply.
                case SkillType.Invincible: return new SkillInvincible(skill, skillOwner);
                case SkillType.PersistentPoison: return new SkillPersistentPoison(skill, skillOwner);
                case SkillType.PromiseCrystalDrop: return new SkillPromiseCrystalDrop(skill, skillOwner);
                case SkillType.Shadowbind: return new SkillShadowbind(skill, skillOwner);
                case SkillType.TimeBomb: return new SkillTimeBomb(skill, skillOwner);
                case SkillType.Adversity: return new SkillAdversity(skill, skillOwner);
                //Bad
                case SkillType.Warp: return new SkillWarp(skill, skillOwner);
                case SkillType.SwapLoc: return new SkillSwapLoc(skill, skillOwner);
                case SkillType.DowngradeEquippedWeapon: return new SkillDowngradeEquippedWeapon(skill, skillOwner);
                case SkillType.DowngradeEquippedShield: return new SkillDowngradeEquippedShield(skill, skillOwner);
                case SkillType.DowngradeEquippedWeaponOrShield: return new SkillDowngradeEquippedWeaponOrShield(skill, skillOwner);
                case SkillType.Seal: return new SkillSeal(skill, skillOwner);
                case SkillType.DecreaseSatiety: return new SkillDecreaseSatiety(skill, skillOwner);
                case SkillType.Trip: return new SkillTrip(skill, skillOwner);
                case SkillType.RemoveEquipment: return new SkillRemoveEquipment(skill, skillOwner);
                case SkillType.TrapCurse: return new SkillTrapCurse(skill, skillOwner);
                //Good
                case SkillType.EnemyTransformation: return new SkillEnemyTransformation(skill, skillOwner);
                case SkillType.DisplayMinimap: return new SkillDisplayMinimap(skill, skillOwner);
                case SkillType.UpgradeEquippedWeapon: return new SkillUpgradeEquippedWeapon(skill, skillOwner);
                case SkillType.UpgradeEquippedSheild: return new SkillUpgradeEquippedShield(skill, skillOwner);
                case SkillType.RevealFloorItemAll: return new SkillRevealFloorItemAll(skill, skillOwner);
                case SkillType.RevealFloorEnemyAll: return new SkillRevealFloorEnemyAll(skill, skillOwner);
                case SkillType.EnemyDivision: return new SkillEnemyDivision(skill, skillOwner);
                case SkillType.MaxHpUp: return new SkillMaxHpUp(skill, skillOwner);
                case SkillType.MaxPowerUp: return new SkillMaxPowerUp(skill, skillOwner);
                case SkillType.MaxSatietyUp: return new SkillMaxSatietyUp(skill, skillOwner);
                case SkillType.DamageInRoom: return new SkillDamageInRoom(skill, skillOwner);
                // SkillIdentifyItem reports SkillExecuteType.TargetSelection and does its work in
                // the Use overload that receives a DungeonItem.
                case SkillType.IdentifyItem: return new SkillIdentifyItem(skill, skillOwner);
                case SkillType.Blast: return new SkillBlast(skill, skillOwner);
                case SkillType.Alert: return new SkillAlert(skill, skillOwner);
                case SkillType.DecayBread: return new SkillDecayBread(skill, skillOwner);
                //GimmickBlock
                case SkillType.TrapArrow: return new SkillTrapArrow(skill, skillOwner);
                case SkillType.MoveNextFloor: return new SkillMoveNextFloor(skill, skillOwner);
                case SkillType.SummonEnemyAround: return new SkillSummonEnemyAround(skill, skillOwner);
                case SkillType.StealGold: return new SkillStealGold(skill, skillOwner);
                case SkillType.StealItem: return new SkillStealItem(skill, skillOwner);
                case SkillType.SwordSlimeFusion: return new SkillSwordSlimeFusion(skill, skillOwner);
                case SkillType.DowngradeShieldAttack: return new SkillDowngradeShieldAttack(skill, skillOwner);
                case SkillType.AdditionalDowngradeShieldAttack: return new SkillAdditionalDowngradeShieldAttack(skill, skillOwner);
                case SkillType.AdditionalPersistentPoison: return new SkillAdditionalPersistentPoison(skill, skillOwner);
                case SkillType.RaccoonTransformation: return new SkillRaccoonTransformation(skill, skillOwner);
                case SkillType.LevelDown: return new SkillLevelDown(skill, skillOwner);
                case SkillType.AdditionalCurseEquipment: return new SkillAdditionalCurseEquipment(skill, skillOwner);
                case SkillType.AdditionalDowngradeEquippedWeaponOrShield: return new SkillAdditionalDowngradeEquippedWeaponOrShield(skill, skillOwner);

                case SkillType.LevelUp: return new SkillLevelUp(skill, skillOwner);
                case SkillType.EscapeDungeon: return new SkillEscapeDungeon(skill, skillOwner);
                // AutoEscapeDungeon reuses SkillEscapeDungeon, so any difference from
                // EscapeDungeon can only come from the Skill or owner passed in.
                case SkillType.AutoEscapeDungeon: return new SkillEscapeDungeon(skill, skillOwner);
                case SkillType.RemoveCurse: return new SkillRemoveCurse(skill, skillOwner);
                case SkillType.Revive: return new SkillRevive(skill, skillOwner);
                case SkillType.SwapHp: return new SkillSwapHp(skill, skillOwner);
                // SkillHalveHp checks Resist_StatusLow before halving, so a target that resists
                // keeps its full HP.
                case SkillType.HalveHp: return new SkillHalveHp(skill, skillOwner);
                case SkillType.DeepSleepInRoom: return new SkillDeepSleepInRoom(skill, skillOwner);
                case SkillType.ForgetMinimapAndIncreaseSatiety: return new SkillForgetMinimapAndIncreaseSatiety(skill, skillOwner);
                case SkillType.RouletteEnemyTransformation: return new SkillRouletteEnemyTransformation(skill, skillOwner);
                case SkillType.RepairEquipment: return new SkillRepairEquipment(skill, skillOwner);
                case SkillType.BlindnessInRoom: return new SkillBlindnessInRoom(skill, skillOwner);
                // SkillFireOrDoubleSpeed re-enters this factory with the skill of a randomly
                // chosen item master, so that item's skill id also needs a case here or it comes
                // back as SkillNone.
                case SkillType.FireOrDoubleSpeed: return new SkillFireOrDoubleSpeed(skill, skillOwner);
                case SkillType.RandomPotion: return new SkillRandomPotion(skill, skillOwner);
                //Mimic
                case SkillType.Mimic: return new SkillMimic(skill, skillOwner);
                //CrystalArmor
                case SkillType.CrystalHeal: return new SkillCure(skill, skillOwner);
                case SkillType.CrystalHealAndCurePoison: return new SkillCrystalHealAndCurePoison(skill, skillOwner);
                case SkillType.CrystalSatisfiedAndElixir: return new SkillCrystalSatisfiedAndElixir(skill, skillOwner);
                // CrystalHealHpAndSatiety reuses SkillCureHpAndHunger, as CrystalHeal above reuses
                // SkillCure, so those crystal ids run the same classes as the plain items, with
                // the crystal's own values.
                case SkillType.CrystalHealHpAndSatiety: return new SkillCureHpAndHunger(skill, skillOwner);
                case SkillType.CrystalHealAndWarp: return new SkillCrystalHealAndWarp(skill, skillOwner);
                case SkillType.CrystalHealHpAndElixir: return new SkillCrystalHealHpAndElixir(skill, skillOwner);
                case SkillType.CrystalAttackFront1: return new SkillCrystalAttackFront1(skill, skillOwner);
                case SkillType.CrystalAttackFront3: return new SkillCrystalAttackFront3(skill, skillOwner);
                case SkillType.CrystalSuccessiveAttack: return new SkillCrystalSuccessiveAttack(skill, skillOwner);
                case SkillType.CrystalAttackAndWarp: return new SkillCrystalAttackAndWarp(skill, skillOwner);
                // CrystalDestruct maps to SkillSelfDestruction, a class without the Crystal
                // prefix; CrystalPercentageDamageInFloor and CrystalStealth below follow the same
                // pattern.
                case SkillType.CrystalDestruct: return new SkillSelfDestruction(skill, skillOwner);
                case SkillType.CrystalDestructAndHalfSpeed: return new SkillCrystalDestructAndHalfSpeed(skill, skillOwner);
                case SkillType.CrystalShoot3: return new SkillCrystalShoot3(skill, skillOwner);
                case SkillType.CrystalThroughShoot3: return new SkillCrystalThroughShoot3(skill, skillOwner);
                case SkillType.CrystalAttackFront: return new SkillCrystalAttackFront(skill, skillOwner);
                case SkillType.CrystalAttackFrontForCriticalHit: return new SkillCrystalAttackFrontForCriticalHit(skill, skillOwner);
                case SkillType.CrystalFireballThrough: return new SkillCrystalFireballThrough(skill, skillOwner);
                case SkillType.CrystalFireballFront3: return new SkillCrystalFireballFront3(skill, skillOwner);
                case SkillType.CrystalThrust: return new SkillCrystalThrust(skill, skillOwner);
                case SkillType.CrystalIceFront: return new SkillCrystalIceFront(skill, skillOwner);
                case SkillType.CrystalPercentageDamageInFloor: return new SkillPercentageDamageInFloor(skill, skillOwner);
                case SkillType.CrystalAttackFront3AndItemDropProbabilityBonus: return new SkillCrystalAttackFront3AndItemDropProbabilityBonus(skill, skillOwner);
                case SkillType.CrystalAttackAndHalfSpeed: return new SkillCrystalAttackAndHalfSpeed(skill, skillOwner);
                case SkillType.CrystalAroundDamage: return new SkillCrystalAroundDamage(skill, skillOwner);
                case SkillType.CrystalConfusionInRoom: return new SkillCrystalConfusionInRoom(skill, skillOwner);
                case SkillType.CrystalHalfSpeedInRoom: return new SkillCrystalHalfSpeedInRoom(skill, skillOwner);
                case SkillType.CrystalPersistentPoisonInRoom: return new SkillCrystalPersistentPoisonInRoom(skill, skillOwner);
                // CrystalDeepSleepInRoom shares SkillDeepSleepInRoom with the DeepSleepInRoom id.
                case SkillType.CrystalDeepSleepInRoom: return new SkillDeepSleepInRoom(skill, skillOwner);
                case SkillType.CrystalShadowbindInRoom: return new SkillCrystalShadowbindInRoom(skill, skillOwner);
                case SkillType.CrystalDirectAttackReflection: return new SkillCrystalDirectAttackReflection(skill, skillOwner); 
                case SkillType.CrystalStealItemAndWarp: return new SkillCrystalStealItemAndWarp(skill, skillOwner);
                case SkillType.CrystalWarpStairsRoom: return new SkillCrystalWarpStairsRoom(skill, skillOwner);
                case SkillType.CrystalEnemyTransformationInRoom: return new SkillCrystalEnemyTransformationInRoom(skill, skillOwner);
                case SkillType.CrystalEnemyTransformationToTargetInRoom: return new SkillCrystalEnemyTransformationToTargetInRoom(skill, skillOwner);
                case SkillType.CrystalRedrawBonusAbility: return new SkillCrystalRedrawBonusAbility(skill, skillOwner);
                case SkillType.CrystalNoEffectDowngradeEquippedShield: return new SkillCrystalNoEffectDowngradeEquippedShield(skill, skillOwner);
                case SkillType.CrystalAttackAndStealItemAndWarp: return new SkillCrystalAttackAndStealItemAndWarp(skill, skillOwner);
                case SkillType.CrystalIncreaseUsageCountForWand: return new SkillCrystalIncreaseUsageCountForWand(skill, skillOwner);
                case SkillType.CrystalStealth: return new SkillStealth(skill, skillOwner);
                case SkillType.CrystalSpark: return new SkillCrystalSpark(skill, skillOwner);
                case SkillType.CrystalBreakTrap: return new SkillCrystalBreakTrap(skill, skillOwner);
                case SkillType.CrystalExpBonus: return new SkillCrystalExpBonus(skill, skillOwner);
                // An unmatched id yields a SkillNone built on a fresh None skill, so the unknown
                // Id and its values are dropped rather than carried along.
                default: return new SkillNone(new Skill(SkillType.None, null), skillOwner);
            }
        }
    }
}
