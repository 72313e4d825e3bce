/*
 * Shows a unit's health bar, name and level. AddComponentListener subscribes the setters to the
 * assigned components' change events, and OnDisable removes those subscriptions. Start pushes the
 * initial values and hides the bar. Each health change sets the bar's range and value, rebuilds
 * the separators when the max changes, shows the bar, and hides it again 1.5 s after the latest
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInBacter : MonoBehaviour {


	[SerializeField] private Slider hpSlider;
	[SerializeField] private Text nameText;
	[SerializeField] private Text levelText;
	[SerializeField] private SeparatorController separatorController;

	public Health hpComponent;
	public Level levelComponent;
	public NameObject nameComponent;

	public FollowCam camFollower;

	public DestroyObject myDestroy;

	public bool needSeparators = true;
	public bool needShowSlider = true;

	// Use this for initialization
	void Start () {
		// hpComponent must be assigned before Start. Name and level are optional.
		SetValueHpSlider(hpComponent.GetValue());
		if (nameComponent != null)
		{
			SetName(nameComponent.GetName());
		}
		if(levelComponent != null)
		{
			SetLevel(levelComponent.GetValue());
		}
		HideSlider();
	}

	public void AddComponentListener()
	{
		if (hpComponent != null)
		{
			hpComponent.onValueChange.AddListener(SetValueHpSlider);
		}
		if (nameComponent != null)
		{
			nameComponent.onValueChange.AddListener(SetName);
		}
		if (levelComponent != null)
		{
			levelComponent.onValueChange.AddListener(SetLevel);
		}
	}

	void OnDisable ()
	{
		if (hpComponent != null)
		{
			hpComponent.onValueChange.RemoveListener(SetValueHpSlider);
		}
		if (nameComponent != null)
		{
			nameComponent.onValueChange.RemoveListener(SetName);
		}
		if (levelComponent != null)
		{
			levelComponent.onValueChange.RemoveListener(SetLevel);
		}
	}

	public void SetValueHpSlider(float value)
	{
		// Drops any pending HideSlider call, so the hide timer restarts from each change.
		CancelInvoke();
		hpSlider.minValue = hpComponent.minValue;
		hpSlider.maxValue = hpComponent.maxValue;
		hpSlider.value = value;

		// Separators are rebuilt only when the max health differs from the last one used and
		// needSeparators is on.
		if (separatorController != null && separatorController.maxValue != hpComponent.maxValue && needSeparators)
		{
			separatorController.maxValue = hpComponent.maxValue;
			separatorController.Create ();
		}

		ShowSlider();

		CancelInvoke();
		Invoke("HideSlider", 1.5f);
	}

	public void ShowSlider()
	{
		// The bar appears only when needShowSlider is true.
		hpSlider.gameObject.SetActive(needShowSlider);
	}

	public void HideSlider()
	{
		hpSlider.gameObject.SetActive(false);
	}

	public void SetName(string name)
	{
		nameText.text = name;
	}

	public void SetLevel(float value)
	{
		levelText.text = value.ToString();
	}

	public void ShowName(bool state)
	{
		nameText.gameObject.SetActive(state);
	}

	public void ShowLevel(bool state)
	{
		// Toggles the level text's parent, so everything under that parent shows or hides with it.
		levelText.transform.parent.gameObject.SetActive(state);
	}
}
