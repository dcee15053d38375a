using UnityEngine;

public class AdjustGrid : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Fix();
    }

    public void Fix()
    {
        // Moves the object 1000 units down once at Start; calling Fix again moves it down another
        // 1000.
        transform.position += Vector3.down * 1000;
    }
}
