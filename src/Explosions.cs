/*
 * Pooled explosion that fires on its first Update after being enabled: it sets the animator's
 * Explosion flag, plays the particle effect and sound, then calls Push once lifeTime seconds have
 * passed.
 */
using UnityEngine;

public class Explosions : GameItem {

	float timer;

	public AudioSource sound;
	public ParticleSystem explosionEffect;
	public float lifeTime = 3;

	// Use this for initialization
	public Explosions () {
		Init();
	}
	
	void Init(){
		timer = -1;
	}

	void OnEnable(){
		Init();
	}

	public void Explode() {
		if(animator != null){
			animator.SetBool("Explosion", true);
		}
		if(explosionEffect != null){
			explosionEffect.Play();
		}
		if(sound != null){
			sound.Play();
		}
		Destroy ();
	}

	public void Destroy() {
		timer = 0;
	}

	// Update is called once per frame
	void Update () {
		// A timer of -1 means the explosion has not fired yet. Explode sets it to 0, so this runs
		// once per enable.
		if(timer < 0){
			Explode();
		}
		if(timer >= 0){
			timer += Time.deltaTime;
		}
		if(timer > lifeTime){
			Push();
		}
	}
}
