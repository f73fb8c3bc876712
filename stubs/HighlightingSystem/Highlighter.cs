// Stand-in for HighlightingSystem.Highlighter (Highlighting System asset): the outline component on a
// renderer's object. Nothing is drawn; it keeps its settings and whether it is hovered, tweening or off.
namespace HighlightingSystem
{
    using UnityEngine;

    public class Highlighter : MonoBehaviour
    {
        public bool occluder;
        public bool overlay;
        public Gradient tweenGradient;
        public Easing tweenEasing;
        public float tweenDuration = 1f;

        private bool hovered;
        private Color hoverColor;
        private bool tweening;

        public void Hover(Color color)
        {
            hovered = true;
            hoverColor = color;
        }

        public void Off()
        {
            hovered = false;
        }

        public void TweenStart()
        {
            tweening = true;
        }

        public void TweenStop()
        {
            tweening = false;
        }
    }
}
