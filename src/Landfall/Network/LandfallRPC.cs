using System;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Landfall.Network;

/// <summary>
/// A class to simplify large RPC usage.
/// RPC's are priamrily used for voices, but can be used for other purposes
/// </summary>
public static class LandfallRPC
{
    /// <summary>
    /// The values rise from Close to All. How they select players is decided in
    /// GetPlayersInRPCRange.
    /// </summary>
    public enum RPCRange
    {
        Close = 100,
        Mid = 300,
        Far = 800,
        All = 1000,
    }
    
    /// <summary>
    /// Sends an RPC to play a voice on a client. 
    /// </summary>
    /// <param name="targetView">The view player character</param>
    /// <param name="rpcName">The specified RPC name</param>
    /// <param name="targets">The target players of the RPC</param>
    /// <param name="range">The voice range. See, Landfall.Network.LandfallRPC.RPCRange</param>
    /// <param name="parameters">The voice clip index</param>
    public static void RPC(PhotonView targetView, string rpcName, RpcTarget targets, LandfallRPC.RPCRange range, params object[] parameters)
    {
        // With no PlayerMovementSyncer instance, the player array stays empty rather than null.
        Photon.Realtime.Player[] targetPlayers = Array.Empty<Photon.Realtime.Player>();
        
        if (PlayerMovementSyncer.Instance)
        {
            targetPlayers = PlayerMovementSyncer.Instance.GetPlayersInRPCRange(range);
        }

        Debug.Log($"Landfall RPC: {rpcName} In Range: {range.ToString()} To: {targetPlayers.Length} Clients!");

        targetView.RPC(rpcName, targets, targetPlayers, parameters);
    }
}
