/*
 * Shared entry point for boost pads. Boost takes a sender and the entering collider, in the shape
 * of a trigger callback. It keeps only the bike body collider and checks the bike's wheel contact
 * against the inspector condition. Only then does it hand the bike's Rigidbody to the subclass's
 * ApplyBoost.
 */
using System;
using JetBrains.Annotations;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

public abstract class BaseBooster : MonoBehaviour
{
    [SerializeField] protected MotorcycleContactPointCondition ContactCondition;

    protected abstract void ApplyBoost([NotNull]Rigidbody bikeRigidbody);

    public void Boost(Component sender, Collider otherCollider)
    {
        // Only a collider named exactly TrialsBike_Body passes; any other collider is ignored.
        if (otherCollider.name != "TrialsBike_Body")
        {
            return;
        }

        // The lookup starts at the body collider's parent transform, so that collider must have a
        // parent.
        var bikeController = otherCollider.transform.parent.GetComponentInParent<BikeController>();

        if (bikeController == null || !IsContactConditionMet(bikeController))
        {
            return;
        }

        var rigidbodyForBike = otherCollider.GetComponentInParent<Rigidbody>();

        if (rigidbodyForBike == null)
        {
            return;
        }

        ApplyBoost(rigidbodyForBike);
    }

    /// <summary>
    /// Maps the inspector condition to a test on the bike's current contact point. AtLeastOneWheel
    /// accepts front, back or both wheels, so every state except None passes. An unlisted enum
    /// value throws.
    /// </summary>
    private bool IsContactConditionMet(BikeController bikeController)
    {
        switch (ContactCondition)
        {
            case MotorcycleContactPointCondition.Any:
                return true;
            case MotorcycleContactPointCondition.None:
                return bikeController.MotorcycleContactPoint == MotorcycleContactPoint.None;
            case MotorcycleContactPointCondition.AtLeastOneWheel:
                return bikeController.MotorcycleContactPoint != MotorcycleContactPoint.None;
            case MotorcycleContactPointCondition.BothWheels:
                return bikeController.MotorcycleContactPoint == MotorcycleContactPoint.BothWheels;
            case MotorcycleContactPointCondition.OnlyBackWheel:
                return bikeController.MotorcycleContactPoint == MotorcycleContactPoint.BackWheel;
            case MotorcycleContactPointCondition.OnlyFrontWheel:
                return bikeController.MotorcycleContactPoint == MotorcycleContactPoint.FrontWheel;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
