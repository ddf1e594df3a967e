/*
 * On entering the death machine, sets "Random" to 0 or 1; on state exit, calls
 * Dismember.FinishDeath to restore body parts.
 */
using UnityEngine;

public class DeathBehavior : StateMachineBehaviour {

    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.GetComponent<Dismember> ().FinishDeath ();

    }
    override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
        animator.SetInteger ("Random", Random.Range (0, 2));

	}
	
}
