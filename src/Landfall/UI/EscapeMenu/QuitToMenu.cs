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
        // With no current room (the connection dropped) the lobby is told all the same.
        PhotonServerConnector.SteamLobby.LeftRoom(PhotonNetwork.CurrentRoom?.Name);

        PhotonNetwork.Disconnect();
        WaitingForPlayersUI.CloseUI();
        Playfab.PlayfabHandler.SendPlaystreamEvent("disconnected_from_game", new Dictionary<string, string>());
        SceneManager.LoadScene("StartMenu");
    }
}
