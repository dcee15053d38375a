using UnityEngine;

public class Buildings : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        foreach(MeshRenderer mesh in GetComponentsInChildren<MeshRenderer>())
        {
            // Every child that has a MeshRenderer is moved onto layer 19.
            mesh.gameObject.layer = 19;
        }
    }
}
