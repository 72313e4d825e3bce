/*
 * Opens an ability or skill hint panel for the page the matching scroll snap is nearest to, and
 * fades a spectate overlay in or out. OpenHint and CloseHint only set IsOpen and swap panels;
 * Update moves fadeMaterial toward 1 or 0 at SpectateSpeedFade per unscaled second, then pushes it
 * into the canvas group and three materials. Enabling or disabling resets the fade to closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintViewController : MonoBehaviour
{
    private bool IsOpen = false;
    public Material matBg;
    public Material matText;
    public Material matBlur;
    public CanvasGroup canvasSpectate;

    public GameObject abyPanel;
    public GameObject skillPanel;
    public ScrollSnapRect scrollSnapAby;
    public ScrollSnapRect scrollSnapSkill;
    public CanvasGroup freePointView;
    public CanvasGroup dnaCountView;
    public CanvasGroup greenBouttonView;
    public Sprite[] iconsAby;
    public Sprite[] iconsSkill;
    public Image abiIcon;
    public Image skillIcon;

    public HintAbilitiesView hintView;
    public HintSkillView hintSkillView;

    private float fadeMaterial;
    private Texture2D tex;

    public float SpectateSpeedFade = 1;

    private void OnEnable()
    {
        IsOpen = false;
        fadeMaterial = 0;
    }

    private void OnDisable()
    {
        IsOpen = false;
        fadeMaterial = 0;
    }

    private void Update()
    {
        if (IsOpen)
        {
            fadeMaterial += SpectateSpeedFade * Time.unscaledDeltaTime;
            fadeMaterial = Mathf.Clamp01(fadeMaterial);
        }
        else
        {
            fadeMaterial -= SpectateSpeedFade * Time.unscaledDeltaTime;
            fadeMaterial = Mathf.Clamp01(fadeMaterial);
        }

        canvasSpectate.blocksRaycasts = canvasSpectate.interactable = IsOpen;
        // Alpha is doubled, so it reaches 1 halfway through the fade: with SpectateSpeedFade 1,
        // that is after 0.5 s, while the materials need 1 s.
        canvasSpectate.alpha = fadeMaterial * 2;
        SetSpecpateProperty(fadeMaterial);
    }

    private void SetSpecpateProperty(float value)
    {
        matBg.SetFloat("_DissolveAmount", Mathf.Clamp01(value));
        matText.SetFloat("_DissolveAmount", Mathf.Clamp01(value));
        matBlur.SetFloat("_Factor", Mathf.Clamp01(value));
    }


    /// <summary>
    /// An unrecognized typeHint leaves both panels as they were but still opens the overlay.
    /// </summary>
    public void OpenHint(string typeHint)
    {
        switch (typeHint)
        {
            case "abi":
                OpenAbiPanel();
                break;
            case "ski":
                OpenSkillPanel();
                break;
        }
        IsOpen = true;
    }

    public void CloseHint()
    {
        // Panels hide at once, while Update fades the overlay back out.
        IsOpen = false;
        freePointView.alpha = 1;
        dnaCountView.alpha = 1;
        greenBouttonView.alpha = 1;
        abyPanel.SetActive(false);
        skillPanel.SetActive(false);
    }

    private void OpenAbiPanel()
    {
        freePointView.alpha = 1;
        dnaCountView.alpha = 0;
        greenBouttonView.alpha = 0;
        // NearestPage indexes both the icon array and the hint id, so iconsAby needs an entry for
        // every page.
        abiIcon.sprite = iconsAby[scrollSnapAby.NearestPage];
        abyPanel.SetActive(true);
        skillPanel.SetActive(false);
        hintView.SetHint(scrollSnapAby.NearestPage);
    }

    private void OpenSkillPanel()
    {
        freePointView.alpha = 0;
        dnaCountView.alpha = 1;
        greenBouttonView.alpha = 1;
        skillIcon.sprite = iconsSkill[scrollSnapSkill.NearestPage];
        abyPanel.SetActive(false);
        skillPanel.SetActive(true);
        hintSkillView.SetHint(scrollSnapSkill.NearestPage);
    }
}
