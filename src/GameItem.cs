/*
 * Base for pooled items: an item type, animator and map icon.
 */
using UnityEngine;

public class GameItem : UnityPoolObject {

	public ItemType itemType;

	public Animator animator;
	public SpriteRenderer iconMap;

}
