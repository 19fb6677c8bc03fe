/*
 * Skill that picks a random medicine from the current dungeon's drop list and runs that medicine's
 * own skill, created through SkillFactory. It runs as Use on the user or as Hit against the
 * target. The created skill gets this skill's Owner, so it reports the same owner for damage
 * causes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRandomPotion
        : SkillBase
    {
        public SkillRandomPotion(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        ItemMaster RandomChooseItemMasterOrNull(MainSystem sys)
        {
            // The predicate is true for ids listed in this skill's Values, and it is passed to the
            // system's chooser together with the Medicine category.
            var excludeSet = new HashSet<int>(Values);
            return sys.RandomChooseCurrentDungeonDropItemOrNull(ItemCategoryType.Medicine,
                itemMaster => excludeSet.Contains(itemMaster.Id));
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var itemMaster = RandomChooseItemMasterOrNull(sys);
            // When no medicine is chosen, the coroutine ends silently, with no message.
            if (itemMaster == null) yield break;

            var s = SkillFactory.Create(itemMaster.Skill, Owner);
            yield return s.Use(sender, sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            var itemMaster = RandomChooseItemMasterOrNull(sys);
            if (itemMaster == null) yield break;

            var s = SkillFactory.Create(itemMaster.Skill, Owner);
            yield return s.Hit(sender, target, sys);
        }
    }
}
