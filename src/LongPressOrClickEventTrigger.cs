using UnityEngine;

/// <summary>
/// Marks a control of the finger tutorial that answers a press or a click.
/// </summary>
public class LongPressOrClickEventTrigger : MonoBehaviour
{
}
