/*
 * Hover and click feedback for a round button: while hovered, springs scale the button and its
 * middle toward configured sizes and the canvas group's alpha eases toward 1, and a click kicks
 * both springs. Defaults are captured in Awake and restored on every enable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Landfall.UI
{
    public class CircleButton : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler, IPointerClickHandler
    {
        [SerializeField]
        private float hoveredOnScale;

        [SerializeField]
        private ScaleSpring scaleSpring;

        [SerializeField]
        private float hoveredOnMiddleScale;

        [SerializeField]
        private ScaleSpring middleScaleSpring;

        [SerializeField]
        private Transform middle;

        private CanvasGroup m_canvasGroup;

        private float m_defaultAlpha;

        private float m_defaultScale;

        private bool m_hoveredOn;

        private void Awake()
        {
            m_canvasGroup = GetComponent<CanvasGroup>();
            m_defaultAlpha = m_canvasGroup.alpha;
            scaleSpring.Initialize(base.transform, false);
            middleScaleSpring.Initialize(middle, false);
            // Only the x scale is read; the default is applied to all three axes.
            m_defaultScale = base.transform.localScale.x;
        }

        private void Update()
        {
            scaleSpring.Update(Vector3.one * (m_hoveredOn ? hoveredOnScale : m_defaultScale));
            middleScaleSpring.Update(Vector3.one * (m_hoveredOn ? hoveredOnMiddleScale : 1f));
            // Exponential easing: at 60 fps the factor is 15/60 = 0.25, so each frame closes a
            // quarter of the remaining gap.
            m_canvasGroup.alpha = Mathf.Lerp(m_canvasGroup.alpha, m_hoveredOn ? 1f : m_defaultAlpha, Time.unscaledDeltaTime * 15f);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            m_hoveredOn = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            m_hoveredOn = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The middle spring gets a larger impulse than the outer one.
            scaleSpring.AddForce(-6f);
            middleScaleSpring.AddForce(-10f);
        }

        private void OnEnable()
        {
            // Runs after Awake, so the defaults exist; clearing hover keeps a button disabled
            // while hovered from returning enlarged.
            scaleSpring.Reset(Vector3.one * m_defaultScale);
            middleScaleSpring.Reset(Vector3.one);
            m_hoveredOn = false;
            m_canvasGroup.alpha = m_defaultAlpha;
        }
    }
}
