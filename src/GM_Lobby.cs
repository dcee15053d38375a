/*
 * Runs a networked lobby that waits for players and then hands control to an adventure game mode.
 * Each frame the lobby counts toward a forced start, and once the room is full, the timer runs out
 * or a key chord is pressed, it asks every client to request a start. Only the master client turns
 * that request into one buffered start call. Each client then spawns its own player, waits for all
 * players to appear, fades the screen and swaps this object for the target game mode. Until then,
 * a local death moves that player near the start position, and two seconds later the player is
 * revived.
 */
using Landfall;
using Photon.Pun;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class GM_Lobby : MonoBehaviour
{
    public GameObject targetGameMode;
    private PhotonView view;
    public static GM_Lobby instance;
    /// <summary>
    /// Guards the start call so that a repeated or buffered call spawns only one player per client.
    /// </summary>
    bool m_StartedGame = false;

    public Action startGameAction = null;

    /// <summary>
    /// Counts unscaled seconds until the countdown starts; past 120 the start is forced even if the
    /// room is not full.
    /// </summary>
    float m_ForceTimer = 0f;
    const float Force_Start_Timer = 120f;

    bool countdownStarted = false;

    public Transform startPos;


    private void Awake()
    {
        instance = this;
        
    }
    void Start()
    {
        view = GetComponent<PhotonView>();
        PlayerHandler.instance.AddPlayerSpawnAction(PlayerSpawned);
        PlayerHandler.instance.AddPlayerDeadAction(PlayerDied);

        WaitingForPlayersUI.ShowUI();
        TransistionHandler.FadeOut();

    }

    [PunRPC]
    public void RPCA_RequestStartGame()
    {
        if(PhotonNetwork.IsMasterClient)
        {
            // Every client receives the request, but only the master forwards it, and only before
            // the start, so one buffered start call goes out; late joiners also receive it.
            if (m_StartedGame) return;

            view.RPC("RPCA_StartGame", RpcTarget.AllBufferedViaServer);
        }
    }
   
    [PunRPC]
    public void RPCA_StartGame()
    {
        if (m_StartedGame) return;

        if (PhotonNetwork.IsMasterClient)
        {
            // Close the room for new players.
            PhotonNetwork.CurrentRoom.IsOpen = false;

        }
        m_StartedGame = true;

        // Spreads players along x by actor number; for example, actor 3 spawns at x = 1500.
        Vector3 pos = new Vector3(PhotonNetwork.LocalPlayer.ActorNumber * 500, 0, 0);

        GameObject playerObject = PlayerHandler.instance.SpawnPlayer(pos);


        // Searches down from 500 units above the spawn point to place the player on the ground.
        playerObject.transform.position = PhysicsFunctions.GetGroundPos(playerObject.transform.position + Vector3.up * 500, false);
        playerObject.GetComponent<Player>().data.playerActive = false;

        StartCoroutine(IStartGame());
    }

    void Update()
    {
        // Once the request is sent, the timer, the debug output and the expected-user check all
        // stop.
        if (countdownStarted) return;
        m_ForceTimer += Time.unscaledDeltaTime;

        bool forceStart = Input.GetKeyDown(KeyCode.I) && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftControl);

        if ((PhotonNetwork.CurrentRoom.PlayerCount >= PhotonNetwork.CurrentRoom.MaxPlayers || m_ForceTimer > Force_Start_Timer) || forceStart)
        {
            countdownStarted = true;
            // start game
            view.RPC("RPCA_RequestStartGame", RpcTarget.All);

        }

        if (Input.GetKeyDown(KeyCode.P) && Application.isEditor)
        {
            Debug.Log("Visible: " + PhotonNetwork.CurrentRoom.IsVisible + " Open: " + PhotonNetwork.CurrentRoom.IsOpen + " Expected: " + PhotonNetwork.CurrentRoom.ExpectedUsers.Length);

            foreach (string s in PhotonNetwork.CurrentRoom.ExpectedUsers)
            {
                Debug.Log("EXPECTED: " + s);
            }
            foreach (var item in PhotonNetwork.CurrentRoom.Players)
            {
                Debug.Log("INSIDE: " + item.Value.NickName);
            }
        }

        if (PhotonNetwork.IsMasterClient)
        {
            CheckForExpectedUsers();
        }
    }

    /// <summary>
    /// Drops expected-user names that already match a player in the room; for example, expected [A,
    /// B] with A inside becomes [B], and an empty result clears the list.
    /// </summary>
    void CheckForExpectedUsers()
    {
        bool hasChanged = false;
        
        if(PhotonNetwork.CurrentRoom.ExpectedUsers == null)
        {
            return;
        }
        var expectedUsers = PhotonNetwork.CurrentRoom.ExpectedUsers.ToList();
        var playerNames = PhotonNetwork.CurrentRoom.Players.Values.Select(player => player.NickName).ToList();

        // Walks backward so removals do not shift entries that have not been checked yet.
        for (int i = expectedUsers.Count - 1; i >= 0; i--)
        {
            string s = expectedUsers[i];
            if (playerNames.Contains(s))
            {
                Debug.Log("Player: " + s + " Is EXPECTED BUT IS INSIDE?");

                expectedUsers.Remove(s);
                hasChanged = true;
            }
        }

        if (hasChanged)
        {
            if (expectedUsers.Count == 0)
            {
                PhotonNetwork.CurrentRoom.ClearExpectedUsers();
                return;
            }
            if(PhotonNetwork.CurrentRoom.SetExpectedUsers(expectedUsers.ToArray()))
            {
                Debug.Log("Set new expectedUSers: " + expectedUsers.Count);
            }
            else
            {
                Debug.LogError("ERROR Setting new expectedUSers: " + expectedUsers.Count);
            }
        }
    }
    void PlayerSpawned(Player player)
    {
        Debug.Log("Player Spawned: TEAM: " + player.TeamID);
    }

    [PunRPC]
    void RPCA_SetPlayerPos(int playerID, Vector3 pos, float delay = 0)
    {
        // A zero delay moves the view at once; any other delay waits first.
        if (delay == 0)
        {
            PhotonNetwork.GetPhotonView(playerID).transform.position = pos;
        }
        else
        {
            StartCoroutine(ISetPlayerPos(playerID, pos, delay));
        }
    }

    static IEnumerator ISetPlayerPos(int playerID, Vector3 pos, float delay)
    {
        yield return new WaitForSeconds(delay);
        PhotonNetwork.GetPhotonView(playerID).transform.position = pos;
    }


    void PlayerDied(Player player)
    {
        if (player.IsLocalPlayer())
        {
            // set player back to that spot;
            view.RPC("RPCA_SetPlayerPos", RpcTarget.All, player.refs.view.ViewID, GetRanomSpawnPoint(), 2f);

        }

        // Runs on every client for every death, so each copy of the player is revived locally.
        StartCoroutine(IRespawnPlayer(player));
    }
    IEnumerator IRespawnPlayer(Player player)
    {
        yield return new WaitForSeconds(2);

        player.GetComponent<Pl_Revive>().RPCA_Revive();

        player.data.currentHealthPercentage = 100;

        player.data.ResetItems();
    }

    Vector3 GetRanomSpawnPoint()
    {
        // Offsets the start position by 5 units in a random direction, then finds the ground from
        // 500 units above.
        return PhysicsFunctions.GetGroundPos(startPos.position + UnityEngine.Random.onUnitSphere * 5f + Vector3.up * 500, true);
    }
    
    IEnumerator IStartGame()
    {
        // Waits at most about 31 seconds for every room member to have a spawned player.
        float safetyCounter = 31f;
        while (safetyCounter > 0)
        {
            safetyCounter -= Time.deltaTime;
            if (PlayerHandler.instance.CurrentPlayers.Count == PhotonNetwork.CurrentRoom.Players.Count)
            {
                break;
            }
            yield return null;
        }

        TransistionHandler.FadeIn(() => {
            WaitingForPlayersUI.CloseUI();
            TransistionHandler.FadeOut();
        });

        // Clears the death handlers so that the lobby's respawn logic stops once the game mode
        // runs.
        PlayerHandler.instance.ClearPlayerDeadActions();



        targetGameMode.SetActive(true);
        // No yield follows, so the lines below still run in this frame even though deactivating
        // this object stops its coroutines.
        gameObject.SetActive(false);

        targetGameMode.GetComponent<GM_Adventure>().Commence();

        startGameAction?.Invoke();
    }
}
