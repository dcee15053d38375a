/*
 * Main menu page handler that records whether each new page needs the background. Every frame it
 * then fades a shared background group toward full or zero alpha, using unscaled time.
 */
using UnityEngine;

namespace Landfall.UI.MainMenu;

public class MainMenuPageHandler : UIPageHandler<MainMenuPage>
{
    public CanvasGroup m_backgroundAlphaGroup;
    private bool m_requiresAlpha;

    public override void TransistionToPage(MainMenuPage page, PageTransistion pageTransistion)
    {
        base.TransistionToPage(page, pageTransistion);
        m_requiresAlpha = page.NeedsBackground();
    }

    private void Update()
    {
        m_backgroundAlphaGroup.alpha = Mathf.Lerp(m_backgroundAlphaGroup.alpha, m_requiresAlpha ? 1f : 0f, Time.unscaledDeltaTime * 15f);
    }
}
