/*
 * A shared pipeline for skills that inflict a status. The sealed Use, Hit and Apply each run a
 * subclass's Status_ hook and then OnPostEvent, and subclasses usually route those hooks to Run.
 * Run validates the data, rejects a target already in a non-overwritable status, rolls the guard,
 * plays the effect, applies the status, logs it and adjusts action counts for Sluggish.
 * _isStatusApplied carries Run's outcome to OnPostEvent, so Run must finish before the post event
 * reads the flag.
 */
#region

using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using WelneLio.Randoms;

#endregion

namespace InGame
{
    public abstract class SkillStatusBase : SkillBase
    {
        /// <summary>
        /// Holds the result of the latest Run. OnPostEvent reads it to decide whether the player
        /// post event fires.
        /// </summary>
        bool _isStatusApplied;

        protected SkillStatusBase(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// The duration comes from Value1; a value of zero or below makes Run do nothing.
        /// </summary>
        protected int Turns
        {
            get { return Value1; }
        }

        protected virtual bool IsSkipApplyEffectInOutOfScreen
        {
            get { return false; }
        }

        protected abstract StatusType StatusType { get; }

        protected abstract IPlayList AppliedSe { get; }

        protected virtual IEnumerator ApplyingEffect(CharacterBase target)
        {
            yield break;
        }

        protected virtual IPlayList ApplyingEffectSe
        {
            get { return null; }
        }

        /// <summary>
        /// Sealed so that subclasses customise behaviour through the Status_ hooks. Use passes the
        /// sender to OnPostEvent, while Hit and Apply pass the target.
        /// </summary>
        public sealed override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            yield return Status_Use(sender, sys);
            yield return OnPostEvent(sender, sys);
        }

        public sealed override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return Status_Hit(sender, target, sys);
            yield return OnPostEvent(target, sys);
        }

        public sealed override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            yield return Status_Apply(sender, target, sys);
            yield return OnPostEvent(target, sys);
        }

        /// <summary>
        /// Fallbacks for hooks that a subclass does not override; they only yield LogNotWorking.
        /// </summary>
        protected virtual IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return LogNotWorking(sys);
        }

        protected virtual IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return LogNotWorking(sys);
        }

        protected virtual IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return LogNotWorking(sys);
        }

        /// <summary>
        /// Either failure ends Run silently, with no log and no popup.
        /// </summary>
        bool IsInvalidStatusData()
        {
            // ターン数が有効な値か判定する
            if (Turns <= 0)
            {
                return true;
            }

            // ステータス異常が有効な値か判定する
            if (StatusType == StatusType.None)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Berserk takes one value per side. With Values {3, 5}, a Player gets StatusParams(3) and
        /// any other target gets StatusParams(5). Every other status gets the whole Values array.
        /// </summary>
        StatusParams CreateStatusParams(CharacterBase target)
        {
            switch (StatusType)
            {
                case StatusType.Berserk:
                {
                    if (target is Player)
                    {
                        return new StatusParams(Values.SafeGet(0));
                    }

                    return new StatusParams(Values.SafeGet(1));
                }
                default:
                {
                    return new StatusParams(Values);
                }
            }
        }

        protected IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            return Run(target, false, false, sys);
        }

        protected IEnumerator Run(
            CharacterBase target,
            bool isSuppressLog,
            bool isSuppressPopupResist,
            MainSystem sys)
        {
            // Reset before any early exit, so a rejected or guarded run never triggers
            // OnPostEvent.
            _isStatusApplied = false;

            if (IsInvalidStatusData())
            {
                yield break;
            }

            // Overwritable statuses fall through and are applied again; all others stop here, with
            // an optional log.
            if (target.IsStatus(StatusType) && !StatusType.CanOverwrite())
            {
                if (!isSuppressLog)
                {
                    yield return LogAlreadyInStatus(StatusType, sys);
                }

                yield break;
            }

            // A successful guard draw applies nothing. Only the resist popup can be suppressed
            // here.
            if (target.DrawStatusAilmentGuardProbability(StatusType, sys.Random))
            {
                if (!isSuppressPopupResist)
                {
                    yield return EffectPopupResist(target, sys, true);
                }

                yield break;
            }

            var isSkip = IsSkipApplyEffectInOutOfScreen && !Utils.InScreen(target, sys);

            // Trap-owned skills never play the applying sound or effect. An off-screen skip also
            // suppresses the applied sound below, but the status and its log still happen.
            if ((Owner.SkillOwnerType != SkillOwnerType.Trap) && !isSkip)
            {
                sys.Play(ApplyingEffectSe);
                yield return ApplyingEffect(target);
            }

            // The return value of ApplyStatus gates every later step, including the post event.
            _isStatusApplied = target.ApplyStatus(StatusType, CreateStatusParams(target));

            if (_isStatusApplied)
            {
                if (!isSkip)
                {
                    sys.Play(AppliedSe);
                }

                var statusDisplayName = StatusType.GetDisplayName();
                if (statusDisplayName.Length > 0)
                {
                    yield return LogApplyStatus(target, StatusType, sys);
                }

                // Only Sluggish on an enemy needs a follow-up step. SetActCount(1) replaces the
                // enemy's action count, while GrantActCount(1) adds one to it.
                switch (StatusType)
                {
                    case StatusType.Sluggish:
                    {
                        if (target is Enemy)
                        {
                            if (sys.Player.IsStatus(StatusType.Sluggish))
                            {
                                // 対象がエネミー、プレイヤーがスロウ状態であれば行動回数を上書きする
                                target.SetActCount(1);
                                break;
                            }

                            // 対象がエネミー、プレイヤーがスロウ状態でなければ行動回数を追加する
                            target.GrantActCount(1);
                        }

                        break;
                    }
                }
            }
        }

        private IEnumerator OnPostEvent(CharacterBase target, MainSystem sys)
        {
            if (_isStatusApplied && target is Player)
            {
                yield return sys.PostPlayerStatusAdded(StatusType);
            }
        }
    }
}
