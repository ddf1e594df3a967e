/*
 * Each idle entry picks idle variant 0–6 and increments MonsterController.Tired; reaching 5 sets
 * "Random" to 3, and MonsterController resets both outside IdleBlend.
 */
using UnityEngine;

public class IdleBehavior : StateMachineBehaviour {


    // OnStateEnter is called when entering a state.
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.SetFloat("RandomIdle",Random.Range(0,7));
        animator.GetComponent<MonsterController>().Tired++;

        if(animator.GetComponent<MonsterController>().Tired == 5 )
        {
           animator.SetInteger("Random", 3);
        }
    }
}
