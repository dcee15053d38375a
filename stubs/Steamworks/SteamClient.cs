// Stand-in for the store platform's C# wrapper (Steamworks): the signed-in user, the friends list, avatar
// images and remote storage (files in a local folder).
using System;
using System.IO;

namespace Steamworks
{
    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return new CSteamID(SteamHost.LocalId);
        }

        public static bool BLoggedOn()
        {
            return SteamHost.LoggedOn;
        }

        /// <summary>Writes a ticket of random bytes (at most cbMaxTicket) and returns its handle.</summary>
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            // In this stub the ticket is at most 240 random bytes that no backend can validate. No
            // GetAuthSessionTicketResponse_t callback is posted, unlike the real client.
            int size = Math.Min(Math.Min(cbMaxTicket, pTicket.Length), 240);
            Random.Shared.NextBytes(pTicket.AsSpan(0, size));
            pcbTicket = (uint)size;
            HAuthTicket ticket = new HAuthTicket(++SteamHost.s_lastTicket);
            return ticket;
        }

        /// <summary>
        /// Empty in this stub, so nothing is invalidated, whereas the real call cancels the ticket.
        /// </summary>
        public static void CancelAuthTicket(HAuthTicket hAuthTicket)
        {
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return SteamHost.LocalName;
        }

        public static int GetFriendCount(EFriendFlags iFriendFlags)
        {
            return (iFriendFlags & EFriendFlags.k_EFriendFlagImmediate) != 0 ? SteamHost.s_friends.Count : 0;
        }

        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
        {
            bool listed = (iFriendFlags & EFriendFlags.k_EFriendFlagImmediate) != 0;
            return listed && iFriend >= 0 && iFriend < SteamHost.s_friends.Count
                ? new CSteamID(SteamHost.s_friends[iFriend].id)
                : CSteamID.Nil;
        }

        public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend)
        {
            if (steamIDFriend.m_SteamID == SteamHost.LocalId)
            {
                return EPersonaState.k_EPersonaStateOnline;
            }
            SteamHost.Friend f = SteamHost.FindFriend(steamIDFriend.m_SteamID);
            return f == null ? EPersonaState.k_EPersonaStateOffline : f.state;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            if (steamIDFriend.m_SteamID == SteamHost.LocalId)
            {
                return SteamHost.LocalName;
            }
            return SteamHost.FindFriend(steamIDFriend.m_SteamID)?.name ?? "";
        }

        /// <summary>True while the friend is online in a game; the game id carries its app id.</summary>
        public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo)
        {
            pFriendGameInfo = default;
            SteamHost.Friend f = SteamHost.FindFriend(steamIDFriend.m_SteamID);
            if (f == null || f.appId == 0 || f.state == EPersonaState.k_EPersonaStateOffline)
            {
                return false;
            }
            pFriendGameInfo.m_gameID = new CGameID(new AppId_t(f.appId));
            pFriendGameInfo.m_steamIDLobby = new CSteamID(SteamHost.LobbyOf(f.id));
            return true;
        }

        public static int GetLargeFriendAvatar(CSteamID steamIDFriend)
        {
            // The handle is ready at once here. It is 0 for a friend without an avatar and also
            // for the local user, who is not in the friends list. The real call can return -1
            // while the image is still loading and then post AvatarImageLoaded_t.
            return SteamHost.FindFriend(steamIDFriend.m_SteamID)?.avatar ?? 0;
        }
    }

    public static class SteamUtils
    {
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            bool known = SteamHost.s_images.TryGetValue(iImage, out (int size, byte[] rgba) image);
            pnWidth = pnHeight = known ? (uint)image.size : 0;
            return known;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            if (!SteamHost.s_images.TryGetValue(iImage, out (int size, byte[] rgba) image)
                || nDestBufferSize < image.rgba.Length || pubDest.Length < image.rgba.Length)
            {
                return false;
            }
            Buffer.BlockCopy(image.rgba, 0, pubDest, 0, image.rgba.Length);
            return true;
        }
    }

    /// <summary>Files in GAME_STEAM_STORAGE_DIR (default ~/.game-steam).</summary>
    public static class SteamRemoteStorage
    {
        static string PathOf(string file)
        {
            string dir = Environment.GetEnvironmentVariable("GAME_STEAM_STORAGE_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-steam");
            }
            return Path.Combine(dir, Path.GetFileName(file));
        }

        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            if (string.IsNullOrEmpty(pchFile) || cubData < 0 || cubData > pvData.Length)
            {
                return false;
            }
            string path = PathOf(pchFile);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, pvData.AsSpan(0, cubData).ToArray());
            return true;
        }

        public static bool FileExists(string pchFile)
        {
            return !string.IsNullOrEmpty(pchFile) && File.Exists(PathOf(pchFile));
        }

        public static int GetFileSize(string pchFile)
        {
            return FileExists(pchFile) ? (int)new FileInfo(PathOf(pchFile)).Length : 0;
        }

        /// <summary>Reads now; the RemoteStorageFileReadAsyncComplete_t answer comes on the next RunCallbacks.</summary>
        public static SteamAPICall_t FileReadAsync(string pchFile, uint nOffset, uint cubToRead)
        {
            SteamAPICall_t call = SteamAPI.NewCall();
            RemoteStorageFileReadAsyncComplete_t answer = new RemoteStorageFileReadAsyncComplete_t
            {
                m_hFileReadAsync = call,
                m_eResult = EResult.k_EResultFileNotFound,
            };
            if (FileExists(pchFile))
            {
                byte[] bytes = File.ReadAllBytes(PathOf(pchFile));
                if (nOffset > bytes.Length)
                {
                    answer.m_eResult = EResult.k_EResultInvalidParam;
                }
                else
                {
                    int n = (int)Math.Min(cubToRead, (uint)bytes.Length - nOffset);
                    SteamHost.s_reads[call.m_SteamAPICall] = bytes.AsSpan((int)nOffset, n).ToArray();
                    answer.m_eResult = EResult.k_EResultOK;
                    answer.m_cubRead = (uint)n;
                }
            }
            SteamAPI.Post(answer, call, false);
            return call;
        }

        /// <summary>Copies the bytes of a finished async read (once).</summary>
        public static bool FileReadAsyncComplete(SteamAPICall_t hReadCall, byte[] pvBuffer, uint cubToRead)
        {
            if (!SteamHost.s_reads.TryGetValue(hReadCall.m_SteamAPICall, out byte[] bytes)
                || cubToRead > bytes.Length || cubToRead > pvBuffer.Length)
            {
                return false;
            }
            SteamHost.s_reads.Remove(hReadCall.m_SteamAPICall);
            Buffer.BlockCopy(bytes, 0, pvBuffer, 0, (int)cubToRead);
            return true;
        }
    }
}
