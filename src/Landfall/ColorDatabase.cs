/*
 * Holds a colour palette asset, loaded lazily from Resources under the name "ColorDatabase" on
 * first access to Instance.
 */
using UnityEngine;

namespace Landfall
{
    [CreateAssetMenu(fileName = "ColorDatabase", menuName = "Landfall/Knightfall/ColorDatabase")]
    public class ColorDatabase : ScriptableObject
    {
        private static ColorDatabase _instance;
        
        public static ColorDatabase Instance
        {
            get
            {
                // If the asset is missing, Instance stays null and the load is retried on each
                // access.
                if (_instance == null)
                {
                    _instance = Resources.Load<ColorDatabase>("ColorDatabase");
                }
		
                return _instance;
            }
        }
        public Color[] colors = new Color[40];
    }
}
