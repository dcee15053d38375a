using UnityEngine;

/// <summary>
/// The class name does not match the file name, and Start and Update are empty.
/// </summary>
public class Ability_Punch : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
