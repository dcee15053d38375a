/*
 * Wraps Steam friend queries: it lists online friends with their game state and fetches avatars as
 * sprites. Offline and invisible friends are dropped, and the rest are sorted by GameState order:
 * friends in this game first, then those not playing, then those in other games. Avatars are
 * cached per Steam ID after the first successful load; a failed load caches nothing, so the next
 * call asks Steam again.
 */
using System;
using System.Collections.Generic;
using Landfall.Network;
using Steamworks;
using UnityEngine;

namespace Landfall
{
    public static class SteamHandler
    {
        /// <summary>
        /// Holds only successfully loaded avatars.
        /// </summary>
        public static Dictionary<CSteamID, Sprite> cachedSprites = new Dictionary<CSteamID, Sprite>();

        public static IEnumerable<SteamFriendInfo> GetOnlineSteamFriends()
        {
            List<SteamFriendInfo> steamFriendStatusList = new List<SteamFriendInfo>();
            // Only immediate friends are counted and enumerated.
            int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
            for (int i = 0; i < friendCount; ++i)
            {
                var steamID = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);

                var personaState = SteamFriends.GetFriendPersonaState(steamID);

                switch (personaState)
                {
                    case EPersonaState.k_EPersonaStateOffline:
                        continue;
                    case EPersonaState.k_EPersonaStateInvisible:
                        continue;
                    default:
                        var username = SteamFriends.GetFriendPersonaName(steamID);
                        var gameState = SteamFriendInfo.GameState.NotPlaying;

                        FriendGameInfo_t gameOwnerInfo;
                        // A false result means the friend is in no game, which leaves NotPlaying.
                        if (SteamFriends.GetFriendGamePlayed(steamID, out gameOwnerInfo))
                        {
                            // Compared by app ID alone against SteamLobby.GAME_APPID.
                            gameState = gameOwnerInfo.m_gameID.AppID() == SteamLobby.GAME_APPID
                                ? SteamFriendInfo.GameState.Playing
                                : SteamFriendInfo.GameState.PlayingOtherGame;
                        }
                        steamFriendStatusList.Add(new SteamFriendInfo(steamID, username, gameState));
                        break;
                }
            }

            // List.Sort is not stable, so friends with the same state may come out in any order.
            steamFriendStatusList.Sort((f1, f2) => f1.gameState.CompareTo(f2.gameState));
            return steamFriendStatusList;
        }

        public static Sprite GetProfileImage(CSteamID steamID)
        {
            if (!cachedSprites.ContainsKey(steamID))
            {
                // If GetImageSize fails, nothing is cached and null is returned.
                int imageID = SteamFriends.GetLargeFriendAvatar(steamID);
                bool success = SteamUtils.GetImageSize(imageID, out uint width, out uint height);

                if (success)
                {
                    // Four bytes per pixel for RGBA; a 64x64 avatar needs 16384 bytes.
                    byte[] imageData = new byte[width * height * 4];
                    success = SteamUtils.GetImageRGBA(imageID, imageData, imageData.Length);

                    if (success)
                    {
                        // The texture is created without mipmaps and in sRGB space for the 8-bit
                        // RGBA data.
                        Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, mipChain: false, linear: false)
                        {
                            name = $"{steamID}({height}x{width})"
                        };

                        // Steam's rows run top-down and the texture's bottom-up, so the rows are
                        // loaded in reverse order.
                        byte[] flipped = new byte[imageData.Length];
                        // Example for a 64x64 image: each row is 256 bytes, and row 0 is copied to
                        // offset 63 × 256 = 16128.
                        int rowLength = (int)width * 4;
                        for (int row = 0; row < height; row++)
                        {
                            Buffer.BlockCopy(imageData, row * rowLength, flipped, ((int)height - 1 - row) * rowLength, rowLength);
                        }
                        texture.LoadRawTextureData(flipped);

                        // Apply uploads the loaded pixels to the GPU before the sprite is built.
                        texture.Apply();
                        Debug.Log($"Getting image for {steamID}: ({width}, {height})");
                        // The sprite covers the whole texture and has a centred pivot.
                        cachedSprites.Add(steamID,
                            Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                                new Vector2(0.5f, 0.5f)));
                    }
                }
            }

            // Also reached after a failed load, so null means no avatar yet.
            if (!cachedSprites.ContainsKey(steamID))
                return null;
        
            return cachedSprites[steamID];
        }
    }

    public class SteamFriendInfo
    {
        public CSteamID steamID;
        public string username;
        /// <summary>
        /// Sort key; the enum order sets the list order.
        /// </summary>
        public GameState gameState;

        public enum GameState
        {
            Playing,
            NotPlaying,
            PlayingOtherGame
        }

        public SteamFriendInfo(CSteamID steamID, string username, GameState gameState)
        {
            this.steamID = steamID;
            this.username = username;
            this.gameState = gameState;
        }
    }
}
