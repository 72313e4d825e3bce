/*
 * Steers a PlatformerCharacter2D toward the highest-priority object near it. Start launches two
 * coroutines that share the target field. FoundTargets picks a random waypoint once, then rescans
 * every 3 seconds. FixedFolow turns the offset to the target into move input every 0.5 seconds,
 * and rescans at once when the target is gone. GetPrior scores objects by tag, and waypoints are
 * the fallback.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PlatformerCharacter2D))]
public class BossMover : MonoBehaviour
{
	[SerializeField]
	public Target target;

	[System.Serializable]
	public struct Target{
		public Transform targetTransform;
		public int prior;
	}

	PlatformerCharacter2D m_Character;
	Transform myTransform;

	public Health hpContainer;

	// Max distance of finding 
	public float radiusSearch = 30f;
	public int waypointPrior;	// служить як ознака що об'єкт валідний
	public int planktonPrior = 2;
	public int DNABottlePrior = 5;
	public int bacterioPrior = 3;
	public LayerMask layersForTargets;

	float h;
	float v;

	void Awake()
	{
		SetUp();
	}


	/// <summary>
	/// Returns -1 for null or an untagged kind. A bacterio scores waypointPrior when health is
	/// under 30% (20 of 100 gives 0.2), and otherwise on a coin flip, so its score can change
	/// between scans.
	/// </summary>
	int GetPrior(Transform tr){
		if(tr == null)
			return -1;

		switch (tr.tag) {
		case "waypoint":
			return waypointPrior;
		case "plankton":
			if(tr.name.Contains("DNA") || tr.name.Contains("Bottle"))
				return DNABottlePrior;
			return planktonPrior;

		case "bacterio":

			if(hpContainer != null){
				float value = hpContainer.GetValue () / hpContainer.maxValue;
				if(value < 0.3f){
					return waypointPrior;
				}
			}

			float random = Random.value;
			if(random > 0.5f){
				return waypointPrior;
			}
			return bacterioPrior;
		default:
			break;
		}



		return -1;
	}

	void SetUp()
	{
		m_Character = GetComponent<PlatformerCharacter2D>();
		myTransform = gameObject.MyGetComponent<Transform>();
		target = new Target();
		target.targetTransform = null;
		target.prior = -1;

	}

	void Start()
	{
		// These coroutines are started by name, so the strings must match the method names.
		StartCoroutine("FoundTargets");
		StartCoroutine("FixedFolow");
	}

	IEnumerator FixedFolow()
	{
		while (true)
		{
			FollowAimOf(target.targetTransform);
			yield return new WaitForSeconds(0.5f);
		}
	}

	void FollowAimOf(Transform targetTransform)
	{
		if (targetTransform == null)
		{
			SelectTargetByPrior();
			m_Character.Move(h, v);
			return;
		}

		Vector3 diff = targetTransform.position - myTransform.position;
		// The offset is clamped to [-1,1]. A target 5 units right and 0.4 below gives h 1 and v
		// -0.4, so input weakens only within one unit.
		h = Mathf.Clamp(diff.x, -1, 1);
		v = Mathf.Clamp(diff.y, -1, 1);
		m_Character.Move(h, v);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, radiusSearch);

		if(target.targetTransform != null)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position, target.targetTransform.position);
			Gizmos.DrawWireSphere(target.targetTransform.position, 10f);
		}
	}

	/// <summary>
	/// OverlapCircleNonAlloc fills at most these 10 slots; any further colliders in range are
	/// ignored.
	/// </summary>
	public Collider2D[] foundTargets = new Collider2D[10];

	IEnumerator FoundTargets()
	{

		
		SelectWaypoint();
		while (true)
		{
			SelectTargetByPrior();
			yield return new WaitForSeconds(3f);
		}	
	}



	public void SelectWaypoint()
	{
		if(WaypointsManager.Instance == null)
		{
			return;
		}
		target.targetTransform = WaypointsManager.Instance.GetRandomWaypoint();
		target.prior = GetPrior(target.targetTransform);

	}

	void SelectTargetByPrior()
	{
		Vector2 posVector2;
		posVector2.x = transform.position.x;
		posVector2.y = transform.position.y;
		int size = Physics2D.OverlapCircleNonAlloc(posVector2, radiusSearch, foundTargets, layersForTargets);


		Transform selectedTransform = null;
		for(int i = 0; i < size; i++) 
		{
			selectedTransform = foundTargets[i].transform;
			int prior = -1;

			if(selectedTransform.gameObject != gameObject)
			{
				prior = GetPrior(selectedTransform);
				// The comparison is strict, so ties keep the current target. Because target.prior
				// persists between scans, lower-scored objects never replace it.
				if(target.prior < prior)
				{
					target.targetTransform = selectedTransform;
					target.prior = prior;	
				}
			}
	    }



		// With no collider in range, a random waypoint replaces the target even if one is set.
		if (selectedTransform == null || target.targetTransform == null || target.prior == -1)
		{
			SelectWaypoint();
		}
	}

	void OnDestroy()
	{
		// Perform all necessary cleanup at once
		StopAllCoroutines();
	}
}
