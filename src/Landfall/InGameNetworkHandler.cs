/*
 * After a Photon disconnect, fades out, makes sure the client is disconnected and returns to the
 * first build scene.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.SceneManagement;

namespace Landfall
{
    public class InGameNetworkHandler : MonoBehaviourPunCallbacks
    {
        public override void OnDisconnected(DisconnectCause cause)
        {
            base.OnDisconnected(cause);
            TransistionHandler.FadeOut(null);
            
            PhotonNetwork.Disconnect();
            
            SceneManager.LoadScene(0);
        }
    }
}
