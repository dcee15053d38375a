/*
 * Escape toggles an in-game menu; while it is open, Escape steps back a page until the page
 * handler allows closing. Each frame the canvas group fades toward the open state and takes input
 * only while open.
 */
using Landfall.UI;
using Landfall.UI.EscapeMenu;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Landfall
{
    public class EscapeMenu : RootMotion.Singleton<EscapeMenu>
    {
        public UIPage mainPage;

        private EscapeMenuPageHandler m_pageHandler;
        private CanvasGroup m_canvasGroup;
        private bool m_open;

        /// <summary>
        /// Returns false when no menu instance exists.
        /// </summary>
        public static bool Open()
        {
            if (EscapeMenu.instance == null)
            {
                return false;
            }
            return EscapeMenu.instance.m_open;
        }

        private void Start()
        {
            m_canvasGroup = GetComponent<CanvasGroup>();
            m_pageHandler = GetComponent<EscapeMenuPageHandler>();
        }
        
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (m_open)
                {
                    if (m_pageHandler.CanClose()) 
                        CloseMenu();
                    else
                        m_pageHandler.GoBack();
                }
                else
                {
                    OpenMenu();
                }
            }

            m_canvasGroup.blocksRaycasts = m_open;
            // Uses unscaled time so the fade still runs when time scale is zero; at 60 fps each
            // frame closes about a third of the gap.
            m_canvasGroup.alpha = Mathf.Lerp(m_canvasGroup.alpha, m_open ? 1 : 0, Time.unscaledDeltaTime * 20);
        }

        public void CloseMenu()
        {
            m_open = false;
        }

        public void OpenMenu()
        {
            m_open = true;
            // Opening always restarts at mainPage.
            m_pageHandler.TransistionToPage(mainPage, new SetActivePageTransistion());
        }
    }
}
