/*
 * A serializable two-argument UnityEvent carrying the sender and the contact info, so listeners
 * can be wired in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class WheelContactChangedHandler : UnityEvent<Component, WheelContactInfoEventArgs>
{
}
