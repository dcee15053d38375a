using UnityEngine;

public class LocalPlayerDeltaOffset : MonoBehaviour
{
    public float positionAmount = 0.05f;
    public float rotationAmount = 0.05f;

    private Vector3 lastFramePos;
    private Vector3 lastForward;
    private Vector3 deltaToRemove;
    private bool hasLastFramePos;

    void Start()
    {

    }

    /// <summary>
    /// A delta given here is subtracted once from the next frame's movement, so that move causes no
    /// sway.
    /// </summary>
    private void MovePlayer(Vector3 delta)
    {
        this.deltaToRemove = delta;
    }
    /// <summary>
    /// Shifts opposite to player movement in camera space and rotates with look input, giving a
    /// lagging sway. The first frame with a local player only records its position.
    /// </summary>
    private void LateUpdate()
    {
        if (!Player.localplayer)
        {
            return;
        }
        if (!hasLastFramePos)
        {
            lastFramePos = Player.localplayer.transform.position;
            hasLastFramePos = true;
        }
        Vector3 delta = Player.localplayer.transform.position - lastFramePos;
        delta -= deltaToRemove;

        this.deltaToRemove = Vector3.zero;

        Vector2 lookInput = Player.localplayer.refs.input.lookInput;

        transform.position -= ActiveCamera.instance.transform.InverseTransformDirection(delta) * this.positionAmount;
        transform.Rotate(new Vector3(lookInput.y, -lookInput.x, 0) * this.rotationAmount, Space.World);

        lastFramePos = Player.localplayer.transform.position;
    }
}
