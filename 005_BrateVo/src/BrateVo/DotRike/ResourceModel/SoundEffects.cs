/*
 * Holds the game's sound-effect playlists as shared static fields. Create makes each one during
 * type initialization, under the SoundEffect audio category. Callers pass these fields wherever a
 * sound is wanted, such as Play on a dialog or a button's Sound property, so every use of a field
 * shares the same PlayList instance.
 */
using WelneLio.Audio;

namespace BrateVo.DotRike.ResourceModel
{
    /// <summary>
    /// The sound effects, one id per clip under Sounds/SoundEffects/.
    /// </summary>
    public static class SoundEffects
    {
        /// <summary>
        /// The fields are sorted by ordinal name order, so names with the same prefix stay
        /// together; a new entry goes at its sorted place.
        /// </summary>
        public static readonly IPlayList CrystalInvoke = Create("CrystalInvoke");
        public static readonly IPlayList DramaPageSend = Create("DramaPageSend");
        public static readonly IPlayList EffectBadness = Create("EffectBadness");
        public static readonly IPlayList EffectBadness2 = Create("EffectBadness2");
        public static readonly IPlayList EffectBlast = Create("EffectBlast");
        public static readonly IPlayList EffectEmptyAction = Create("EffectEmptyAction");
        public static readonly IPlayList EffectExchange = Create("EffectExchange");
        public static readonly IPlayList EffectGoodness = Create("EffectGoodness");
        public static readonly IPlayList EffectGoodness2 = Create("EffectGoodness2");
        public static readonly IPlayList EffectHitPotion = Create("EffectHitPotion");
        public static readonly IPlayList EffectIceballHit = Create("EffectIceballHit");
        public static readonly IPlayList EffectLightning = Create("EffectLightning");
        public static readonly IPlayList EffectMoneyCheckOut = Create("EffectMoneyCheckOut");
        public static readonly IPlayList EffectPersistentPoisonDamage = Create("EffectPersistentPoisonDamage");
        public static readonly IPlayList EffectPlayerPowerDamage = Create("EffectPlayerPowerDamage");
        public static readonly IPlayList EffectRemoveCurse = Create("EffectRemoveCurse");
        public static readonly IPlayList EffectReplacement = Create("EffectReplacement");
        public static readonly IPlayList EffectResist = Create("EffectResist");
        public static readonly IPlayList EffectSleep = Create("EffectSleep");
        public static readonly IPlayList EffectStatusBlindness = Create("EffectStatusBlindness");
        public static readonly IPlayList EffectStatusConfusion = Create("EffectStatusConfusion");
        public static readonly IPlayList EffectStatusDeepSleep = Create("EffectStatusDeepSleep");
        public static readonly IPlayList EffectStatusInvincible = Create("EffectStatusInvincible");
        public static readonly IPlayList EffectStatusLower = Create("EffectStatusLower");
        public static readonly IPlayList EffectStatusPoison = Create("EffectStatusPoison");
        public static readonly IPlayList EffectStatusRise = Create("EffectStatusRise");
        public static readonly IPlayList EffectStatusSeal = Create("EffectStatusSeal");
        public static readonly IPlayList EffectSummon = Create("EffectSummon");
        public static readonly IPlayList EffectTransformation = Create("EffectTransformation");
        public static readonly IPlayList EnemyAttackMiss = Create("EnemyAttackMiss");
        public static readonly IPlayList EnemyAttackSwing = Create("EnemyAttackSwing");
        public static readonly IPlayList EnemyBabyDragonFireBreath = Create("EnemyBabyDragonFireBreath");
        public static readonly IPlayList EnemyBabyDragonFireHit = Create("EnemyBabyDragonFireHit");
        public static readonly IPlayList EnemyBeamAttack1 = Create("EnemyBeamAttack1");
        public static readonly IPlayList EnemyBeamAttack2 = Create("EnemyBeamAttack2");
        public static readonly IPlayList EnemyBodyAttack = Create("EnemyBodyAttack");
        public static readonly IPlayList EnemyDamage = Create("EnemyDamage");
        public static readonly IPlayList EnemyDemonLevelDown = Create("EnemyDemonLevelDown");
        public static readonly IPlayList EnemyDie = Create("EnemyDie");
        public static readonly IPlayList EnemyFairySkill = Create("EnemyFairySkill");
        public static readonly IPlayList EnemyFireBreath = Create("EnemyFireBreath");
        public static readonly IPlayList EnemyGravityAttack = Create("EnemyGravityAttack");
        public static readonly IPlayList EnemyHealSkill = Create("EnemyHealSkill");
        public static readonly IPlayList EnemyMagicReflection = Create("EnemyMagicReflection");
        public static readonly IPlayList EnemyShotArrow = Create("EnemyShotArrow");
        public static readonly IPlayList EnemySlimeFusion = Create("EnemySlimeFusion");
        public static readonly IPlayList EnemyStatusSkillAttackHit = Create("EnemyStatusSkillAttackHit");
        public static readonly IPlayList EnemySteal = Create("EnemySteal");
        public static readonly IPlayList EnemySuccubusSkill = Create("EnemySuccubusSkill");
        public static readonly IPlayList ExpeditionStart = Create("ExpeditionStart");
        public static readonly IPlayList PlayerArrowMiss = Create("PlayerArrowMiss");
        public static readonly IPlayList PlayerDamage = Create("PlayerDamage");
        public static readonly IPlayList PlayerEating = Create("PlayerEating");
        public static readonly IPlayList PlayerEquipmentCursed = Create("PlayerEquipmentCursed");
        public static readonly IPlayList PlayerHungry = Create("PlayerHungry");
        public static readonly IPlayList PlayerLevelUp = Create("PlayerLevelUp");
        public static readonly IPlayList PlayerMagic = Create("PlayerMagic");
        public static readonly IPlayList PlayerMagicalAttack = Create("PlayerMagicalAttack");
        public static readonly IPlayList PlayerShotArrow = Create("PlayerShotArrow");
        public static readonly IPlayList PlayerSwallowing = Create("PlayerSwallowing");
        public static readonly IPlayList PlayerThrow = Create("PlayerThrow");
        public static readonly IPlayList PlayerThrowItemMiss = Create("PlayerThrowItemMiss");
        public static readonly IPlayList PlayerTrip = Create("PlayerTrip");
        public static readonly IPlayList PlayerWand = Create("PlayerWand");
        public static readonly IPlayList PlayerWaveWand = Create("PlayerWaveWand");
        /// <summary>
        /// FavoriteMonstersDialog plays SystemOpenDialog when it starts and gives SystemCancel to
        /// its Close button.
        /// </summary>
        public static readonly IPlayList SystemCancel = Create("SystemCancel");
        public static readonly IPlayList SystemFloorTransition = Create("SystemFloorTransition");
        public static readonly IPlayList SystemOk = Create("SystemOk");
        public static readonly IPlayList SystemOpenDialog = Create("SystemOpenDialog");
        public static readonly IPlayList SystemVictory = Create("SystemVictory");

        /// <summary>
        /// The string passed in, not the field name, selects the clip: Create("EnemyDie") gives the
        /// path "SoundEffects/EnemyDie". Renaming a field therefore keeps its clip, and a misspelt
        /// string points to a path the code does not check here.
        /// </summary>
        static IPlayList Create(string name)
        {
            return new PlayList(AudioCategories.SoundEffect, "SoundEffects/" + name);
        }
    }
}
