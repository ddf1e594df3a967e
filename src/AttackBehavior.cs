using UnityEngine;

/// <summary>
/// Picks an attack variant whenever the attack state machine is entered through its Entry node.
/// </summary>
public class AttackBehavior : StateMachineBehaviour {

    // OnStateMachineEnter is called when entering a state machine via its Entry Node
    override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {     
        // Integer Range excludes the maximum, so AttackID is 0 to 5.
        animator.SetInteger("AttackID", Random.Range(0, 6));
    }

}
