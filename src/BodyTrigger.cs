/*
 * Forwards every trigger entry on this object to the serialized handler, passing itself as the
 * sender along with the other collider.
 */
using VelraVel.Common.Runtime.Events;
using UnityEngine;
using UnityEngine.Events;

public class BodyTrigger : MonoBehaviour
{
    [SerializeField] private TriggerEventHandler _onTriggerEnterEvent;

    public TriggerEventHandler OnTriggerEnterEvent { get { return _onTriggerEnterEvent; } }

    private void OnTriggerEnter(Collider otherCollider)
    {
        _onTriggerEnterEvent.Invoke(this, otherCollider);
    }
}
