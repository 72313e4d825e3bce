/*
 * Draws an IMGUI mock banner with a clickable cross and a "disable ad" confirmation dialog. The
 * constructor subscribes HandleCrossClicked to Ad.CrossClicked, so that event sets the static
 * showDialog flag. In DrawDialog, YES disables the ad natively and clears both static flags, and
 * NO only closes the dialog.
 */
using UnityEngine;

namespace AlraTec.UI
{
    class CrossGUI 
    {
        public static bool showDialog;
        private Texture mockCrossTexture;
        public CrossGUI()
        {
            this.mockCrossTexture = Resources.Load<Texture>("am_events_mock_cross");
            Ad.CrossClicked += HandleCrossClicked;
        }
        public static bool drawMock = false;

        private static void HandleCrossClicked()
        {
            showDialog = true;
        }
        
        public void DrawDialog()
        {
            Ad.UnlockCross();
            
            var isWide = false;
            if (Camera.current != null)
            {
                isWide = Camera.current.aspect > 1f;
            }
            // In landscape the box is sized from the shorter screen side. At 1920x1080 the width
            // is 1080 and the height 540, centred at left 420 and top 270.
            float width = isWide ? Screen.height : Screen.width;
            var height = width / 2f;
            
            
            var left = (Screen.width/2) - width / 2f;
            var top = (Screen.height/2) - height / 2f;

            var rect = new Rect(left, top, width, height);
            GUI.Box(rect, "DISABLE AD?");

            // The offsets width/9 and width/3 + width/4.5 leave equal gaps of width/9 on each side
            // and between the two buttons.
            if (GUI.Button(new Rect(left + width / 9f, top + height / 3f, width / 3f, height / 3f), "YES"))
            {
                NativeBridge.DisableAd(AlraTec.currentGameObjectName);

                // After this, later CrossClicked events no longer set showDialog.
                Ad.CrossClicked -= HandleCrossClicked;
                showDialog = false;
                drawMock = false;
            }
            if (GUI.Button(new Rect(left + (width / 3f + width / 4.5f), top + height / 3f, width / 3f, height / 3f), "NO"))
            {
                showDialog = false;
            }
        }

        public void DrawMockBanner()
        {
            var banner = new Rect((Screen.width / 2) - 160, Screen.height - 60, 320, 60);
            // The cross sits near the banner's top-right corner and moves 5 pixels further in when
            // the screen is exactly as wide as the banner.
            var crossOffset = Screen.width == banner.width ? 25 : 20;

            GUI.Box(banner, string.Empty);
            if (GUI.Button(new Rect(banner.width + banner.x - crossOffset, banner.y - 10, 30, 30), mockCrossTexture, new GUIStyle(GUI.skin.label)))
            {
                Ad.OnCrossClicked();
            }
        }
    }
}
