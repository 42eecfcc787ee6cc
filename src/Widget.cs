/*
 * Base component with empty overridable hooks and a position setter that keeps mPos, the transform
 * and any Rigidbody2D in step.
 */
using UnityEngine;
public class Widget : MonoBehaviour
{
    internal Vector2 mPos = Vector2.zero;
    protected void OnEnable()
    {
    }
    protected void OnDisable()
    {
    }
    public void UpdatePosition(Vector3 newPos)
    {
        // Assigning the Vector3 to the Vector2 field drops z.
        mPos = newPos;
        transform.localPosition = newPos;
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            // A Rigidbody2D keeps its own position, so it is set to the new world position to make
            // the physics body match the transform at once.
            rb.position = transform.position;
        }
    }
    public virtual void Clear(bool isRemove = false)
    {
    }
    public virtual void InvokeUpdate(float tim)
    {
    }
}
