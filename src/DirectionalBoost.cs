/*
 * Pushes the bike with a fixed force, applied along the world axes or the bike's own axes
 * depending on the inspector space.
 */
using System;
using UnityEngine;

public class DirectionalBoost : BaseBooster
{
    [SerializeField] private Space _space;
    [SerializeField] private Vector2 _force;
    [SerializeField] private ForceMode _forceMode;

    public Vector2 Force
    {
        get { return _force; }
        set { _force = value; }
    }

    protected override void ApplyBoost(Rigidbody bikeRigidbody)
    {
        switch (_space)
        {
            // The Vector2 widens to a Vector3 with z set to zero, so there is never a push along
            // depth.
            case Space.World:
                bikeRigidbody.AddForce(_force, _forceMode);
                break;
            case Space.Self:
                bikeRigidbody.AddRelativeForce(_force, _forceMode);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
