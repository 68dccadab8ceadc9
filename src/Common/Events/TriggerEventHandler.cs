using System;
using UnityEngine;
using UnityEngine.Events;

namespace VelraVel.Common.Runtime.Events
{
    /// <summary>
    /// A trigger event: the sender and the collider that entered.
    /// </summary>
    [Serializable]
    public class TriggerEventHandler : UnityEvent<Component, Collider>
    {
    }
}
