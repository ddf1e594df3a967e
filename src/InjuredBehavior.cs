using UnityEngine;

public class InjuredBehavior : StateMachineBehaviour {

    // OnStateMachineEnter is called when entering a state machine via its Entry Node
    override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
        // Integer Range excludes 6, so DirectionHit is 0 to 5.
        animator.SetInteger("DirectionHit", Random.Range(0, 6));
    }
	
}
