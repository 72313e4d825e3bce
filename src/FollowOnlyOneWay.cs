/*
 * Makes this object follow a target along the x axis only. It eases toward the target's x plus
 * offset and keeps its own y and z.
 */
using UnityEngine;

public class FollowOnlyOneWay : MonoBehaviour {

	public Transform target;
	public Vector3 offset;
	public Vector3 velocity = Vector3.zero;
	public float smoothTime = 0.15f;

	void Update () {
		if(target){
			Vector3 start = target.position + offset;
			start.y = transform.position.y;
			start.z = transform.position.z;
			// The object moves only while it is behind the target, so it never eases back toward a
			// smaller x.
			if(transform.position.x < start.x){
				transform.position = Vector3.SmoothDamp( transform.position, start, ref velocity, smoothTime );
			}
		}
	}
}
