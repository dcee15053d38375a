/*
 * Saves and loads friend progress bytes in Steam Remote Storage under one file name. Writing is
 * synchronous and takes its bytes from FriendProgressHandler. Reading checks that the file exists
 * and starts an asynchronous read of the whole file; OnReadAsyncComplete then hands the bytes to
 * FriendProgressHandler through the call result that the constructor binds.
 */
using Steamworks;
using UnityEngine;

namespace Landfall
{
    public class SteamStorageHandler
    {
        private const string FRIEND_FILE_NAME = "FriendKnightProgress.knightfall";

        private CallResult<RemoteStorageFileReadAsyncComplete_t> m_ReadAsyncCompleteCallResult;

        private static SteamStorageHandler _instance = new SteamStorageHandler();
        public static SteamStorageHandler Instance => _instance;

        public SteamStorageHandler()
        {
            m_ReadAsyncCompleteCallResult =
                CallResult<RemoteStorageFileReadAsyncComplete_t>.Create(OnReadAsyncComplete);
        }

        #region API stuff

        public void WriteFriendFile()
        {
            byte[] bytes = FriendProgressHandler.Instance.FetchProgress();
            // Writes the whole file and replaces any earlier contents.
            if(SteamRemoteStorage.FileWrite(FRIEND_FILE_NAME, bytes, bytes.Length))
            {
                Debug.Log("SteamStorage:  Wrote New File: " + bytes.Length.ToString() + " Bytes");
            }
            else
            {
                Debug.LogError($"ERROR Writing file: {FRIEND_FILE_NAME}");
            }
        }

        public void ReadFriendFile()
        {
            if(!SteamRemoteStorage.FileExists(FRIEND_FILE_NAME))
            {
                Debug.Log($"No Friend Progress Exist!");
                return;
            }
            Debug.Log($"Friend Progress Exist!");
            int fileSize = SteamRemoteStorage.GetFileSize(FRIEND_FILE_NAME);
            //Read file async
            SteamAPICall_t handle = SteamRemoteStorage.FileReadAsync(FRIEND_FILE_NAME, 0, (uint)fileSize);
            // Ties the request to the call result; the completion is delivered to
            // OnReadAsyncComplete when Steam callbacks run.
            m_ReadAsyncCompleteCallResult.Set(handle);
        }

        private void OnReadAsyncComplete(RemoteStorageFileReadAsyncComplete_t param, bool biofailure)
        {
            // An I/O failure in the call itself; no data is taken.
            if(biofailure)
            {
                Debug.LogError("BioFail!!");
                return;
            }
            var result = param.m_eResult;
            if(result != EResult.k_EResultOK)
            {
                Debug.LogError("ReadAsyncComplete Error: " + result.ToString());
                return;
            }
            Debug.Log("ReadAsyncComplete Complete");
            // Sized from the byte count Steam reports as read.
            var bytes = new byte[param.m_cubRead];
            if(SteamRemoteStorage.FileReadAsyncComplete(param.m_hFileReadAsync, bytes, param.m_cubRead))
            {
                Debug.Log("Success read: " + bytes.Length.ToString() + " bytes!");
                // Progress is inserted only after a successful copy.
                FriendProgressHandler.Instance.InsertProgress(bytes);
            }
            else
            {
                Debug.LogError("Failed to readComplete Async!");
            }
        }
        #endregion
    }
}
