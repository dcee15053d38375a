/*
 * Holds one player's name, Photon ID, Steam ID, colour and armor values and ready state. The
 * constructor sets every value once, and the private setters leave UpdateReady as the only way to
 * change anything afterward, which it does for Ready.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System.Net.Sockets;
using Landfall.Network;

namespace Landfall.Network;

public class SteamPlayerWrapper
{
    public int Colour { get; private set; }
    public int Armor { get; private set; }
    public string PlayerName { get; private set; }
    public string PhotonID { get; private set; }
    public bool Ready { get; private set; }
    public ulong SteamID { get; private set; }

    public SteamPlayerWrapper(string playerName, string photonID, int colour, int armor, bool ready, ulong id)
    {
        this.PlayerName = playerName;
        this.PhotonID = photonID;
        this.Colour = colour;
        this.Armor = armor;
        this.Ready = ready;
        this.SteamID = id;
    }

    public void UpdateReady(bool ready)
    {
        this.Ready = ready;
    }
}
