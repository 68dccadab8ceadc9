/*
 * Reports one wheel's ground contact to the serialized handler, marked rear or front by
 * _isRearWheel.
 */
using VelraVel.Common.Runtime.Events;
using UnityEngine;
using UnityEngine.Events;

public class CollisionDetector : MonoBehaviour
{
    [SerializeField] private bool _isRearWheel;
    [SerializeField] private WheelContactChangedHandler _onWheelContactChanged;

    private void OnCollisionStay(Collision collisionInfo)
    {
        // Raises grounded once per contact point each physics step. An exit reports ungrounded,
        // and the next stay on another surface sets it back.
        for (var index = 0; index < collisionInfo.contacts.Length; index++)
        {
            _onWheelContactChanged.Invoke(this, new WheelContactInfoEventArgs(_isRearWheel, true));
        }
    }

    private void OnCollisionExit(Collision collisionInfo)
    {
        _onWheelContactChanged.Invoke(this, new WheelContactInfoEventArgs(_isRearWheel, false));
    }
}
