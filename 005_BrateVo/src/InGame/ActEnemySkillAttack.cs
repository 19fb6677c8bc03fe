/*
 * Has an enemy use a skill on a target. The skill is either the one passed in or the enemy's own.
 * The act is invalid if the skill cannot apply to a player target, or if the target has left the
 * location recorded at creation. Run shows the enemy's skill message and then plays a motion
 * chosen by the skill motion type. A Normal motion plays a sound for some image ids; a Pretense
 * motion runs a nested pretend-attack act. Run then applies the skill and clears the keep flag.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame {
    /// <summary>
    /// スキル攻撃
    /// </summary>
    public class ActEnemySkillAttack : ActEnemyBase {
        CharacterBase _target;
        /// <summary>
        /// Null means the target's location is not checked.
        /// </summary>
        System.Nullable<Loc> _targetLoc;
        bool _isKeep;
        SkillBase _skill;


        /// <summary>
        /// A null skill means the enemy's own Skill is used, both for the validity check and when
        /// applying.
        /// </summary>
        public ActEnemySkillAttack(Enemy enemy,  CharacterBase target, System.Nullable<Loc> targetLoc, SkillBase skill = null) 
            : base(enemy) {
            Assert.IsNotNull(enemy);
            Assert.IsNotNull(target);

            _target = target;
            _targetLoc = targetLoc;
            _skill = skill;

            _isKeep = true;
        }


        public override bool IsKeepEvenIfActorDead {
            get {
                return _isKeep;
            }
        }



        /// <summary>
        /// The applicability check runs only when the target is a Player; a target of any other
        /// type skips it.
        /// </summary>
        public override bool IsInvalid() {
            if (_skill == null) {
                if (Enemy.Skill != null) {
                    var player = _target as Player;
                    if (player != null) {
                        if (!Enemy.Skill.IsValidApply(player, player.Loc)) {
                            return true;
                        }
                    }
                }
            } else {
                var player = _target as Player;
                if (player != null) {
                    if (!_skill.IsValidApply(player, player.Loc)) {
                        return true;
                    }
                }
            }

            if (_targetLoc.HasValue) {
                return _targetLoc.Value != _target.Loc;
            }
            return false;
        }

        /// <summary>
        /// Drives another act by hand, one update per frame, until it reports finished.
        /// </summary>
        IEnumerator RunAct(Act act, MainSystem sys) {
            while (!act.IsFinished) {
                act.UpdateAct(sys);
                yield return null;
            }
        }

        protected override IEnumerator Run(MainSystem sys) {
            if (_targetLoc.HasValue) {
                Assert.IsTrue(_targetLoc.Value == _target.Loc);
            }
            Actor.TurnAround(_target);

            // The enemy's name fills the message's first format slot; a null or empty message
            // shows nothing.
            var skillInvokeMessage = Enemy.SkillInvokeMessage;
            if (!string.IsNullOrEmpty(skillInvokeMessage)) {
                sys.Message(string.Format(skillInvokeMessage, Enemy.Name));
            }

            if (Enemy.SkillMotionType == SkillMotionType.Normal) {
                // The listed image ids select a skill sound; any other id plays no sound before
                // the skill motion.
                switch (Enemy.ImageId) {
                case 2:	// サキュバス
                case 35: // バシュテル
                    sys.Play(SoundEffects.EnemySuccubusSkill);
                    break;
                case 3:	// フェアリー
                case 31: // パピルス
                    sys.Play(SoundEffects.EnemyFairySkill);
                    break;
                }

                yield return Actor.ActionSkill(Actor.Dir);
            } else if (Enemy.SkillMotionType == SkillMotionType.Pretense) {
                // Only these two skill ids play the steal sound before the pretend attack.
                if ((int)Enemy.Skill.SkillId == 4401 || (int)Enemy.Skill.SkillId == 4402) {
                    sys.Play(SoundEffects.EnemySteal);
                }
                yield return RunAct(new ActEnemyAttackPretense(Enemy, _target), sys);
            } else if (Enemy.SkillMotionType == SkillMotionType.Void) {
                // 動作はApplyで
            }

            // Applies the skill after the motion; for the Void motion type, the skill's Apply does
            // all of the action.
            if (_skill == null) {
                yield return Enemy.Skill.Apply(Enemy, _target, sys);
            } else {
                yield return _skill.Apply(Enemy, _target, sys);
            }

            _isKeep = false;
        }
    }
}
