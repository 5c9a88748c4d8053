/*
 * Unity component with no fields and only an empty Main method.
 */
using System;
using UnityEngine;

[Serializable]
public class CarTrike_old : MonoBehaviour
{
    public void Main() {}
}
