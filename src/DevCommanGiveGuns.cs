/*
 * On the local player only, pressing H, J, K or L drops loot database item 3, 4, 5 or 6 at the
 * right hand position with this object's rotation. On any other player, Start destroys just this
 * component, so Update never runs there.
 */
using UnityEngine;

public class DevCommanGiveGuns : MonoBehaviour
{
    Player m_Player;
    void Start()
    {
        m_Player = GetComponent<Player>();
        if (Player.localplayer != m_Player)
        {
            Destroy(this);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            LootDatabase.instance.DropItem(3, m_Player.refs.rightHand.position, transform.rotation);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            LootDatabase.instance.DropItem(4, m_Player.refs.rightHand.position, transform.rotation);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            LootDatabase.instance.DropItem(5, m_Player.refs.rightHand.position, transform.rotation);
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            LootDatabase.instance.DropItem(6, m_Player.refs.rightHand.position, transform.rotation);
        }
    }
}
