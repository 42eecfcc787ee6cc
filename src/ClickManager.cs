/*
 * Holds a Rigidbody2D floating floatHeight above the collider found straight below, pushing it
 * with a damped spring force on each physics step.
 */
using UnityEngine;

public class ClickManager : MonoBehaviour
{

    public float floatHeight;
    public float liftForce;
    public float damping;
    public Rigidbody2D rb2D;

    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up);
        if (hit.collider != null)
        {
            float distance = Mathf.Abs(hit.point.y - transform.position.y);

            float heightError = floatHeight - distance;
            // Example: floatHeight 2, distance 1.5, liftForce 10, velocity 0.5, damping 2 gives 10
            // × 0.5 − 1 = 4 upward.
            float force = liftForce * heightError - rb2D.velocity.y * damping;
            rb2D.AddForce(Vector3.up * force);

        }
    }
}
