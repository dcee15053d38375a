/*
 * Armor tab group that restores the saved armor choice on start. When a tab is chosen, it saves
 * that index and passes it to the connector.
 */
using System.Linq;
using UnityEngine;

namespace Landfall.UI.MainMenu;

public class ArmorSelectionTABS : TABS<ArmorSelectionButton>
{
    public PhotonServerConnector Connector;

    protected override void Start()
    {
        int index = PlayerPrefs.GetInt("selectedArmorIndex", 0);

        // Throws if no child button has the saved index, because it reads element zero of the
        // filtered array.
        Select(GetComponentsInChildren<ArmorSelectionButton>()
            .Where(button => button.index == index)
            .ToArray()[0]);
    }

    public override void OnSelected(ArmorSelectionButton button)
    {
        PlayerPrefs.SetInt("selectedArmorIndex", button.index);
        Connector.ChangedLocalArmorType(button.index);
    }
}
