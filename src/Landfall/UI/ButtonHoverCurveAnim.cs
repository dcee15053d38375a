/*
 * Plays the serialized curve animation in when the pointer enters this element and out when it
 * leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Landfall.UI
{
    public class ButtonHoverCurveAnim : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
    {
        [SerializeField]
        private CurveAnimation m_animation;

        public void OnPointerEnter(PointerEventData eventData)
        {
            m_animation.PlayIn();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            m_animation.PlayOut();
        }
    }
}
