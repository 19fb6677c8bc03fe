using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// One queued action. ActUpdater calls UpdateAct every frame: the first call starts Run and
    /// then RunAdditional as one coroutine (or, for a manually updated act, calls Update each
    /// frame until _runFinished is set); once it has ended the act finishes, OnFinished runs and
    /// the actor's act count drops by ConsumptionActCount.
    /// </summary>
    public abstract class Act
    {
        protected bool _runFinished;

        private CoroutineWrapper _routine;

        public Act(CharacterBase actor)
        {
            Actor = actor;
        }

        public CharacterBase Actor { get; private set; }

        public bool IsStarted { get; private set; }

        public bool IsFinished { get; private set; }

        public bool IsRunning { get { return IsStarted && !IsFinished; } }

        /// <summary> 実行するアクションに割り当てたい手数 </summary>
        public virtual int ConsumptionActCount { get { return 1; } }

        /// <summary> 中断時にこのインスタンスを保存するかどうか </summary>
        public virtual bool ShouldSaveInterruptionData { get { return false; } }

        /// <summary> 行動者が倒れても実行を続けるかどうか </summary>
        public virtual bool IsKeepEvenIfActorDead { get { return false; } }

        public virtual bool IsMoveNextFloorRequested { get { return false; } }

        public virtual bool IsEscape { get { return false; } }

        public virtual SkillEscapeDungeonType EscapeType { get { return SkillEscapeDungeonType.All; } }

        /// <summary>
        /// Checked before the act starts; an invalid act (by default, one whose actor has
        /// fallen) is terminated or passed over instead of run.
        /// </summary>
        public virtual bool IsInvalid()
        {
            return Actor.IsUseless;
        }

        public virtual bool IsManualUpdate()
        {
            return false;
        }

        public virtual void Update(MainSystem sys)
        {
        }

        protected virtual IEnumerator Run(MainSystem sys)
        {
            yield break;
        }

        protected virtual IEnumerator RunAdditional(MainSystem sys)
        {
            yield break;
        }

        public virtual void OnFinished(MainSystem sys)
        {
        }

        /// <summary>
        /// Ends the act without running it, OnFinished or the act count.
        /// </summary>
        public void Terminate()
        {
            IsStarted = true;
            IsFinished = true;
        }

        public void UpdateAct(MainSystem sys)
        {
            if (IsFinished)
                return;

            if (!IsStarted)
            {
                IsStarted = true;
                if (!IsManualUpdate())
                    _routine = new CoroutineWrapper(RunAll(sys), sys);
            }

            if (IsManualUpdate())
            {
                Update(sys);
                if (!_runFinished)
                    return;
            }
            else if (!_routine.IsFinished)
            {
                return;
            }

            IsFinished = true;
            OnFinished(sys);
            Actor.ConsumeActCount(ConsumptionActCount);
        }

        private IEnumerator RunAll(MainSystem sys)
        {
            yield return Run(sys);
            yield return RunAdditional(sys);
        }

        /// <summary>
        /// The depth of the nearer of the two cells, so a sprite walking between rows is not
        /// hidden behind the row it enters or leaves.
        /// </summary>
        protected float GetMovingPositionZ(Loc from, Loc to)
        {
            return Math.Min(from.ToPosition().z, to.ToPosition().z);
        }
    }
}
