/*
 * Animator state behaviour whose OnStateEnter override does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : StateMachineBehaviour {

	override public void 	OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

	}
}
