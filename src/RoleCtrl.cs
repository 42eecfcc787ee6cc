/*
 * A CollisionGoCtrl for a character. It takes the Animator from its GameObject, and OnPause and
 * OnContinue freeze or resume animation by disabling or enabling that Animator.
 */
using UnityEngine;

public class RoleCtrl : CollisionGoCtrl
{
    public RoleType roleType;

    public float moveSpeed;

    protected float turnSpeed;

    protected Vector3 turnDeviation = Vector3.zero;

    protected Vector3 posDeviation = Vector3.zero;

    protected Animator animator;

    public RoleCtrl(GameObject _go) : base(_go)
    {
        // If the object has no Animator, animator stays null and both overrides throw.
        animator = _go.GetComponent<Animator>();
    }

    public override void OnPause()
    {
        animator.enabled = false;
    }

    public override void OnContinue()
    {
        animator.enabled = true;
    }
}
