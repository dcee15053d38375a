/*
 * Writes the Photon connection status into this object's TextMeshPro label every frame. In the
 * editor it shows room and player counts, client state, region and app version; in builds it shows
 * only region and version. Region codes are looked up in a fixed table, falling back to "None".
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PhotonVersionText : MonoBehaviour
{
    private TextMeshProUGUI m_Text;
    private Dictionary<string, string> m_RegionLookUp = new Dictionary<string, string>()
    {
        { "us/*", "North America" },
        { "eu/*", "Europe" },
        { "kr/*", "South Korea" },
        { "au/*", "Australia" },
        { "sa/*", "South America" },
        { "za/*", "South Africa" }
    };

    private void Awake()
    {
        m_Text = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (Application.isEditor)
        {
            m_Text.text = "Nr Of Rooms: " + PhotonNetwork.CountOfRooms.ToString() + "Nr Of Players: " + PhotonNetwork.CountOfPlayers.ToString() + " State: " + PhotonNetwork.NetworkingClient.State.ToString() + " Region: " + GetRegionPrettyText(PhotonNetwork.CloudRegion) + " Version: " + PhotonNetwork.AppVersion;
        }
        else
        {
            m_Text.text = "Region: " + GetRegionPrettyText(PhotonNetwork.CloudRegion) + " Version: " + PhotonNetwork.AppVersion;
        }
    }
    private string GetRegionPrettyText(string smallRegion)
    {
        // Null is checked first because Dictionary.ContainsKey throws on a null key.
        if (smallRegion == null)
            return "None";
        if (m_RegionLookUp.ContainsKey(smallRegion))
            return m_RegionLookUp[smallRegion];
        return "None";
    }
}
