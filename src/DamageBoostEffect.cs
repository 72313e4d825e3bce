/*
 * An Effect-typed GameItem that plays its particle system on request and, on Destroy, calls the
 * base class's Push.
 */
using UnityEngine;

public class DamageBoostEffect : GameItem {
	public ParticleSystem effectParticle;
	
	public FollowCam follower;

	public DamageBoostEffect()
	{
		itemType = ItemType.Effect;

		// Initializes this instance.
		Init ();
	}

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	void Init () 
	{

	}

	void OnEnable () 
	{

	}

	void OnDisable()
	{

	}

	public void PlayEffect() 
	{
		effectParticle.Play ();	
	}

	public void Destroy()
	{
		Push ();
	}
}
