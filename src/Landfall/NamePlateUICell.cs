/*
 * Fills a name plate with a name and a distance rounded to whole metres, so 12.6 shows as "13m".
 */
using TMPro;
using UnityEngine;

namespace Landfall
{
    public class NamePlateUICell : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI m_text;
        [SerializeField] private TextMeshProUGUI m_distanceText;

        public void Setup(string name, float distance)
        {
            distance = Mathf.RoundToInt(distance);
            
            m_text.text = name;
            m_distanceText.text = $"{distance}m";
        }
    }
}
