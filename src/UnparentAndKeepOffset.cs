/*
 * Detaches from its parent at Start and records its world-space offset from a target. It
 * re-applies that offset each Update, following the target's movement but not its rotation.
 */
using UnityEngine;

public class UnparentAndKeepOffset : MonoBehaviour
{
    // Transform to have an offset from remaining
    [SerializeField]
    private Transform _offsetTarget;

    private Vector3 _offset;

    private void Start()
    {
        transform.parent = null;

        if (_offsetTarget != null)
        {
            _offset = transform.position - _offsetTarget.position;
        }
    }

    private void Update()
    {
        if (_offsetTarget != null)
        {
            transform.position = _offsetTarget.position + _offset;
        }
    }
}
