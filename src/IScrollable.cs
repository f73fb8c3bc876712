/*
 * Declares ScrollDown and ScrollUp hooks that each implementing class must define.
 */
using UnityEngine;

public interface IScrollable
{
    void ScrollDown();
    void ScrollUp();
}
