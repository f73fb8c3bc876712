// Stand-in for HighlightingSystem.HighlightingRenderer (Highlighting System asset): the camera component
// that draws the outlines. Nothing is drawn, so a preset changes nothing; it keeps the blur directions.
namespace HighlightingSystem
{
    using UnityEngine;

    public class HighlightingRenderer : MonoBehaviour
    {
        public BlurDirections blurDirections;

        public void LoadPreset(string name)
        {
        }
    }
}
