// Stand-in for the Highlighting System asset's BlurDirections and Easing (outline blur directions and
// the easing of a highlighter's tween).
namespace HighlightingSystem
{
    public enum BlurDirections { Straight }

    public enum Easing { OutExponential }
}
