/*
 * One row in the friend invite list, showing a Steam friend's name, play status and avatar. The
 * invite page calls Setup with the friend and with itself. A click then sends a lobby invite to
 * that friend and asks the page to go back. A hover highlight fades in and out every frame.
 */
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Landfall.UI.MainMenu;

public class InviteCellUI : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler, IPointerClickHandler
{
    public CanvasGroup m_selectedGroup;
    public Image m_image;
    public TextMeshProUGUI m_usernameText;
    public TextMeshProUGUI m_statusText;
    public Color m_onlineColor;
    public Color m_playingColor;
    public Color m_playingOtherColor;

    private CSteamID friendSteamID;
    private MainMenuInvitePage invitePage;
    private bool hoveredOn;

    public void OnPointerEnter(PointerEventData eventData)
    {
        hoveredOn = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hoveredOn = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    private void Update()
    {
        // Eases the alpha toward 1 or 0 by 20 times the unscaled frame time, so it animates
        // regardless of Time.timeScale. At 60 fps about a third of the remaining gap closes each
        // frame.
        m_selectedGroup.alpha = Mathf.Lerp(m_selectedGroup.alpha, hoveredOn ? 1 : 0, Time.unscaledDeltaTime * 20f);
    }

    private void OnClick()
    {
        PhotonServerConnector.GetSteamLobby().InviteFriend(friendSteamID);
        invitePage.GoBack();
    }

    public void Setup(SteamFriendInfo steamFriend, MainMenuInvitePage invitePage)
    {
        this.invitePage = invitePage;
        friendSteamID = steamFriend.steamID;
        this.m_usernameText.text = steamFriend.username;

        // For any other state, the status text and color are left unchanged.
        switch (steamFriend.gameState)
        {
            case SteamFriendInfo.GameState.Playing:
                this.m_statusText.text = "Playing Knightfall";
                this.m_statusText.color = m_playingColor;
                break;
            case SteamFriendInfo.GameState.NotPlaying:
                this.m_statusText.text = "Online";
                this.m_statusText.color = m_onlineColor;
                break;
            case SteamFriendInfo.GameState.PlayingOtherGame:
                this.m_statusText.text = "Playing Other Game";
                this.m_statusText.color = m_playingOtherColor;
                break;
        }
        
        m_image.sprite = null;
        
        // Makes up to five attempts back to back with no wait between them. If every attempt
        // returns null, the image is left without a sprite.
        for (int i = 0; i < 5; i++)
        {
            m_image.sprite = SteamHandler.GetProfileImage(steamFriend.steamID);
            
            if(m_image.sprite != null) break;
            
            Debug.Log($"Failed to get profile image for {steamFriend.steamID}. Trying again!");
        }
    }
}
