/*
 * A side effect that curses one piece of the player's equipment unless a fire ability draw guards
 * against it. NeedsApplySideEffect makes every decision and stores it in two fields, which
 * PlaySideEffect and ApplySideEffect read afterwards, so it must run first for the same target.
 * PlaySideEffect shows the curse effect and message, and ApplySideEffect sets the curse or reports
 * the guard.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;
using ResourceModel = BrateVo.DotRike.ResourceModel;

#endregion

namespace InGame
{
    public class SkillSideEffectCurseEquipment : SkillBase
    {
        /// <summary>
        /// The equipment chosen by the last NeedsApplySideEffect call. It stays null when that call
        /// guarded or returned false.
        /// </summary>
        DungeonItem _targetEquipment;
        bool _isCurseGuarded;

        public SkillSideEffectCurseEquipment(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override bool IsSideEffect
        {
            get { return true; }
        }

        public override IEnumerator PlaySideEffect(CharacterBase target, MainSystem sys)
        {
            if (_isCurseGuarded)
            {
                yield break;
            }

            Assert.IsNotNull(_targetEquipment);

            sys.Play(ResourceModel.SoundEffects.EffectBadness);
            // Runs after the 1.0 delay given to Utils.DelayThen, alongside the curse effect, so
            // the cursed message and sound land partway through the animation.
            System.Action curseAction = () =>
            {
                sys.Message(
                    string.Format(TermDefinition.DungeonPage.GotCursedMessageFormat,
                        _targetEquipment.GetDungeonItemName()));
                sys.Play(ResourceModel.SoundEffects.PlayerEquipmentCursed);
            };

            yield return sys.Parallel(
                SSEffect.Curse(target),
                Utils.DelayThen(1.0f, curseAction));
        }

        public override bool NeedsApplySideEffect(CharacterBase target, RandomBase random)
        {
            // Reset first so that a guard or target from an earlier call cannot carry over.
            _isCurseGuarded = false;
            _targetEquipment = null;

            var player = target as Player;
            if (player == null)
            {
                return false;
            }

            if (!player.CanCurseEquipment())
            {
                return false;
            }

            // A null sum skips the guard draw. If Utils.IsFire succeeds, the method still returns
            // true so that ApplySideEffect can show the guard message.
            var fire = player.GetAbilitySumValue(AbilityType.IncreaseFire);
            if (fire != null && Utils.IsFire(fire.Value, random))
            {
                _isCurseGuarded = true;
            }
            else
            {
                _targetEquipment = player.ChooseCurseTargetEquipmentOrNull(random);
                if (_targetEquipment == null)
                {
                    return false;
                }
            }

            return true;
        }

        public override IEnumerator ApplySideEffect(CharacterBase target, MainSystem sys)
        {
            if (_isCurseGuarded)
            {
                yield return sys.MessageWithWait(string.Format(TermDefinition.DungeonPage.GuardCurse, target.Name));
                yield break;
            }

            _targetEquipment.SetCurse();
        }
    }
}
