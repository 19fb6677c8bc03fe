/*
 * An animator state behaviour that writes a new random value between 0 and 1 to the "rate" float
 * parameter. It does this both when its state is entered and when the state machine is entered, so
 * conditions or blends that read "rate" can change from one entry to the next.
 */
using System;
using WelneLio;
using UnityEngine;

namespace BrateVo.DotRike
{
    public class RandomAnimationBehaviour : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetFloat("rate", UnityEngine.Random.value);
        }

        /// <summary>ステートマシン開始時に独自ステートの値の初期化を行うメソッド</summary>
        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            animator.SetFloat("rate", UnityEngine.Random.value);
        }
    }
}
