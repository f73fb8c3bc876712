// Stand-in for HighlightingSystem.HighlightingRenderer (Highlighting System asset): the camera component
// that draws the outlines. Nothing is drawn; it keeps the loaded preset name and the blur directions.
namespace HighlightingSystem
{
    using UnityEngine;

    public class HighlightingRenderer : MonoBehaviour
    {
        public BlurDirections blurDirections;

        private string preset;

        public void LoadPreset(string name)
        {
            preset = name;
        }
    }
}
