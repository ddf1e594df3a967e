/*
 * On leaving an animator state, sends callBackStringName, OnAttackFinish by default, to the
 * animator's object without requiring a receiver.
 */
using UnityEngine;

/// <summary>
/// 모션재생 끝날때 특정 메시지 보내기
/// </summary>
public class TransitionTest : StateMachineBehaviour {
    public string callBackStringName = "OnAttackFinish";
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SendMessage(callBackStringName, SendMessageOptions.DontRequireReceiver);
    }
}
