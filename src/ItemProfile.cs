/*
 * Shows one saved profile in a list: an icon, level and name loaded from PlayerPrefs under a key,
 * plus a marker when it is the selected profile. SetupItem renames the GameObject to that key.
 * Update and SelectProfile compare and store that name, which ties this item to DataManager's
 * selected profile.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemProfile : MonoBehaviour {

    public Image iconProfile;
    public Sprite[] iconsArray;
    public Text levelLabel;
    public Text nameLabel;
    public GameObject selectedIcon;
    public GameObject profileWindow;

    [System.NonSerialized]
    public ProfileData profileItem;
    public int Index = 0;
    public string UserName = string.Empty;


	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

        if(DataManager.Instance == null) {
            return;
        }

        // Selection is matched by GameObject name, which SetupItem sets to the PlayerPrefs key.
        if(gameObject.name == DataManager.Instance.GetSelectedProfile()) {
            SetSelectableIcon(true);
        } else {
            SetSelectableIcon(false);
        }

	}


    /// <summary>
    /// Грузит данные из пивота
    /// </summary>
    public void SetupItem(string value, int index) {
        
        // A null or empty key leaves the item untouched.
        if(value == string.Empty || value == null) {
            return;
        }

        // profileItem is replaced before the key check, so a missing key leaves a fresh, unloaded
        // ProfileData and keeps the old name and labels.
        profileItem = new ProfileData();

        if(!PlayerPrefs.HasKey(value)) {
            return;
        }


        gameObject.name = value;
        // After loading, iconID is read as 1-based: iconID 1 selects iconsArray[0].
        profileItem.Load(PlayerPrefs.GetString(value, string.Empty));


        //Setting icons

        iconProfile.sprite = iconsArray[profileItem.iconID - 1];
        levelLabel.text = profileItem.level.ToString();
        nameLabel.text = profileItem.nameUser;
        Index = index;
        UserName = profileItem.nameUser;
    } 

    void SetSelectableIcon(bool value) {
        // SetActive is called only when the state differs, which avoids repeating the call every
        // frame.
        if(selectedIcon.activeSelf != value)
            selectedIcon.SetActive(value);
    }

    public void SelectProfile() {

        if(DataManager.Instance == null) {
            return;
        }

        // The selection is stored by name; Update on every item then moves the marker to match.
        DataManager.Instance.SetSelectedProfile(gameObject.name);

    }
}
