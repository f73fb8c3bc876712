// Stand-in for the project's missing Easing: the tween curves a highlight fade can use.
public enum Easing
{
    OutExponential
}
