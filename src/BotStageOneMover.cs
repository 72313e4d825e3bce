/*
 * Wanders randomly. A coroutine picks a new h and v in [-1,1] every 5 seconds, and FixedUpdate
 * passes the latest pair to Move on each physics step until OnDestroy stops the coroutine.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PlatformerCharacter2D))]
public class BotStageOneMover : MonoBehaviour
{
	PlatformerCharacter2D m_Character;

	float h;
	float v;

	void Awake()
	{
		m_Character = GetComponent<PlatformerCharacter2D>();
	}

	void Start()
	{
		StartCoroutine("RandomMove");
	}

	void Update()
	{
	
	}

	void FixedUpdate()
	{
		m_Character.Move(h, v);
	}

	IEnumerator RandomMove()
	{
		while (true)
		{
			h = Random.Range(-1f, 1f);
			v = Random.Range(-1f, 1f);
			yield return new WaitForSeconds(5f);
		}	
	}

	void OnDestroy()
	{
		// Perform all necessary cleanup at once
		StopAllCoroutines();
	}
}
