/*
 * Floating popup that shows a DNA, EXP or level-up pickup. Setup picks the icon, offset and label,
 * then starts the timer. Update destroys the popup once LifeTime is reached and scales its canvas
 * to the camera zoom.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickPopupUI : GameItem {

	public PickType popupType;

	public bool IsActive {
		get { return isActive; }
	}

	public Sprite SpriteEXP;
	public Sprite SpriteDNA;
	public Sprite SpriteLVL;

	public RectTransform canvasRect;
	public UnityEngine.UI.Image Icon;
	public Text LabelValue;

	public Vector3 offsetDNA = new Vector3(0, 4, 0);
	public Vector3 offsetEXP = new Vector3(0, 2, 0);
	public Vector3 offsetLVL = new Vector3(0, 1, 0);

	public bool Scalable;

	public float LifeTime = 3;
	float timer;

	Vector3 newScale = new Vector3(0.015f, 0.015f, 0.015f);

	Vector3 offset;

	bool isActive;

	/// <summary>
	/// Until Setup is called, the timer stays at -1, so the popup never expires on its own.
	/// </summary>
	public void Setup(PickType t, float value) {
		switch (t){
		case PickType.DNA:
			Icon.sprite = SpriteDNA;
			offset = offsetDNA;
			// A random horizontal jitter of up to 2 units either way keeps repeated popups from
			// stacking on top of each other.
			offset.x += Random.Range(-2f, 2f);
			// The value is floored after taking its absolute value, so 3.7 shows "+3" and -3.7
			// shows "-3".
			LabelValue.text = value >= 0 ? "+" + Mathf.FloorToInt(value) : "-" + Mathf.FloorToInt(Mathf.Abs(value));
			break;
		case PickType.EXP:
			Icon.sprite = SpriteEXP;
			offset = offsetEXP;
			offset.x += Random.Range(-2f, 2f);
            LabelValue.text = value >= 0 ? "+" + Mathf.FloorToInt(value) : "-" + Mathf.FloorToInt(Mathf.Abs(value));
            break;
		case PickType.LVLUP:
			Icon.sprite = SpriteLVL;
			offset = offsetLVL;
			LabelValue.text = Words.GetWords("bacterio_24");
			break;
		}

		transform.position += offset;

		timer = 0;
	}

	void Init(){
		timer = -1;
		isActive = true;
	}

	void OnEnable(){
		Init();
	}

	void OnDisable(){
		
	}

	[ContextMenu("Destroy")]
	public void Destroy() {
		isActive = false;
		timer = -1;
		Push();
	}
	
	// Update is called once per frame
	void Update () {
		if(!isActive) return;
		if(timer >= 0){
			timer += Time.deltaTime;
		}
		if(timer >= LifeTime){
			Destroy();
		}
		if(PlayerFinderForCam.Instance != null) {
			// For example, an orthographicSize of 15 gives a scale of 0.015, which matches the
			// default newScale.
			float s = PlayerFinderForCam.Instance.mainCamera.orthographicSize / 1000f;
			newScale.x = newScale.y = newScale.z = s;
			canvasRect.localScale = newScale;
		}
	}
}
