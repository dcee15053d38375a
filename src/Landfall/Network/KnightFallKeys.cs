/*
 * Shared networking constants: the custom property key strings for group, colour and armor, a
 * fixed message rate of 20 per second, and one mutable RPC flag.
 */
using ExitGames.Client.Photon;
using Landfall.Network;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Landfall.Network
{
    public static class KnightFallKeys
    {
        public static readonly string HASH_GROUP_ID_KEY = "GroupID";
        public static readonly string HASH_COLOUR_KEY = "ColourID";
        public static readonly string HASH_ARMOR_KEY = "ArmorID";
        
        public static readonly int MSG_PER_SECONDS = 20;
        public static bool RPC_TO_ALL = false;
    }
}
