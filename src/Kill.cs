/*
 * On entering an animator state, spawns the death explosion prefab under the animator's parent at
 * its position, mirrored horizontally when "Dead" equals 1.
 */
using UnityEngine;

public class Kill : StateMachineBehaviour {

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		GameObject go = Instantiate(Resources.Load("Spells/Explosions/deadExplosionPrefab")) as GameObject;
		go.transform.SetParent(animator.transform.parent);
		
		if(animator.GetInteger("Dead") == 1) {
			go.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		
		go.transform.position = animator.transform.parent.position;
	}
}
