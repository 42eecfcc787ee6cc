/*
 * Adds nothing, so it behaves exactly like UIPageAnimator under its own component type.
 */
using UnityEngine;

public class UITriggerAnimator : UIPageAnimator
{

}
