/*
 * Places screen-space name labels over world points each frame. LateUpdate gathers points from
 * three sources: labels queued through AddNameplateData since the last frame, visible teammates of
 * the local player, and the local player's unoccupied horse. Each point passes a camera frustum
 * test before it is used. Draw then maps the list onto a pool of UI cells, growing the pool as
 * needed and hiding the surplus.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Landfall
{
    public class NamePlateHandler : MonoBehaviour
    {
        [SerializeField] private GameObject m_cellPrefab;
        private List<NamePlateUICell> m_spawnedCells = new List<NamePlateUICell>();
        
        [SerializeField] private AnimationCurve m_sizeOverDistanceCurve;
        
        
        private List<NamePlateData> m_customData = new List<NamePlateData>();
        /// <summary>
        /// Set in Awake; if there are several handlers, the last one to wake wins.
        /// </summary>
        public static NamePlateHandler instance;
        public void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// A queued point is kept only if a unit box around it is inside the camera frustum now,
        /// and it lasts for a single LateUpdate.
        /// </summary>
        public void AddNameplateData(Vector3 pos, string displayName)
        {
            if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(ActiveCamera.instance.cam), new Bounds(pos, Vector3.one)))
                m_customData.Add(new NamePlateData(pos, displayName));
        }
        
        private void LateUpdate()
        {
            // Rebuilt each frame; the queued custom points come first, so they get the first
            // cells.
            List<NamePlateData> namePlateData = new List<NamePlateData>();

            if (m_customData.Count > 0)
            {
                namePlateData.AddRange(m_customData);
                m_customData.Clear();
            }
            
            Camera cam = ActiveCamera.instance.cam;
            
            if (Player.localplayer != null)
            {
                if (PlayerHandler.TryGetTeam(Player.localplayer.TeamID, out Team playerTeam))
                {
                    // The local player is excluded; the other members are filtered below.
                    var players = playerTeam.Players.Where(player => !player.IsLocalPlayer());
                    foreach (var player in players)
                    {
                        if (player == null)
                            continue;

                        if (!player.gameObject.activeInHierarchy)
                            continue;

                        // The label sits 0.75 units above the head.
                        var headPos = player.GetHeadPos() + Vector3.up * 0.75f;

                        if (!GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), new Bounds(headPos, Vector3.one)))
                            continue;

                        //Draw Name
                        
                        namePlateData.Add(new NamePlateData(headPos, player.data.playerName));
                    }
                }

                // The horse gets a label only while no one rides it and it is active.
                if (Player.localplayer.data.belovedHorse 
                    && !Player.localplayer.data.belovedHorse.Occupied()
                    && Player.localplayer.data.belovedHorse.gameObject.activeInHierarchy)
                {
                    var headPos = Player.localplayer.data.belovedHorse.GetHeadPos() + Vector3.up * 0.75f;

                    if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), new Bounds(headPos, Vector3.one)))
                    {
                        namePlateData.Add(new NamePlateData(headPos, "Horse"));
                    }
                }
            }
            
            Draw(namePlateData);
        }

        /// <summary>
        /// Cell i always shows entry i; the pool only grows, so cells beyond the current count stay
        /// spawned but inactive. Example: with 5 cells and 3 entries, cells 3 and 4 are hidden.
        /// </summary>
        private void Draw(List<NamePlateData> namePlateData)
        {
            void DrawCell(NamePlateData data, NamePlateUICell cell)
            {
                Camera cam = ActiveCamera.instance.cam;
                Vector2 screenPoint = cam.WorldToScreenPoint(data.worldPosPoint);
                
                float distance = Vector3.Distance(data.worldPosPoint, cam.transform.position);
                
                
                // Scale is the curve's value at this distance times 0.4; if the curve gives 2 at
                // 10 m, the cell scale is 0.8.
                cell.transform.localScale = Vector3.one * m_sizeOverDistanceCurve.Evaluate(distance) * 0.4f;
                
                // The screen point, in pixels, becomes the cell's position.
                cell.transform.RT().position = screenPoint;
                
                cell.Setup(data.name, distance);
            }
            int requiredChilden = namePlateData.Count;
            if (requiredChilden > m_spawnedCells.Count)
            {
                int spawnDifference = requiredChilden - m_spawnedCells.Count;

                for (int i = 0; i < spawnDifference; i++)
                {
                    //Spawn
                    SpawnCell();
                }
            }

            for (int i = 0; i < m_spawnedCells.Count; i++)
            {
                if (i < requiredChilden)
                {
                    m_spawnedCells[i].gameObject.SetActive(true);
                    DrawCell(namePlateData[i], m_spawnedCells[i]);
                }
                else
                {
                    m_spawnedCells[i].gameObject.SetActive(false);
                }
            }
        }

        private void SpawnCell()
        {
            // New cells are parented under this object and must carry a NamePlateUICell.
            var cell = Instantiate(m_cellPrefab, transform);
            m_spawnedCells.Add(cell.GetComponent<NamePlateUICell>());
        }
        
        struct NamePlateData
        {
            public Vector3 worldPosPoint;
            public string name;
            public NamePlateData(Vector3 point, string name)
            {
                this.worldPosPoint = point;
                this.name = name;
            }
        }
    }
}
