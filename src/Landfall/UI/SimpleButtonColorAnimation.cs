/*
 * Eases groups of UI graphics toward a highlight colour while the pointer is over this object and
 * back to their starting colour otherwise. Each definition takes its base colour from its first
 * graphic in Start, and every frame lerps all its graphics toward the current target on unscaled
 * time. Disabling clears the hover flag; clicks do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sirenix.Utilities;

namespace Landfall.UI
{
    public class SimpleButtonColorAnimation : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler, IPointerClickHandler
    {
        [Serializable]
        public class AnimationDefinition
        {
            public Graphic[] m_graphics;

            public Color m_baseColor { get; private set; }

            public Color m_selectedColor = Color.white;

            public float m_animationSpeed = 10f;

            public void Initlaize()
            {
                // All graphics in a group return to the first one's colour; an empty group keeps
                // the default colour.
                if (m_graphics.Length != 0)
                {
                    m_baseColor = m_graphics[0].color;
                }
            }
        }

        [SerializeField]
        private AnimationDefinition[] animations = Array.Empty<AnimationDefinition>();

        private bool m_selected;

        public void OnPointerEnter(PointerEventData eventData)
        {
            m_selected = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            m_selected = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
        }

        private void OnDisable()
        {
            m_selected = false;
        }

        private void Start()
        {
            animations.ForEach(delegate(AnimationDefinition definition)
            {
                definition.Initlaize();
            });
        }

        private void Update()
        {
            foreach (AnimationDefinition animationDefinition in animations)
            {
                Color targetColor = (m_selected ? animationDefinition.m_selectedColor : animationDefinition.m_baseColor);
                foreach (Graphic graphic in animationDefinition.m_graphics)
                {
                    // Speed 10 at 60 fps gives a factor of about 0.17 per frame; Color.Lerp clamps
                    // it at 1, so long frames snap to the target.
                    graphic.color = Color.Lerp(graphic.color, targetColor, animationDefinition.m_animationSpeed * Time.unscaledDeltaTime);
                }
            }
        }
    }
}
