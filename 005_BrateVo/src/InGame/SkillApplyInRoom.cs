using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Base of the skills that act on every enemy in the user's room, or on the enemies around
    /// the user when the user stands in a passage.
    /// </summary>
    public abstract class SkillApplyInRoom : SkillBase
    {
        protected SkillApplyInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// The character that used the skill, set before the first Apply.
        /// </summary>
        protected CharacterBase Sender { get; private set; }

        /// <summary>
        /// Applies the effect to one target of the room.
        /// </summary>
        protected abstract IEnumerator Apply(CharacterBase target, MainSystem sys);

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Sender = sender;
            var room = sys.FindRoom(sender.Loc);
            var targets = room != null
                ? sys.ChooseEnemies(e => e != sender && room.IsInside(e.Loc))
                : sys.CollectNeighborEnemies(sender.Loc);
            // With nobody to reach, the skill only says that nothing happened.
            if (targets.Length == 0)
            {
                yield return LogNothingHappened(sys);
                yield break;
            }

            // Targets are taken one after another, so each one's effect and log line stay in order.
            foreach (var target in targets)
            {
                yield return Apply(target, sys);
            }
        }
    }
}
