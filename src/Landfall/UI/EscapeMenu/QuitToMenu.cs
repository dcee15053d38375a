using System.Collections.Generic;
using Photon.Pun;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Landfall.UI.EscapeMenu;

public class QuitToMenu : MonoBehaviour
{
    public void Quit()
    {
        // Needs a current room. If there is none, CurrentRoom is null and this throws before the
        // disconnect.
        PhotonServerConnector.SteamLobby.LeftRoom(PhotonNetwork.CurrentRoom.Name);

        PhotonNetwork.Disconnect();
        WaitingForPlayersUI.CloseUI();
        Playfab.PlayfabHandler.SendPlaystreamEvent("disconnected_from_game", new Dictionary<string, string>());
        SceneManager.LoadScene("StartMenu");
    }
}
