/*
 * Queues a spell cast request chosen by choosedSpell: 0 is poison, 1 is force, 2 is speed and 999
 * is shot, and any other value queues nothing. When a shadow slider is assigned, the button is
 * interactable only while the slider's value is 0. Invoking 0 in Awake makes it start enabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonSpell : MonoBehaviour {

	public Slider sliderShadow;
	
	public int choosedSpell = 2;
	
	void Awake(){
		
		if (sliderShadow == null)
		{
			return;
		}
		
		sliderShadow.onValueChanged.AddListener (delegate(float val) {
			
			gameObject.GetComponent<Button>().interactable = (val == 0);
			
		});
		sliderShadow.onValueChanged.Invoke (0);
	}
	
	public void UseSpell () {
		switch(choosedSpell){
		case 0: GameEventManager.Instance.QueueEvent(new SpellCastRequest("poison"));
			break;
		case 1: GameEventManager.Instance.QueueEvent(new SpellCastRequest("force"));
			break;
		case 2: GameEventManager.Instance.QueueEvent(new SpellCastRequest("speed"));
			break;
		case 999: GameEventManager.Instance.QueueEvent(new SpellCastRequest("shot"));
			break;
		}
	}
	
}
