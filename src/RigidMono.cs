/*
 * Base physics object. It reports contact with other non-static RigidMono objects through
 * onInteractWith and announces hiding through onHide. Subclasses attach their behaviour to these
 * two events, and Interact and Hide do nothing when no handler is attached.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class RigidMono : MonoBehaviour
{
    public iType type;
    public Action<RigidMono> onHide;
    public Action<RigidMono> onInteractWith;

    public Vector2 velocity
    {
        get { return rigid.velocity; }
    }

    /// <summary>
    /// The setter is protected so subclasses can swap the body.
    /// </summary>
    public Rigidbody2D rigid { get; protected set; }
    public Collider2D collider { get; private set; }

    public virtual void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        collider = GetComponent<Collider2D>();
    }

    /// <summary>
    /// Raised on the object receiving the contact, with the other object as argument; both sides of
    /// a contact raise their own event.
    /// </summary>
    public virtual void Interact(RigidMono other)
    {
        if (onInteractWith != null)
            onInteractWith(other);
    }

    public virtual void Hide()
    {
        if (onHide != null)
            onHide(this);
    }

    private void OnCollisionEnter2D(Collision2D collision2D)
    {
        if (!collision2D.gameObject.isStatic)
        {
            RigidMono rig = collision2D.transform.GetComponent<RigidMono>();
            if (rig != null)
                Interact(rig);
        }
    }

    /// <summary>
    /// Fires on every physics step while the bodies touch, so handlers may run many times for one
    /// contact unless they hide an object.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision2D)
    {
        if (!collision2D.gameObject.isStatic)
        {
            RigidMono rig = collision2D.transform.GetComponent<RigidMono>();
            if (rig != null)
                Interact(rig);
        }
    }

    /// <summary>
    /// Only trigger entry is handled; staying inside a trigger raises nothing more.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.gameObject.isStatic)
        {
            RigidMono rig = other.transform.GetComponent<RigidMono>();
            if (rig != null)
                Interact(rig);
        }
    }
}
