/*
 * Drives the pre-spawn screen that shows either an ad path or a start button. Awake fetches the
 * cooldown of the chosen spell. OnEnable resets that cooldown, hooks its tick and end events, and
 * lets CheckInapp pick which buttons to show. When the timer ends, ShowBanner runs an interstitial
 * and switches to the start button. Pressing start queues the cast of the chosen spell and hides
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



    public class EnterGameController : MonoBehaviour
    {

        void Awake()
        {
            // Fetched in Awake because OnEnable, which runs after Awake on the same object, needs
            // the timer straight away.
            timerSpell = CooldownManagerInGame.Instance.GetCooldownById(choosedSpell.ToString());
        }


        public GameObject panelParent;
        public int choosedSpell = 6;
        public GameObject logoLabel;
        public GameObject joystik;
        public Text labelTimer;

        Cooldown timerSpell;
        public GameObject buttonBanner;
        public GameObject buttonInapp;
        public GameObject buttonStart;
        public GameObject inappPanel;
        public Canvas canvas;

        public GameObject noInternetPopUp;

        public bool ignoreAds = true;

        void OnEnable()
        {
            buttonBanner.SetActive(false);
            buttonInapp.SetActive(false);
            inappPanel.SetActive(false);
            buttonStart.SetActive(false);

            // Every screen opening marks the next spawn as a first spawn.
            StatCalculator.resurectType = StatCalculator.ResurectParam.FirstSpawn;
            labelTimer.text = string.Empty;
            timerSpell.ResetCooldown();
            // When the cooldown runs out, the banner is shown automatically, followed by the start
            // button.
            timerSpell.onEnd.AddListener(new UnityAction(ShowBanner));
            timerSpell.onTick.AddListener(TimerTickHandler);
            CheckInapp();
        }
               


        void ActivateStartButton()
        {
            buttonBanner.SetActive(false);
            buttonInapp.SetActive(false);
            inappPanel.SetActive(false);
            buttonStart.SetActive(true);
            // A sortingOrder of -1 drops the canvas behind other canvases once only the start
            // button is needed; the ad layout raises it to 5.
            canvas.sortingOrder = -1;
            logoLabel.SetActive(false);
            PauseTimerResp();
        }

        void ActivateAdsButtons()
        {
            buttonBanner.SetActive(true);
            buttonInapp.SetActive(true);
            inappPanel.SetActive(false);
            buttonStart.SetActive(false);
            canvas.sortingOrder = 5;
            logoLabel.SetActive(true);
            UnPauseTimerResp();
        }

        /// <summary>
        /// Unhooks the timer events so that a later OnEnable does not stack duplicate handlers, and
        /// gives the joystick back that Update kept hidden.
        /// </summary>
        void OnDisable()
        {
            if (timerSpell != null)
            {
                timerSpell.onEnd.RemoveListener(new UnityAction(ShowBanner));
                timerSpell.onTick.RemoveListener(TimerTickHandler);
            }

            if (joystik != null)
            {
                joystik.SetActive(true);
            }

        }

        void Start()
        {

        }

        void Update()
        {
            // The joystick is forced off on every frame while this screen is active, so anything
            // that re-enables it is undone within a frame.
            if (joystik != null && joystik.activeSelf)
            {
                joystik.SetActive(false);
            }
        }




        public void UseStandartResurectSpell()
        {
            StatCalculator.resurectType = StatCalculator.ResurectParam.FirstSpawn;
            GameEventManager.Instance.QueueEvent(new SpellCastRequest(choosedSpell.ToString()));


            timerSpell.ResetCooldown();
            panelParent.SetActive(false);
        }

        void TimerTickHandler(float value)
        {
            SetLabelTimer(value);
        }

        public void SetLabelTimer(float value)
        {
            // The tick value is scaled by the spell's cooldown period and truncated to whole
            // seconds. For example, 0.25 with a 12-second period shows "3".
            labelTimer.text = ((int)(value * CooldownManagerInGame.Instance.GetCooldownById(choosedSpell.ToString()).coolDownPeriodInSeconds)).ToString();
        }

        public void PauseTimerResp()
        {
            timerSpell.Pause();
        }

        public void UnPauseTimerResp()
        {
            timerSpell.StartCooldown(false);
        }

        public void ShowBanner()
        {
            // The per-stage flag makes later CheckInapp calls for this stage go straight to the
            // start button.
            PlayerPrefsX.SetBool("stage" + StageController.currentStage + "showedads", true);
            Analytics.Tap("show_video_button");
            AlraTec.Ad.Interstitial.ShowMandatoryInterstitial();
            ActivateStartButton();
        }

        public void ShowInappPanel()
        {
            PauseTimerResp();
            inappPanel.SetActive(true);
            HideAllButtons();
        }

        public void CloseInAppPanel()
        {
            CheckInapp();
        }

        private void HideAllButtons()
        {
            buttonBanner.SetActive(false);
            buttonInapp.SetActive(false);
            buttonStart.SetActive(false);
            logoLabel.SetActive(false);
        }

        /// <summary>
        /// Decision order: an ad already shown for this stage, then the no-ads purchase flag or
        /// ignoreAds, each leads to the start button. Only when none of these applies are the ad
        /// buttons shown and the timer resumed.
        /// </summary>
        public void CheckInapp()
        {
            SoundManager.Instance.MusicLevel2.ApplySnapshot();
            if (PlayerPrefsX.GetBool("stage"+ StageController.currentStage+ "showedads", false))
            {
                ActivateStartButton();
            }
            else
            {
                if (PlayerPrefsX.GetBool(SettingStruct.InAppIDNoAds, false) || ignoreAds)
                {
                    ActivateStartButton();
                }
                else
                {
                    ActivateAdsButtons();
                }
            }
        }
    }
