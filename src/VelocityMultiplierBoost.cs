/*
 * Pushes the bike along its current velocity, scaled by the multiplier, so a stationary bike gets
 * no push.
 */
using UnityEngine;

public class VelocityMultiplierBoost : BaseBooster
{
    [SerializeField] private ForceMode _forceMode;
    [SerializeField] private float _velocityMultiplier;

    protected override void ApplyBoost(Rigidbody bikeRigidbody)
    {
        bikeRigidbody.AddForce(bikeRigidbody.velocity * _velocityMultiplier, _forceMode);
    }
}
