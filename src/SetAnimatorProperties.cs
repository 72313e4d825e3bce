/*
 * Sets or clears an Animator bool parameter whose name the caller passes in.
 */
using UnityEngine;

public class SetAnimatorProperties : MonoBehaviour {
	public Animator animator;

	public void SetBoolTrue(string id){
		animator.SetBool (id , true);
	}
	public void SetBoolFalse(string id){
		animator.SetBool (id , false);
	}

}
