using UnityEngine;
using VelraVel.Common.Runtime.Events;

namespace VelraVel.Common.Runtime.Utils
{
    /// <summary>
    /// A trigger that raises OnTriggerEntered with itself as sender and the entering collider.
    /// </summary>
    public class TriggerZone : MonoBehaviour
    {
        [SerializeField] private TriggerEventHandler _onTriggerEntered = new TriggerEventHandler();

        private Collider _collider;

        /// <summary>
        /// Raised when a collider enters the zone.
        /// </summary>
        public TriggerEventHandler OnTriggerEntered { get { return _onTriggerEntered; } }

        private Collider Collider
        {
            get
            {
                if (_collider == null)
                {
                    _collider = GetComponent<Collider>();
                }

                return _collider;
            }
        }

        /// <summary>
        /// Turns the zone's collider off.
        /// </summary>
        public void DisableCollider()
        {
            Collider.enabled = false;
        }

        /// <summary>
        /// Turns the zone's collider back on.
        /// </summary>
        public void ResetCollider()
        {
            Collider.enabled = true;
        }

        private void OnTriggerEnter(Collider otherCollider)
        {
            _onTriggerEntered.Invoke(this, otherCollider);
        }
    }
}
