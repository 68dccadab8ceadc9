/*
 * Copies a target's position each Update, and also its rotation when enabled. It does nothing
 * while no target is set.
 */
using UnityEngine;

public class TransformFollow : MonoBehaviour
{
    [SerializeField]
    private bool _applyRotation;

    [SerializeField]
    private Transform _target;

    private void Update()
    {
        if (_target == null)
        {
            return;
        }

        transform.position = _target.position;

        if (_applyRotation)
        {
            transform.rotation = _target.rotation;
        }
    }
}
