/*
 * Shows only the armor renderer at index; an index outside the array hides all of them.
 */
using UnityEngine;

public class KnightVisuals : MonoBehaviour
{
    public Renderer[] armors = new Renderer[0];
    public void SetArmorIndex(int index)
    {
        for (int i = 0; i < armors.Length; i++)
        {
            armors[i].enabled = i == index;
        }
    }
}
