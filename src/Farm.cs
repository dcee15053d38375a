/*
 * A trigger area that tracks which players are inside, notifies each player on entry and exit, and
 * reports whether the local player or an enemy is present. Its tier drops by one at each switch
 * from night to day, and its collider stays disabled until tier reaches zero. While the local
 * player is inside at night, its child TownObjects are switched into night mode. On start it
 * labels the town, sets layer 10, and swaps in the "to" material for any material whose name
 * contains "TOWN".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Farm : MonoBehaviour
{
    public int tier;
    Collider col;
    public bool playHeader = true;
    public bool switchMat = true;

    public Material from;
    public Material to;

    bool nightObjectsOn;
    bool isNight;
    TownObject[] townObjects;
    private void Awake()
    {
        townObjects = GetComponentsInChildren<TownObject>();
        col = GetComponent<Collider>();


        // Tiers above zero start with the trigger off, so no enter or exit events occur yet. For
        // example, tier 2 is enabled when the second night ends.
        if (tier>0 && col)
        {
            col.enabled = false;
        }
    }
    private void Start()
    {
        var nameLabel = GetComponentInChildren<TMPro.TextMeshPro>();
        if (nameLabel)
        {
            nameLabel.text = townName.ToUpper();
        }

        if (Application.isPlaying)
        {
            gameObject.layer = 10;
        
        }

        var rens = GetComponentsInChildren<Renderer>();

        if (switchMat)
        {
            for (int i = 0; i < rens.Length; i++)
            {
                // The material array is edited and then assigned back as a whole so the renderer
                // receives the change.
                Material[] mats = rens[i].sharedMaterials;
                for (int j = 0; j < mats.Length; j++)
                {
                    if (mats[j].name.Contains("TOWN"))
                    {
                        mats[j] = to;
                    }
                }
                rens[i].sharedMaterials = mats;
            }
        }

    }

    List<Player> playersInTown = new List<Player>();
    internal bool HasLocalPlayer()
    {
        for (int i = 0; i < playersInTown.Count; i++)
        {
            if (playersInTown[i] == Player.localplayer)
            {
                return true;
            }
        }

        return false;
    }

    private void Update()
    {
        if (!Player.localplayer)
        {
            return;
        }
        if (TimeOfDay.IsNight())
        {
            if (!isNight)
            {             
                isNight = true;
            }
        }
        else
        {
            // Runs once per transition from night to day. It needs a local player, because Update
            // returns early without one.
            if (isNight)
            {
                tier--;
                if (tier <= 0 && col)
                {
                    col.enabled = true;
                }
                isNight = false;
            }
        }


        // Night objects are toggled only when the wanted state changes, not on every frame.
        bool nightObjectsOnShouldBe = hasLocalPlayer && TimeOfDay.IsNight();
        if (nightObjectsOnShouldBe != nightObjectsOn)
        {
            nightObjectsOn = nightObjectsOnShouldBe;
            Debug.Log("Night objects on " + nightObjectsOn);
            for (int i = 0; i < townObjects.Length; i++)
            {
                Debug.Log("Night objects on " + nightObjectsOn + " " + i);
                townObjects[i].ToggleNight(nightObjectsOn);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        Player pl = other.GetComponentInParent<Player>();
        if (pl)
        {
            // The list allows duplicates. Each entering collider of a player adds one entry, and
            // each exiting collider removes one.
            playersInTown.Add(pl);
            pl.EnterFarm(this);
            if (pl.IsLocalPlayer())
            {
                hasLocalPlayer = true;
            }
        }
    }
    public void OnTriggerExit(Collider other)
    {
        Player pl = other.GetComponentInParent<Player>();
        playersInTown.Remove(pl);
        if (pl)
        {
            pl.ExitFarm(this);
            if (pl.IsLocalPlayer())
            {
                hasLocalPlayer = false;
            }
        }
    }
    bool hasLocalPlayer;
    public string townName;

    /// <summary>
    /// Returns true if any tracked player has a different TeamID from the given player, and false
    /// for an empty town.
    /// </summary>
    internal bool HasEnemeies(Player player)
    {
        for (int i = 0; i < playersInTown.Count; i++)
        {
            if (playersInTown[i].TeamID != player.TeamID)
            {
                return true;
            }
        }
        return false;
    }
}
