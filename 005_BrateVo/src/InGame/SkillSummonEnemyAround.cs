/*
 * Summons enemies onto free tiles next to the user. Summon shuffles the neighbouring tiles, keeps
 * the placeable ones up to a rolled count and pairs them with ids from PickUpSummonEnemyIds for
 * Value1. Use plays the summon sound and then runs one placement coroutine per pair in parallel.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;
using ResourceModel = BrateVo.DotRike.ResourceModel;

#endregion

namespace InGame
{
    public class SkillSummonEnemyAround : SkillBase
    {
        public SkillSummonEnemyAround(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Because this is an iterator, PlaceEnemy runs only when sys.Parallel first advances it,
        /// not when Summon builds the list. The new enemy is placed facing the summoner.
        /// </summary>
        private IEnumerator PopupEnemy(int enemyId, Loc senderLoc, Loc loc, MainSystem sys)
        {
            var dir = loc.Toward(senderLoc);
            sys.PlaceEnemy(enemyId, loc, dir, false);
            yield return SSEffect.Smoke(loc);
        }

        private int GetSummonEnemyCount(MainSystem sys)
        {
            var remain = sys.GetPlaceableEnemyRemainCount();
            var pers = new[] {30, 55, 10, 5};
            // The chosen index plus one is the count, capped at the remaining placeable count.
            // Index 2 with 5 slots left gives 3, and with 1 slot left gives 1. If no index is
            // chosen, the whole remaining count is used.
            if (Utils.ChooseWithPercent(pers, sys.Random,
                out var result))
            {
                return Math.Min(result + 1, remain);
            }

            return remain;
        }

        private IEnumerator[] Summon(Loc src, MainSystem sys)
        {
            var availableLocs = src.Neighbors().InplaceShuffle(sys.Random);
            var count = GetSummonEnemyCount(sys);
            var locs = availableLocs
                .Where(e => sys.CanPlaceCharacter(e, true))
                .Take(count)
                .ToArray();

            var enemyIds = sys.PickUpSummonEnemyIds(locs.Length, Value1);

            var actions = new List<IEnumerator>();
            for (var i = 0; i < Math.Min(locs.Length, enemyIds.Length); i++)
            {
                var j = i;
                actions.Add(PopupEnemy(enemyIds[j], src, locs[j], sys));
            }

            return actions.ToArray();
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(ResourceModel.SoundEffects.EffectSummon);
            var xs = Summon(sender.Loc, sys);
            if (xs.Length == 0)
            {
                yield break;
            }

            yield return sys.Parallel(xs);
        }
    }
}
