/*
 * Serialises the local player's position, velocity, aim, rotation and movement keys into a compact
 * binary event, sent at a fixed rate to a set of receivers that changes with each packet number,
 * and applies received packages to remote copies. Update sends only for the local player while in
 * a room with a PlayerMovementSyncer present. WritePackage does the encoding, and AddSyncPackage
 * is the receiving side, fed with decoded packages. SetDontSyncFor opens a window during which
 * incoming packages still drive input and aim but leave position, rotation and velocity alone.
 */
using System.IO;
using ExitGames.Client.Photon;
using Landfall.Network;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

/// <summary>
/// The owner sends its movement as event 1, in the layout PlayerMovementSyncer.OnEvent decodes,
/// MSG_PER_SECONDS times a second to the receivers of each packet number. Remote copies apply the
/// packages they get and read no local input.
/// </summary>
public class SyncPlayerMovement : MonoBehaviour
{
    private Player player;
    private float sendTimer;
    private float lastSendTime;
    /// <summary>
    /// Counts 0 to MSG_PER_SECONDS - 1 and wraps; it picks which receivers the syncer returns for
    /// each packet.
    /// </summary>
    private int packetNumber;
    private float dontSyncUntil;

    private void Start()
    {
        player = GetComponent<Player>();
        if (!player.IsLocalPlayer())
        {
            player.refs.input.doInput = false;
        }
    }

    private void Update()
    {
        if (!player.IsLocalPlayer() || !PhotonNetwork.InRoom || !PlayerMovementSyncer.Instance)
        {
            return;
        }
        sendTimer += Time.deltaTime;
        float interval = 1f / KnightFallKeys.MSG_PER_SECONDS;
        if (sendTimer < interval)
        {
            return;
        }
        // Subtracting one interval instead of zeroing keeps the average rate steady: if
        // MSG_PER_SECONDS were 10 and a frame left sendTimer at 0.13, 0.03 carries over. A long
        // frame still sends only one packet.
        sendTimer -= interval;
        int[] receivers = PlayerMovementSyncer.Instance.GetRecievers(packetNumber);
        // The counter advances even when a packet goes to nobody, so the receiver rotation keeps
        // moving.
        packetNumber = (packetNumber + 1) % KnightFallKeys.MSG_PER_SECONDS;
        if (receivers.Length == 0)
        {
            return;
        }
        PhotonNetwork.RaiseEvent(1, WritePackage(), new RaiseEventOptions { TargetActors = receivers }, SendOptions.SendUnreliable);
        // Updated only when a packet is actually sent, so the time delta in the next package spans
        // any skipped slots.
        lastSendTime = Time.time;
    }

    private byte[] WritePackage()
    {
        using (MemoryStream s = new MemoryStream())
        {
            using (BinaryWriter bw = new BinaryWriter(s))
            {
                Vector3 pos = transform.position;
                // The view id comes first so the decoder can find which player the rest belongs
                // to.
                bw.Write(player.refs.view.ViewID);
                bw.Write(pos.x);
                bw.Write(pos.y);
                bw.Write(pos.z);
                bw.Write(NetworkOptimizationHelper.CompressVelocity(player.refs.rig.velocity));
                bw.Write(NetworkOptimizationHelper.CompressDirection(player.refs.cameraRot.transform.forward));
                byte rotType = NetworkOptimizationHelper.CompressQuaternion(transform.rotation, out byte[] rotBytes);
                bw.Write(rotType);
                // A rotation type below 4 means compressed bytes follow; 4 or above is written
                // alone.
                if (rotType < 4)
                {
                    bw.Write(rotBytes);
                }
                Vector2 input = player.refs.input.movementInput;
                bool driving = player.data.isDriver && player.data.currentSeat != null;
                // Bit flags: 1 left, 2 right, 4 forward, 8 back, 16 driving. Input (-1, 1) while
                // not driving gives 1 | 4 = 5; driving then adds 16 and the horse's look direction
                // follows.
                bw.Write((byte)((input.x < 0 ? 1 : 0) | (input.x > 0 ? 2 : 0) | (input.y > 0 ? 4 : 0) | (input.y < 0 ? 8 : 0) | (driving ? 16 : 0)));
                if (driving)
                {
                    bw.Write(NetworkOptimizationHelper.CompressDirection(player.data.currentSeat.horse.lookDirection));
                }
                // Seconds since the previous sent package; on the first send lastSendTime is 0, so
                // this is the whole Time.time.
                bw.Write(Time.time - lastSendTime);
            }
            // Read after the writer is disposed, which flushes it; MemoryStream.ToArray still
            // works on a closed stream.
            return s.ToArray();
        }
    }

    public void AddSyncPackage(PlayerSyncPackage package)
    {
        // Every received package turns local input off again, so this copy follows the network
        // alone.
        player.refs.input.doInput = false;
        player.refs.input.movementInput = package.movementInput;
        // A zero aim vector is skipped, since it has no direction to look along.
        if (package.aim != Vector3.zero)
        {
            player.refs.cameraRot.transform.rotation = Quaternion.LookRotation(package.aim);
        }
        if (player.data.isDriver && player.data.currentSeat != null)
        {
            player.data.currentSeat.horse.lookDirection = package.horseAim;
        }
        // Inside the no-sync window, input and aims are still applied above; only the transform
        // and velocity are left as they are.
        if (Time.time < dontSyncUntil)
        {
            return;
        }
        transform.position = package.pos;
        transform.rotation = package.rot;
        player.refs.rig.velocity = package.vel;
    }

    public void SetDontSyncFor(float seconds)
    {
        // A new call replaces the window, even with a shorter time.
        dontSyncUntil = Time.time + seconds;
    }
}

/// <summary>
/// The decoded form of one package; timeDelta is not read in this class.
/// </summary>
public class PlayerSyncPackage
{
    public Vector3 pos;
    public Vector3 vel;
    public Vector3 aim;
    public Vector3 horseAim;
    public Quaternion rot;
    public Vector2 movementInput;
    public float timeDelta;
}
