/*
 * Snapshots a hierarchy's local transforms and rigidbody settings so it can later be put back as
 * it was. Awake walks the hierarchy breadth-first from this object and stores one entry per
 * transform in visiting order; ResetGameobject walks it again the same way and applies entry i to
 * the i-th transform visited. Entries are matched purely by position in that order, so a reset
 * relies on the hierarchy having the same shape as when it was saved. Both the list and the root
 * are serialized, and a list that already holds entries at Awake is kept rather than taken again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetableGameobject : MonoBehaviour
{
    /// <summary>
    /// Root that a reset starts from; it is set only when the snapshot is taken, so a kept snapshot
    /// uses its serialized value.
    /// </summary>
    [HideInInspector] [SerializeField] private Transform _transform;

    [SerializeField] [HideInInspector]
    private List<TransformRigibodyConfigs> _tranformRigibodyConfigs = new List<TransformRigibodyConfigs>();

    private void Awake()
    {
        // Takes the snapshot when the object wakes, unless one was saved.
        if (_tranformRigibodyConfigs.Count == 0)
        {
            _transform = transform;
            SaveTransformBreadthFirst(_transform);
        }
    }

    public void ResetGameobject()
    {
        RestoreTransformsBreadthFirst(_transform);
    }

    private void SaveTransformBreadthFirst(Transform root)
    {
        if (_tranformRigibodyConfigs.Count > 0)
        {
            // Clears first so a new snapshot never appends to an old one.
            _tranformRigibodyConfigs.Clear();
        }

        Queue<Transform> queue = new Queue<Transform>();

        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            Transform current = queue.Dequeue();

            // The implicit conversions build both snapshots; a transform without a rigidbody
            // stores a null rigidbody entry.
            _tranformRigibodyConfigs.Add(new TransformRigibodyConfigs(current, current.GetComponent<Rigidbody>()));

            // Children are queued after their parent's siblings: root A with children B and C,
            // where B has child D, is visited A, B, C, D.
            for (int i = 0; i < current.childCount; i++)
            {
                queue.Enqueue(current.GetChild(i));
            }
        }
    }

    private void RestoreTransformsBreadthFirst(Transform root)
    {
        Queue<Transform> queue = new Queue<Transform>();

        queue.Enqueue(root);
        int index = 0;
        while (queue.Count > 0)
        {
            Transform current = queue.Dequeue();

            // Precondition: the hierarchy has at least as many transforms as entries, or the list
            // indexer throws, and each child keeps its place so every entry lands on the transform
            // it came from.
            _tranformRigibodyConfigs[index].Reset(current, current.GetComponent<Rigidbody>());

            for (int i = 0; i < current.childCount; i++)
            {
                queue.Enqueue(current.GetChild(i));
            }

            ++index;
        }
    }

    /// <summary>
    /// Pairs one transform snapshot with an optional rigidbody snapshot.
    /// </summary>
    [System.Serializable]
    private class TransformRigibodyConfigs
    {
        [SerializeField] private TransformLocalConfig _transformLocalConfig;
        [SerializeField] private RigidbodyConfig _rigidbodyConfig;

        public TransformRigibodyConfigs(Transform transform, Rigidbody rigidbody)
        {
            _transformLocalConfig = transform;
            _rigidbodyConfig = rigidbody;
        }

        public TransformLocalConfig TransformLocalConfig
        {
            get { return _transformLocalConfig; }
        }

        public RigidbodyConfig RigidbodyConfig
        {
            get { return _rigidbodyConfig; }
        }

        public void Reset(Transform tranform, Rigidbody rigidbody)
        {
            TransformLocalConfig.ResetTransform(tranform);

            // Rigidbody settings are restored only when a body exists both now and at save time; a
            // body added after the snapshot is left as it is.
            if (rigidbody != null && RigidbodyConfig != null)
            {
                RigidbodyConfig.ResetRigidbody(rigidbody);
            }
        }
    }

    /// <summary>
    /// Stores local values, so a reset puts each transform back relative to its parent.
    /// </summary>
    [System.Serializable]
    private struct TransformLocalConfig
    {
        [SerializeField] private Vector3 _localScale;
        [SerializeField] private Vector3 _localPosition;
        [SerializeField] private Quaternion _localRotation;

        public TransformLocalConfig(Transform transform)
            : this(transform.localScale, transform.localPosition, transform.localRotation)
        {
        }

        private TransformLocalConfig(Vector3 localScale, Vector3 localPosition, Quaternion localRotation)
        {
            _localScale = localScale;
            _localPosition = localPosition;
            _localRotation = localRotation;
        }

        public Vector3 LocalScale
        {
            get { return _localScale; }
        }

        public Vector3 LocalPosition
        {
            get { return _localPosition; }
        }

        public Quaternion LocalRotation
        {
            get { return _localRotation; }
        }

        public void ResetTransform(Transform transform)
        {
            transform.localScale = LocalScale;
            transform.localPosition = LocalPosition;
            transform.localRotation = LocalRotation;
        }


        public static implicit operator TransformLocalConfig(Transform transform)
        {
            return new TransformLocalConfig(transform);
        }
    }

    /// <summary>
    /// A class rather than a struct so a missing rigidbody can be stored as null.
    /// </summary>
    [System.Serializable]
    private class RigidbodyConfig
    {
        [SerializeField] private bool _isKinematic;
        [SerializeField] private float _mass;
        [SerializeField] private RigidbodyConstraints _constraints;

        public RigidbodyConfig(Rigidbody rigidbody) : this(rigidbody.isKinematic, rigidbody.constraints, rigidbody.mass)
        {
        }

        private RigidbodyConfig(bool isKinematic, RigidbodyConstraints constraints, float mass)
        {
            _isKinematic = isKinematic;
            _constraints = constraints;
            _mass = mass;
        }

        public bool IsKinematic
        {
            get { return _isKinematic; }
        }

        public float Mass
        {
            get { return _mass; }
        }

        public RigidbodyConstraints Constraints
        {
            get { return _constraints; }
        }

        public void ResetRigidbody(Rigidbody rigidbody)
        {
            // Zeroes both velocities so the restored body does not keep moving from where it was.
            rigidbody.velocity = rigidbody.angularVelocity = Vector3.zero;
            rigidbody.mass = Mass;
            rigidbody.isKinematic = IsKinematic;
            rigidbody.constraints = _constraints;
        }


        public static implicit operator RigidbodyConfig(Rigidbody rigidbody)
        {
            // Null in, null out; this is what Reset's null check relies on.
            return (rigidbody == null) ? null : new RigidbodyConfig(rigidbody);
        }
    }
}
