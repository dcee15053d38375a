/*
 * On start, hides the main canvas, deactivates every Player and Horse, and turns off the active
 * camera. Each frame it places name labels above two head transforms. With isActivePlayer set, the
 * local player's name goes on activeHead and the teammate's name on otherHead; otherwise the two
 * names swap places.
 */
using UnityEngine;

public class EndingCutscene : MonoBehaviour
{
    public bool isActivePlayer;
    public Transform activeHead;
    public Transform otherHead;

    private void Start()
    {
        MainCanvas.instance.canvas.enabled = false;
        foreach (var player in FindObjectsOfType<Player>())
        {
            player.gameObject.SetActive(false);         
        }


        foreach (var horse in FindObjectsOfType<Horse>())
        {            
            horse.gameObject.SetActive(false);
        }


        
        ActiveCamera.instance.gameObject.SetActive(false);
    }

    private void Update()
    {
        var active = isActivePlayer ? Player.localplayer.data.playerName : PlayerHandler.instance.GetTeammateName(Player.localplayer);
        var other = !isActivePlayer ? Player.localplayer.data.playerName : PlayerHandler.instance.GetTeammateName(Player.localplayer);
        // Nameplate data is added every frame a head is active, positioned 0.15 units above the
        // head.
        if (activeHead.gameObject.activeInHierarchy)
        {
            Landfall.NamePlateHandler.instance.AddNameplateData(activeHead.transform.position + Vector3.up * 0.15f, active);
        }
        if (otherHead.gameObject.activeInHierarchy)
        {
            Landfall.NamePlateHandler.instance.AddNameplateData(otherHead.transform.position + Vector3.up * 0.15f, other);
        }
    }

    public void SetScenery()
    {
        Debug.Log("SETTING GRAVE STONE LOCATION");
        // Moves and rotates the cutscene to match the scene's GraveStoneLocation.
        transform.position = FindObjectOfType<GraveStoneLocation>().transform.position;
        transform.rotation = FindObjectOfType<GraveStoneLocation>().transform.rotation;
        
    }
}
