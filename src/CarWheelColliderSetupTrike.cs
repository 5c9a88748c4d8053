/*
 * Three-wheel variant of the wheel collision setup: on Start, each of w_FL, w_FR and w_M stops
 * colliding with this object's collider.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CarWheelColliderSetupTrike : MonoBehaviour
{
    public Collider w_FL;
    public Collider w_FR;
    public Collider w_M;

    public void Start()
    {
        // The pairing is made once, in Start, so a wheel collider assigned later is not covered.
        Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(((Component) w_FL).collider, typeof(Collider)), (Collider) RuntimeServices.Coerce(((Component) this).collider, typeof(Collider)));
        Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(((Component) w_FR).collider, typeof(Collider)), (Collider) RuntimeServices.Coerce(((Component) this).collider, typeof(Collider)));
        // w_M takes the place of the two back wheels in the four-wheel version.
        Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(((Component) w_M).collider, typeof(Collider)), (Collider) RuntimeServices.Coerce(((Component) this).collider, typeof(Collider)));
        return;
    }

    public void Main()
    {
    }
}
