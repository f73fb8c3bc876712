// Stand-in for HighlightingSystem.Highlighter (Highlighting System asset): the outline component on a
// renderer's object. Nothing is drawn, so hovering and tweening change nothing; it keeps its settings.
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

        public void Hover(Color color)
        {
        }

        public void Off()
        {
        }

        public void TweenStart()
        {
        }

        public void TweenStop()
        {
        }
    }
}
