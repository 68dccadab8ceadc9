using System;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class SlowMotion : MonoBehaviour
{
#pragma warning disable 0649
    [Range(0, 45.0f)] [SerializeField] private float _directionTolerance;
    [SerializeField] private Vector3 _direction;

    [SerializeField] private Collider _collider;
    [SerializeField] private float _slowDown;

    [SerializeField] private UnityEvent _slowMotionEventTriggered;
    [SerializeField] private AnimationCurve _curve = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 0.0f);
#pragma warning restore 0649
    
    private bool _shouldActivateSlowmo;

    private void Awake()
    {
        if (_collider != null)
        {
            return;
        }

        _collider = GetComponent<Collider>();
        Debug.Log("The collider was null. Collider autoassigned.", this);
    }

    /// <summary>
    /// Slows time only for a rigidbody moving within the tolerance angle of the set direction, in
    /// either sense, because the dot product is taken as an absolute value.
    /// </summary>
    private void OnTriggerEnter(Collider otherCollider)
    {
        Rigidbody rbody = otherCollider.GetComponent<Rigidbody>();

        if (rbody == null)
        {
            return;
        }

        // At a tolerance of 45 degrees the cosine is about 0.707, so the dot product has to reach
        // at least that.
        if (Math.Abs(Vector3.Dot(rbody.velocity.normalized, _direction.normalized)) <
            Mathf.Cos(Mathf.Deg2Rad * _directionTolerance))
        {
            return;
        }

        _shouldActivateSlowmo = true;
        _slowMotionEventTriggered.Invoke();
        Time.timeScale = PointToEdgeTimeScale(otherCollider.transform.position);
    }

    private void OnTriggerStay(Collider otherCollider)
    {
        if (_shouldActivateSlowmo)
        {
            Time.timeScale = PointToEdgeTimeScale(otherCollider.transform.position);
        }
    }

    private void OnTriggerExit(Collider otherCollider)
    {
        // Any collider leaving turns slow motion off and sets normal speed, even one that never
        // switched it on.
        _shouldActivateSlowmo = false;
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Given a position, returns the timescale of how far it is from the collider's boundary.
    /// </summary>
    /// <returns>Timescale</returns>
    protected float PointToEdgeTimeScale(Vector3 position)
    {
        // A near-zero scale, such as a paused game, is left as it is so the zone cannot un-pause
        // it.
        if (Time.timeScale < 0.0005f)
        {
            return Time.timeScale;
        }

        Vector3 center = transform.TransformPoint(Vector3.zero);
        Vector3 vectorQueryToCenter = position - center;
        Vector3 directionQueryToCenter = (vectorQueryToCenter).normalized;
        float distanceQueryToCenter = vectorQueryToCenter.magnitude;
        float normalTimeScale = 1.0f;

        // If they're equal, it's probably the Vector3.zero. Just raycasting will not work,
        // since you'll need to cast a ray from the boundary of the collider.
        if (directionQueryToCenter == Vector3.zero)
        {
            float returnSpeed = Mathf.Lerp(normalTimeScale, _slowDown, _curve.Evaluate(0.0f));
            // Results are held at no less than 0.001 so time never stops completely inside the
            // zone.
            return (returnSpeed > 0.001f) ? returnSpeed : 0.001f;
        }

        SphereCollider sphere = GetComponent<Collider>() as SphereCollider;
        if (sphere != null)
        {
            Vector3 tscale = transform.lossyScale;
            // The largest axis of the scale is used because Unity sizes a sphere collider by it.
            float scale = Mathf.Max(tscale.x, tscale.y, tscale.z);
            float sphereRadius = sphere.radius * scale;
            // The ratio runs from 0 at the centre to 1 at the edge; with the default curve a point
            // at the centre gives the full slowdown.
            float returnSpeed = Mathf.Lerp(normalTimeScale, _slowDown, _curve.Evaluate(distanceQueryToCenter / sphereRadius));
            return (returnSpeed > 0.001f) ? returnSpeed : 0.001f;
        }

        // Calculates the diagonal of the collider.
        float rayMaxDistance =
            (GetComponent<Collider>().bounds.max - GetComponent<Collider>().bounds.min).magnitude;

        // Creates a raycast in the direction of the query.
        Ray raycastFromCenterAwayFromQuery = new Ray(center, directionQueryToCenter);

        // Moves the ray to the most distant point of the collider,
        raycastFromCenterAwayFromQuery.origin = raycastFromCenterAwayFromQuery.GetPoint(rayMaxDistance);
        // Invert ray, now pointing from the center to the most distant point of the collider.
        raycastFromCenterAwayFromQuery.direction = -raycastFromCenterAwayFromQuery.direction;

        // Casts a ray from the most distant point of the collider in the center's direction.
        RaycastHit hit;
        if (GetComponent<Collider>().Raycast(raycastFromCenterAwayFromQuery, out hit, rayMaxDistance))
        {
            Vector3 edgePosition = hit.point;
            float distanceCenterToEdgeAlongQuery = (edgePosition - center).magnitude;

            float t = Mathf.Lerp(normalTimeScale, _slowDown,
                _curve.Evaluate(distanceQueryToCenter / distanceCenterToEdgeAlongQuery));

            return ((t > 0.001f) ? t : 0.001f);
        }
        else
        {
            //for some reason, the ray didn't intercept the collider. You may see weird results if the collider isn't convex.
            Debug.LogWarning(
                "Area clock cannot find its collider's edge. Make sure the center is inside and the collider is convex.");
            return Time.timeScale;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0, 0, 1, 0.5f);
        Vector3 transformedScale = Vector3.one;
        transformedScale.x *= transform.lossyScale.x;
        transformedScale.y *= transform.lossyScale.y;
        transformedScale.z *= transform.lossyScale.z;
        // Draws a unit cube scaled by the object, which matches a box collider of size one and no
        // other shape.
        Gizmos.DrawCube(transform.position, transformedScale);
    }
}
