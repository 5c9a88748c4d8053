/*
 * On Start, stops physics contacts between each of four wheel colliders and this object's own
 * collider, so the wheels cannot push against the body they are attached to. All four fields and
 * this GameObject's collider must be set before Start runs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CarWheelColliderSetup : MonoBehaviour
{
    public Collider w_FL;
    public Collider w_FR;
    public Collider w_BL;
    public Collider w_BR;

    public void Start()
    {
        // Each field's collider is cast to Collider and paired with this object's collider; the
        // four calls differ only in the wheel field.
        Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(((Component) w_FL).collider, typeof(Collider)), (Collider) RuntimeServices.Coerce(((Component) this).collider, typeof(Collider)));
        Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(((Component) w_FR).collider, typeof(Collider)), (Collider) RuntimeServices.Coerce(((Component) this).collider, typeof(Collider)));
        Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(((Component) w_BL).collider, typeof(Collider)), (Collider) RuntimeServices.Coerce(((Component) this).collider, typeof(Collider)));
        Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(((Component) w_BR).collider, typeof(Collider)), (Collider) RuntimeServices.Coerce(((Component) this).collider, typeof(Collider)));
        return;
    }

    /// <summary>
    /// Empty; nothing calls it in these files.
    /// </summary>
    public void Main()
    {
    }
}
