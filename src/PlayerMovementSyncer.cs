/*
 * Handles two sides of movement sync for remote players. Incoming Photon events with code 1 are
 * decoded into a PlayerSyncPackage and handed to the SyncPlayerMovement found by the sender's view
 * id. OnPlayerListUpdate rebuilds that lookup whenever the player list changes, and it also
 * rebuilds the send targets. Update then revisits one target per frame, recomputes its
 * distance-based send rate, and moves its Photon player between RPC range buckets. GetRecievers
 * turns each target's rate into packet slots, and GetPlayersInRPCRange gathers bucket members for
 * a requested range.
 */
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Landfall.Network;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class PlayerMovementSyncer : MonoBehaviour
{
    public static PlayerMovementSyncer Instance { get; private set; }
    /// <summary>
    /// Keyed by PhotonView id; replaced rather than edited on each player list update.
    /// </summary>
    Dictionary<int, SyncPlayerMovement> PhotonViewIDToPlayerDic;
    /// <summary>
    /// Buckets of Photon players, one list per RPCRange value created in Awake. UpdateRPCDictionary
    /// fills them, and PlayerListWasUpdated empties them.
    /// </summary>
    Dictionary<LandfallRPC.RPCRange, List<Photon.Realtime.Player>> m_PlayersRPC_DistanceDic;

    /// <summary>
    /// Floor rate reached at maxDistace and beyond. Within minDistance, a target gets the full
    /// KnightFallKeys.MSG_PER_SECONDS.
    /// </summary>
    float minSendRate = 1;
    float minDistance = 100;
    float maxDistace = 800;

    //Additions for syncing
    List<PlayerSendTarget> playerSendTargets = new List<PlayerSendTarget>();
    /// <summary>
    /// Round-robin index into playerSendTargets. It survives list rebuilds, and Update wraps it
    /// back to 0.
    /// </summary>
    int currentListID;
    private void Awake()
    {
        Instance = this;
        PhotonViewIDToPlayerDic = new Dictionary<int, SyncPlayerMovement>();
        m_PlayersRPC_DistanceDic = new Dictionary<LandfallRPC.RPCRange, List<Photon.Realtime.Player>>();
        // Every enum value gets a list, so indexing by any RPCRange in this class finds a key.
        foreach (LandfallRPC.RPCRange item in (LandfallRPC.RPCRange[])System.Enum.GetValues(typeof(LandfallRPC.RPCRange)))
        {
            m_PlayersRPC_DistanceDic.Add(item, new List<Photon.Realtime.Player>());
        }
    }

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable.
        PhotonNetwork.NetworkingClient.EventReceived += OnEvent;
    }

    void Start()
    {
        PlayerHandler.instance.PlayerListWasUpdated += OnPlayerListUpdate;
    }

    private void Update()
    {
        if(playerSendTargets.Count == 0) {
            return;
        }
        // Only one target is re-rated per frame, so with n targets each one is refreshed every n
        // frames.
        currentListID++;
        if(currentListID >= playerSendTargets.Count)
        {
            currentListID = 0;
        }

        //Check if sendRate is out of bounds
        bool changedRateCategory = false;
        var oldRate = playerSendTargets[currentListID].sendRate;
        playerSendTargets[currentListID].sendRate = GetSendRate(playerSendTargets[currentListID].player);
        // A target not yet in a bucket (new since the list was rebuilt) is placed whatever its rate.
        if (oldRate != playerSendTargets[currentListID].sendRate || !m_PlayersRPC_DistanceDic.ContainsKey(playerSendTargets[currentListID].CurrentRange))
        {
            changedRateCategory = true;
        }

        // The bucket moves only when the rounded rate changes or the target has none.
        if (changedRateCategory)
        {           
            //Update RPC List
            var rpcRange = UpdateRPCDictionary(playerSendTargets[currentListID]);
            playerSendTargets[currentListID].CurrentRange = rpcRange;
        }

        // Editor-only log, once per frame.
        if (Application.isEditor)
        {
            Debug.Log(playerSendTargets[currentListID].player.refs.view.Owner.NickName + " New SendRate: " + playerSendTargets[currentListID].sendRate);
        }

    }

    public Photon.Realtime.Player[] GetPlayersInRPCRange(LandfallRPC.RPCRange range)
    {
        List<Photon.Realtime.Player> players = new List<Photon.Realtime.Player>();
        // Ranges are cumulative: Mid also returns Close members, Far returns Close and Mid, and
        // All, or the RPC_TO_ALL switch, returns every bucket. Close returns just its own list.
        // Each call builds a new array.
        if (range == LandfallRPC.RPCRange.All || KnightFallKeys.RPC_TO_ALL)
        {
            players.AddRange(m_PlayersRPC_DistanceDic[LandfallRPC.RPCRange.Close]);
            players.AddRange(m_PlayersRPC_DistanceDic[LandfallRPC.RPCRange.Mid]);
            players.AddRange(m_PlayersRPC_DistanceDic[LandfallRPC.RPCRange.Far]);
            players.AddRange(m_PlayersRPC_DistanceDic[LandfallRPC.RPCRange.All]);
        }
        else if(range == LandfallRPC.RPCRange.Far)
        {
            players.AddRange(m_PlayersRPC_DistanceDic[LandfallRPC.RPCRange.Close]);
            players.AddRange(m_PlayersRPC_DistanceDic[LandfallRPC.RPCRange.Mid]);
            players.AddRange(m_PlayersRPC_DistanceDic[LandfallRPC.RPCRange.Far]);
        }
        else if(range == LandfallRPC.RPCRange.Mid)
        {
            players.AddRange(m_PlayersRPC_DistanceDic[LandfallRPC.RPCRange.Close]);
            players.AddRange(m_PlayersRPC_DistanceDic[LandfallRPC.RPCRange.Mid]);
        }
        else if(range == LandfallRPC.RPCRange.Close)
        {
            return m_PlayersRPC_DistanceDic[range].ToArray();
        }

        return players.ToArray();
    }

    LandfallRPC.RPCRange UpdateRPCDictionary(PlayerSendTarget targetActor)
    {
        Photon.Realtime.Player actor = targetActor.Actor;

        LandfallRPC.RPCRange newRange = LandfallRPC.RPCRange.All;

        // Thresholds are fractions of the full rate. If MSG_PER_SECONDS were 20, Close would need
        // more than 16, Mid more than 10 and Far more than 1, while a rate of 1 or less stays All.
        float perCloseToMSG = 0.8f;
        float perMidToMSG = 0.5f;

        float closeThreshHold = KnightFallKeys.MSG_PER_SECONDS * perCloseToMSG;
        float midThreshHold = KnightFallKeys.MSG_PER_SECONDS * perMidToMSG;

        if (Application.isEditor)
        {
            Debug.Log("Checking RPC RANGE: " + targetActor.sendRate + 
                                    " Close: " + closeThreshHold +
                                    " Mid: " + midThreshHold);
        }
        //Is close if high MSGPS
        if (targetActor.sendRate > closeThreshHold)
        {
            newRange = LandfallRPC.RPCRange.Close;
        }
        else if (targetActor.sendRate > midThreshHold)
        {
            newRange = LandfallRPC.RPCRange.Mid;
        }//Medium send rate
        else if (targetActor.sendRate > 1)
        {
            newRange = LandfallRPC.RPCRange.Far;
        }//Far Send rate


        // Moves the actor between buckets. A new target starts with the enum's default range,
        // which is no bucket, so there is nothing to remove it from.
        if (newRange != targetActor.CurrentRange)
        {
            // Removal is skipped when the actor is not in its recorded bucket, as right after
            // PlayerListWasUpdated has cleared them.
            if (m_PlayersRPC_DistanceDic.ContainsKey(targetActor.CurrentRange) && m_PlayersRPC_DistanceDic[targetActor.CurrentRange].Contains(actor))
            {
                m_PlayersRPC_DistanceDic[targetActor.CurrentRange].Remove(actor);
                Debug.Log("Player: " + actor.NickName + " REMOVED FROM RPC RANGE: " + targetActor.CurrentRange);
            }

            // A duplicate is only logged; the actor is still added.
            if (m_PlayersRPC_DistanceDic[newRange].Contains(actor))
            {
                Debug.LogError("Player: " + actor.NickName + " Already exists in RPC RANGE: " + newRange + " but has range: " + targetActor.CurrentRange);
            }
            m_PlayersRPC_DistanceDic[newRange].Add(actor);
            Debug.Log("Player: " + actor.NickName + " ADDED TO RPC RANGE: " + newRange + " OLD RANGE: " + targetActor.CurrentRange);
        }

        return newRange;
    }

    int GetSendRate(Player player)
    {
        // A null player gives 0.
        if (player == null) return 0;

        // Distance is mapped from minDistance..maxDistace onto MSG_PER_SECONDS..minSendRate,
        // clamped at both ends by InverseLerp, then rounded. At 450 units the fraction is 0.5, so
        // a full rate of 20 gives RoundToInt(10.5), which is 10 because Unity rounds halves to
        // even.
        return Mathf.RoundToInt(Mathf.Lerp(KnightFallKeys.MSG_PER_SECONDS, minSendRate, Mathf.InverseLerp(minDistance, maxDistace, Vector3.Distance(Player.localplayer.transform.position, player.transform.position))));
    }

    void OnPlayerListUpdate(List<Player> players)
    {
        PhotonViewIDToPlayerDic = new Dictionary<int, SyncPlayerMovement>();
        foreach (var item in players)
        {
            // Dictionary.Add throws on a repeated view id, so the list must hold each view only
            // once.
            PhotonViewIDToPlayerDic.Add(item.refs.view.ViewID, item.refs.syncing);
        }
        // Send targets are rebuilt from the same list straight after the lookup.
        PlayerListWasUpdated(players);
    }

    void OnDisable()
    {
        PhotonNetwork.NetworkingClient.EventReceived -= OnEvent;
        PlayerHandler.instance.PlayerListWasUpdated -= OnPlayerListUpdate;
    }

    void OnEvent(EventData photonEvent)
    {
        // Only code 1 events carrying a byte array are read; everything else is ignored here.
        if (photonEvent.Code == 1 && photonEvent.CustomData is byte[] data)
        {
            int viewID = 0;
            PlayerSyncPackage package = new PlayerSyncPackage();
            try
            {
            using (MemoryStream s = new MemoryStream(data))
            {
                using (BinaryReader br = new BinaryReader(s))
                {
                    // Packet layout, in order: Int32 view id, three position floats, 6 velocity
                    // bytes and 3 aim bytes. Next come a rotation type byte, with 6 rotation bytes
                    // only when that type is below 4, then an input flag byte, with 3 horse aim
                    // bytes only when flag 16 is set, and finally a float time delta.
                    viewID = br.ReadInt32();
                    package.pos = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
                    package.vel = NetworkOptimizationHelper.ConstructVelocity(ReadExactBytes(br, 6));
                    package.aim = NetworkOptimizationHelper.ConstructDirection(ReadExactBytes(br, 3));

                    byte rotType = br.ReadByte();
                    // Types 4 and up rebuild the rotation from the type alone, with no extra
                    // bytes.
                    if (rotType >= 4)
                    {
                        package.rot = NetworkOptimizationHelper.ConstructQuaternion(rotType);
                    }
                    else
                    {
                        package.rot = NetworkOptimizationHelper.ConstructQuaternion(rotType, ReadExactBytes(br, 6));
                    }

                    // Bits 1 and 2 set x, and bits 4 and 8 set y. When opposite bits are both set
                    // they cancel, so flags 3 give x = 0.
                    byte mInputType = br.ReadByte();
                    Vector2 mInput = new Vector2();
                    //Left
                    if ((mInputType & 1) == 1)
                    {
                        mInput.x -= 1;
                    }
                    //Right
                    if ((mInputType & 2) == 2)
                    {
                        mInput.x += 1;
                    }
                    //Forward
                    if ((mInputType & 4) == 4)
                    {
                        mInput.y += 1;
                    }
                    //Backwards
                    if ((mInputType & 8) == 8)
                    {
                        mInput.y -= 1;
                    }
                    bool parkourAndHaveHorse = (mInputType & 16) == 16;
                    package.movementInput = mInput;

                    if (parkourAndHaveHorse)
                    {
                        package.horseAim = NetworkOptimizationHelper.ConstructDirection(ReadExactBytes(br, 3));
                    }

                    package.timeDelta = br.ReadSingle();
                }
            }
            }
            catch (EndOfStreamException)
            {
                // A truncated packet is dropped whole. BinaryReader throws EndOfStreamException on
                // short reads of fixed-size values, and ReadExactBytes does the same for byte
                // blocks.
                return;
            }
            // Packets whose view id is not in the current lookup are discarded.
            if (PhotonViewIDToPlayerDic.TryGetValue(viewID, out SyncPlayerMovement syncing))
            {
                syncing.AddSyncPackage(package);
            }
        }
    }

    private static byte[] ReadExactBytes(BinaryReader br, int count)
    {
        // ReadBytes returns fewer bytes instead of throwing at the end of the stream, which is why
        // the length is checked.
        byte[] bytes = br.ReadBytes(count);
        if (bytes.Length != count)
        {
            throw new EndOfStreamException();
        }
        return bytes;
    }

    //For syncing each player in based on packet id
    public void PlayerListWasUpdated(List<Player> newPlayerList)
    {
        playerSendTargets = new List<PlayerSendTarget>();
        // The new targets start in no bucket, so the old entries go too.
        foreach (List<Photon.Realtime.Player> bucket in m_PlayersRPC_DistanceDic.Values) bucket.Clear();
        for (int i = 0; i < newPlayerList.Count; i++)
        {
            // The local player is skipped, so only remote players become targets. Each starts at
            // its current distance rate and with the default range.
            if (!newPlayerList[i].IsLocalPlayer())
            {
                PlayerSendTarget target = new PlayerSendTarget();
                target.player = newPlayerList[i];
                target.Actor = target.player.refs.view.Owner;
                target.sendRate = GetSendRate(target.player);
                playerSendTargets.Add(target);
            }
        }
    }

    /// <summary>
    /// For a target with rate r, its slots are the packet numbers round(k / r × MSG_PER_SECONDS)
    /// for k = 0..r, and its owner's actor number is added when packetNumber matches one. With a
    /// full rate of 20 and r = 4, the slots are 0, 5, 10, 15 and 20; at r = 20, every number from 0
    /// to 20 matches.
    /// </summary>
    public int[] GetRecievers(int packetNumber)
    {
        List<int> recievers = new List<int>();

        for (int i = 0; i < playerSendTargets.Count; i++)
        {
            PlayerSendTarget currentTarget = playerSendTargets[i];
            int rate = currentTarget.sendRate;
            float timer = 1f / rate;
            for (int k = 0; k <= rate; k++)
            {
               
                if (Mathf.RoundToInt(k * timer * KnightFallKeys.MSG_PER_SECONDS) == packetNumber)
                {
                    recievers.Add(currentTarget.player.refs.view.OwnerActorNr);
                    break;
                }
            }
        }

        return recievers.ToArray();
    }
}

/// <summary>
/// Per-remote-player record kept by PlayerMovementSyncer: the player, its Photon owner, the last
/// rounded send rate and the RPC bucket it was last put in.
/// </summary>
public class PlayerSendTarget
{
    public Player player;
    /// <summary>
    /// Only used until PlayerListWasUpdated sets the computed rate.
    /// </summary>
    public int sendRate = 1;
    public Photon.Realtime.Player Actor;
    public LandfallRPC.RPCRange CurrentRange;
}
