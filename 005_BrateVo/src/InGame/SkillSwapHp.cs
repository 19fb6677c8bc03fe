/*
 * Exchanges HP between the user and the hit target. Hit rejects a self-hit and a successful
 * GuardStrike guard, then plays a ring effect on both characters until the first effect finishes.
 * It logs the swap, writes each side's previous HP into the other, and pauses for 0.6 seconds.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;
using UnityEngine;
using ResourceModel = BrateVo.DotRike.ResourceModel;

#endregion

namespace InGame
{
    public class SkillSwapHp : SkillBase
    {
        public SkillSwapHp(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            Assert.IsTrue(sender != null && target != null);

            if (sender == target)
            {
                yield return sys.MessageWithWait(TermDefinition.DungeonPage.NothingHappened);
                yield break;
            }

            if (target.Guard(AbilityType.GuardStrike, sys.Random))
            {
                yield return EffectPopupResist(target, sys, true);
                yield break;
            }

            // Both effects are disposed when the using block exits after the wait, or earlier if
            // the coroutine is abandoned during the wait.
            using (var effect1 = new SwapEffect(sender)) using (var effect2 = new SwapEffect(target))
            {
                effect1.Play();
                effect2.Play();
                sys.Play(ResourceModel.SoundEffects.EffectExchange);
                yield return effect1.WaitAnimation();
            }

            sys.Msg.SwapHp(sender, target);

            // Both values are read before either SwapHp call. With sender 12 and target 40, the
            // sender is given 40 and the target 12.
            var senderHp = sender.Hp;
            var targetHp = target.Hp;

            sender.SwapHp(targetHp);
            target.SwapHp(senderHp);

            yield return new WaitForSeconds(0.6f);
        }

        /// <summary>
        /// Two exchange effects stacked on one character at the same XY position. The back ring
        /// takes its depth from the location offset by Loc(-1, 0), so the two halves sort at
        /// different depths.
        /// </summary>
        class SwapEffect : System.IDisposable
        {
            private const int AnimationNoRingBack = 0;
            private const int AnimationNoRingFront = 1;
            SSEffectObject _front;
            SSEffectObject _back;

            public SwapEffect(CharacterBase character)
            {
                _front = SSEffect.GetExchange(character.ActualPosition);
                _back = SSEffect.GetExchange(character.ActualPosition);
                SetPosition(character);
            }

            public void Dispose()
            {
                _front.Dispose();
                _back.Dispose();
            }

            public void Play()
            {
                _front.Play(AnimationNoRingFront);
                _back.Play(AnimationNoRingBack);
            }

            private void SetPosition(CharacterBase character)
            {
                _front.SetPositionXY(character.ActualPosition);
                _back.SetPositionXY(character.ActualPosition);

                _front.SetPositionZ(character.Loc.ToPosition().z);
                _back.SetPositionZ((character.Loc + new Loc(-1, 0)).ToPosition().z);
            }

            /// <summary>
            /// The wait follows only the front effect; a frame count of -1 is passed through
            /// unchanged.
            /// </summary>
            public IEnumerator WaitAnimation(int frameCount = -1)
            {
                return _front.WaitAnimation(frameCount);
            }
        }
    }
}
