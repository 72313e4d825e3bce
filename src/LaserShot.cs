/*
 * Projectile fired by a Player. OnEnable resets its state, reads its lifetime from spell 1 and
 * registers it with GlobalMove.AddShot. Move advances it along its up axis and checks for
 * overlaps; a hit deals damage to the target and explodes the shot. After exploding, the shot is
 * pushed about one second later. If the shot never hits anything, it is pushed once its lifetime
 * runs out.
 */
using UnityEngine;

public class LaserShot : GameItem {

	public bool Active {	
		get{ return active; }
	}

	public Player owner;

	public float speed;
	public float damage;
	public float lifeTime;

	public GameObject sprite;
	public GameObject spriteAlly;
	public GameObject spriteEnemy;
	public GameObject spriteBoost;

	public Color colorA;
	public Color colorE;

	Transform m_Transform;
	/// <summary>
	/// A value of -1 means the shot is still flying. A value of 0 or more counts the seconds since
	/// it was destroyed.
	/// </summary>
	float timer = -1;
	float startTime;

	public Explosions explosionObject;

	bool active;

	public LayerMask layerDetect;
	/// <summary>
	/// The buffer has room for one collider, so each check handles at most a single overlap.
	/// </summary>
	Collider2D[] cols = new Collider2D[1];
	int countDetect;

	// Use this for initialization
	public LaserShot () {
		Init();
	}

	void Init() {
		speed = 0;
		damage = 0;
		owner = null;
		timer = -1;
	}

	void OnEnable() {
        lifeTime = StatCalculator.Instance.GetSpellById(1).duration;
		m_Transform = transform;
		Init();
		startTime = Time.time;
		sprite.SetActive(true);
		if(iconMap){
			iconMap.enabled = true;
		}
		active = true;
		GlobalMove.AddShot(this);
	}

	/// <summary>
	/// Needs owner to be set first, because it reads the owner's rapidShotRate and party.
	/// </summary>
	public void SetupBulletView(){
		if(owner.rapidShotRate > 1){
			spriteBoost.SetActive(true);
		}else{
			spriteBoost.SetActive(false);
		}
		switch(owner.party){
		case PartyGroup.Ally:
			spriteAlly.SetActive(true);
			spriteEnemy.SetActive(false);
			iconMap.color = colorA;
			break;
		case PartyGroup.Enemy:
			spriteAlly.SetActive(false);
			spriteEnemy.SetActive(true);
			iconMap.color = colorE;
			break;
		}
	}

	public void Explode() {
		sprite.SetActive(false);

		if(animator != null)
			animator.SetBool("Explosion", true);

		if(explosionObject != null) {
			UnityPoolManager.Instance.PopOrCreate<Explosions>(explosionObject, 
				transform.position, transform.rotation);
		}

		Destroy();
	}

	public void Destroy() {
		active = false;
		timer = 0;
		if(iconMap){
			iconMap.enabled = false;
		}
	}

	// Update is called once per frame
	public void Update () {
		if (timer >= 0)
			timer += Time.deltaTime;
		
		// This leaves about one second after a hit for the explosion animation before the shot is
		// pushed.
		if(timer > 1){
			Push();	
		}

		// This only applies while the shot is still flying. Shots that have already exploded are
		// handled by the one-second timer above.
		if (Time.time - startTime > lifeTime && timer < 0) {
			Push();
		}
	}

	public void Move() {
		if (active) {
			m_Transform.position += m_Transform.up * speed * Time.deltaTime;
			DetectCollition();
		}
	}

	void DetectCollition(){
		countDetect = Physics2D.OverlapCircleNonAlloc(
			new Vector2(m_Transform.position.x, m_Transform.position.y), 0.75f, cols, layerDetect 
		);
		for(int i = 0; i < countDetect; ++i){
			Collider2D c = cols[i];
			if(c.CompareTag("LaserShot")){
				continue;
			}else if(c.CompareTag("bacterio")){
				Player t = c.GetComponent<Player>();
				// Hits on the owner or an ally stop the check without exploding, so the shot keeps
				// flying.
				if(t == null || t == owner || t.party == owner.party){
					return;
				}
				t.ApplyDamage(damage, owner.gameObject);
				Explode();
				return;
			}else if(c.CompareTag("Asteroid")){
				DestructibleObject t = c.GetComponent<DestructibleObject>();
				if(t == null){
					return;
				}
				t.ApplyDamage(damage, owner.gameObject);
				Explode();
			}else if(c.CompareTag("wall")){
				Explode();
				return;
			}
		}
	}
}
