/*
 * Marks a trigger zone as a checkpoint and exposes an optional respawn target.
 */
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

[RequireComponent(typeof(TriggerZone))]
public class Checkpoint : MonoBehaviour
{
    [SerializeField] private Transform _target;

    public Transform Target { get { return _target; } }
}
