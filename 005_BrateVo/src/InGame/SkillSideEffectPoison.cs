/*
 * A side effect that poisons its target, using this skill's Values as the status parameters.
 * NeedsApplySideEffect decides whether anything happens and records the guard result in
 * _isPoisonGuarded. PlaySideEffect and ApplySideEffect read that field afterwards, so
 * NeedsApplySideEffect has to be called first.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;
using ResourceModel = BrateVo.DotRike.ResourceModel;

#endregion

namespace InGame
{
    public class SkillSideEffectPoison : SkillBase
    {
        bool _isPoisonGuarded;

        public SkillSideEffectPoison(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override bool IsSideEffect
        {
            get { return true; }
        }

        public override IEnumerator PlaySideEffect(CharacterBase target, MainSystem sys)
        {
            // A guarded target gets neither the sound nor the effect; the guard message comes from
            // ApplySideEffect.
            if (_isPoisonGuarded)
            {
                yield break;
            }

            sys.Play(ResourceModel.SoundEffects.EffectStatusPoison);
            yield return SSEffect.PersistentPoison(target);
        }

        /// <summary>
        /// _isPoisonGuarded is reset on each call and set to true here when a draw has
        /// guarded, so only that use is treated as guarded.
        /// </summary>
        public override bool NeedsApplySideEffect(CharacterBase target, RandomBase random)
        {
            _isPoisonGuarded = false;
            // A target that is already poisoned skips both the guard draw and the whole side
            // effect.
            if (target.IsStatus(StatusType.Poison))
            {
                return false;
            }

            // Both outcomes of the draw return true, so the flag alone decides whether
            // ApplySideEffect reports the guard or applies poison.
            if (target.DrawStatusAilmentGuardProbability(StatusType.Poison, random))
            {
                _isPoisonGuarded = true;
                return true;
            }

            return true;
        }

        public override IEnumerator ApplySideEffect(CharacterBase target, MainSystem sys)
        {
            if (_isPoisonGuarded)
            {
                yield return sys.MessageWithWait(string.Format(TermDefinition.DungeonPage.GuardPoison, target.Name));
                yield break;
            }

            sys.Play(ResourceModel.SoundEffects.PlayerMagicalAttack);
            // Poison takes the full Values array as its status parameters, and the application is
            // then logged.
            target.ApplyStatus(StatusType.Poison, new StatusParams(Values));
            yield return LogApplyStatus(target, StatusType.Poison, sys);
        }
    }
}
