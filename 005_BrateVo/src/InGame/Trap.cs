/*
 * Rules side of a placed trap: wraps the trap master and builds the trap's skill from it once, at
 * construction. Read-only properties forward master data, and Use runs that skill with the
 * character that stepped on the trap.
 */
using System.Collections;
using System.Collections.Generic;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// フィールドに置かれるトラップ
    /// </summary>
    public class Trap
    {
        private TrapMaster _master;
        private SkillBase _skill;

        public Trap(TrapMaster master)
        {
            _master = master;
            // The owner passed to the skill is tagged as a trap and carries the master's skill ID
            // and the master itself.
            _skill = SkillFactory.Create(_master.Skill,
                new SkillOwner(SkillOwnerType.Trap, master.SkillId, trapMaster: master));
        }

        public int MasterId { get { return _master.Id; } }
        public string Name { get { return _master.Name; } }
        public string Desc { get { return _master.Description; } }
        public int FireProbability { get { return _master.FireProbability; } }
        public int FailureProbability { get { return _master.FailureProbability; } }
        public string ImageName { get { return _master.ImageName; } }

        /// <summary>
        /// Trap kinds are told apart only by exact, case-sensitive ImageName strings; an image name
        /// matching none of them leaves every flag false.
        /// </summary>
        public bool IsSpike { get { return _master.ImageName == "spike"; } }
        public bool IsMine { get { return _master.ImageName == "mine"; } }
        public bool IsPit { get { return _master.ImageName == "pit"; } }
        public bool IsAlerm { get { return _master.ImageName == "alerm"; } }
        public bool IsDeepSleep { get { return _master.ImageName == "sleep"; } }
        public bool IsHunger { get { return _master.ImageName == "hunger"; } }
        public bool IsRust { get { return _master.ImageName == "rust"; } }
        public bool IsMold { get { return _master.ImageName == "mold"; } }
        public bool IsBlindness { get { return _master.ImageName == "blindness"; } }
        public bool IsShadowbind { get { return _master.ImageName == "shadowbind"; } }
        /// <summary>
        /// Reads the flag from the single skill instance built in the constructor, which every Use
        /// call shares.
        /// </summary>
        public bool IsMoveNextFloorRequested { get { return _skill.IsMoveNextFloorRequested; } }

        /// <summary>
        /// 発動
        /// </summary>
        /// <param name="sender">トラップを踏んでしまったキャラクター</param>
        public IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return _skill.Use(sender, sys);
        }
    }
}
