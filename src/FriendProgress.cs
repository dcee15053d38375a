/*
 * Keeps one progress byte per friend ID in a single shared handler, and merges updates so that an
 * entry's value never decreases. Local updates go through AddProgress, which GetFriendProgress
 * also reaches for an unknown ID, and each one triggers SteamStorageHandler.WriteFriendFile.
 * InsertProgress merges a serialized blob into the dictionary. FetchProgress writes one in the
 * same layout: an Int32 count followed by count pairs of a UInt64 ID and a progress byte.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Landfall.Network;
using System.Linq;
using Landfall;
using System.IO;
using Steamworks;
using Photon.Pun;

[Serializable]
public class FriendProgress
{
    public ulong FriendID;
    public byte Progress;

    public FriendProgress(ulong id, byte progress = 0)
    {
        FriendID = id;
        Progress = progress;
    }

    /// <summary>
    /// Lower values are ignored, so merging data in any order keeps the highest progress seen for a
    /// friend.
    /// </summary>
    public void SetNewProgress(byte progress)
    {
        if (Progress > progress)
        {
            return;
        }
        Progress = progress;
    }
}

public class FriendProgressHandler
{
    private static FriendProgressHandler _instance = new FriendProgressHandler();
    public static FriendProgressHandler Instance => _instance;

    public Dictionary<ulong, FriendProgress> FriendProgressDic;

    public FriendProgressHandler()
    {
        FriendProgressDic = new Dictionary<ulong, FriendProgress>();
    }

    public FriendProgress GetFriendProgress(ulong id)
    {
        if (!FriendProgressDic.ContainsKey(id))
        {
            // An unknown ID is added with progress 0, which also writes the friend file.
            AddProgress(id, 0);
        }
        return FriendProgressDic[id];
    }

    public void AddProgress(ulong id, byte newProgress)
    {
        if (!FriendProgressDic.ContainsKey(id))
        {
            FriendProgressDic.Add(id, new FriendProgress(id, 0));
        }
        FriendProgressDic[id].SetNewProgress(newProgress);
        ProgressWasUpdated();
    }

    private void ProgressWasUpdated()
    {
        SteamStorageHandler.Instance.WriteFriendFile();
    }

    public void InsertProgress(byte[] data)
    {
        int count;

        using (MemoryStream memorystream = new MemoryStream(data))
        {
            using (BinaryReader br = new BinaryReader(memorystream))
            {
                // BinaryReader reads little-endian; if the data holds fewer entries than count, a
                // read throws EndOfStreamException after the earlier entries were already merged.
                count = br.ReadInt32();

                for (int i = 0; i < count; i++)
                {
                    ulong id = br.ReadUInt64();
                    byte progress = br.ReadByte();

                    if (FriendProgressDic.ContainsKey(id))
                    {
                        FriendProgressDic[id].SetNewProgress(progress);
                    }
                    else
                    {
                        FriendProgressDic.Add(id, new FriendProgress(id, progress));
                    }
                }
            }
        }

        string debug = "New FriendProgress: \n";
        foreach (var friend in FriendProgressDic.Values)
        {
            debug += friend.FriendID.ToString() + " : " + friend.Progress.ToString() + "\n";
        }
        Debug.Log(debug);
    }

    public byte[] FetchProgress()
    {
        var list = FriendProgressDic.Values.ToList();
        // The size must be exact because a MemoryStream over a fixed array cannot grow: 4 bytes
        // for the count plus 9 per friend, so two friends give 22 bytes.
        byte[] array = new byte[sizeof(int) + (sizeof(ulong) + sizeof(byte)) * list.Count];
        using (MemoryStream outStream = new MemoryStream(array))
        {
            using (BinaryWriter bw = new BinaryWriter(outStream))
            {
                bw.Write(list.Count);
                foreach (var friend in list)
                {
                    bw.Write(friend.FriendID);
                    bw.Write(friend.Progress);
                }

                return array;
            }
        }
    }
}
