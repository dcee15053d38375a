/*
 * Main menu play button that slides into place only while Photon is connected and ready and the
 * Steam lobby says the player is inside with a ready party. Otherwise it slides down and disables
 * itself. Hover and click are kept in public flags that the sword animation reads. While the
 * button is hidden and not yet clicked, a status line explains the wait.
 */
using Photon.Pun;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Landfall.UI.MainMenu;

public class PlayButton : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
    private const string CONNECTING_TEXT = "CONNECTING...";
    private const string FRIEND_IN_GAME_TEXT = "FRIEND IN-GAME";

    [SerializeField] private TextMeshProUGUI m_ConnectingText;
    public bool HoveredOn;
    public bool Clicked;

    private Vector2 anchoredPos;
    private Vector2 anchoredPosDown;
    private RectTransform rect;
    private Button butt;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(delegate
        {
            Clicked = true;
        });
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        HoveredOn = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HoveredOn = false;
    }

    private void Start()
    {
        rect = GetComponent<RectTransform>();
        anchoredPos = rect.anchoredPosition;
        // The hidden spot is 300 units below the laid-out position, and the button starts there.
        anchoredPosDown = anchoredPos + Vector2.down * 300f;
        rect.anchoredPosition = anchoredPosDown;
        butt = GetComponent<Button>();
    }

    public void Update()
    {
        // Cleared every frame so that the text shows only when the branch below sets it.
        m_ConnectingText.text = string.Empty;
        
        if(PhotonNetwork.IsConnectedAndReady && PhotonServerConnector.SteamLobby.IsInsideLobby && PhotonServerConnector.SteamLobby.IsPartyReady())
        {
            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, anchoredPos, Time.unscaledDeltaTime * 10f);
            butt.enabled = true;
        }
        else
        {
            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, anchoredPosDown, Time.unscaledDeltaTime * 10f);
            butt.enabled = false;

            if (!Clicked)
            {
                // When connected and inside the lobby, the only way to reach here is an unready
                // party, which gives the friend-in-game text. Every other case shows the
                // connecting text.
                m_ConnectingText.text = PhotonNetwork.IsConnectedAndReady && PhotonServerConnector.SteamLobby.IsInsideLobby ?
                    PhotonServerConnector.SteamLobby.IsPartyReady() ? CONNECTING_TEXT : FRIEND_IN_GAME_TEXT : CONNECTING_TEXT;
            }
        }
    }
}
