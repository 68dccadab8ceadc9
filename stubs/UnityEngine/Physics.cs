// Stand-in for the Unity engine's physics: plain, does just enough for the game's scripts to run.
// Rigidbodies move by their velocities each fixed step (no gravity, no collision solving); contacts
// and triggers are reported by the host through GameObject.SendMessage.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Physics settings.
    /// </summary>
    public static class Physics
    {
        /// <summary>
        /// Would make two layers pass through each other; nothing collides here, so it changes nothing.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
        }
    }

    /// <summary>
    /// How a force changes a rigidbody's velocity.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>
    /// Axes along and around which a rigidbody may not move.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112
    }

    /// <summary>
    /// World or local coordinates.
    /// </summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>
    /// A body moved by its velocity and angular velocity (radians per second) each fixed step.
    /// </summary>
    public class Rigidbody : Component
    {
        [SerializeField]
        private float _mass = 1f;

        [SerializeField]
        private bool _isKinematic;

        [SerializeField]
        private RigidbodyConstraints _constraints;

        [SerializeField]
        private float _maxAngularVelocity = 7f;

        /// <summary>
        /// World velocity.
        /// </summary>
        public Vector3 velocity { get; set; }

        /// <summary>
        /// World angular velocity in radians per second.
        /// </summary>
        public Vector3 angularVelocity { get; set; }

        /// <summary>
        /// Mass (1 by default).
        /// </summary>
        public float mass
        {
            get { return _mass; }
            set { _mass = value; }
        }

        /// <summary>
        /// A kinematic body is not moved by its velocity; making it kinematic stops it.
        /// </summary>
        public bool isKinematic
        {
            get { return _isKinematic; }
            set
            {
                _isKinematic = value;
                if (value)
                {
                    velocity = Vector3.zero;
                    angularVelocity = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Frozen axes.
        /// </summary>
        public RigidbodyConstraints constraints
        {
            get { return _constraints; }
            set { _constraints = value; }
        }

        /// <summary>
        /// Whether all rotation is frozen.
        /// </summary>
        public bool freezeRotation
        {
            get { return (_constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { _constraints = value ? _constraints | RigidbodyConstraints.FreezeRotation : _constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        /// <summary>
        /// Largest angular speed (7 by default).
        /// </summary>
        public float maxAngularVelocity
        {
            get { return _maxAngularVelocity; }
            set { _maxAngularVelocity = value; }
        }

        /// <summary>
        /// World position of its transform.
        /// </summary>
        public Vector3 position
        {
            get { return transform.position; }
        }

        /// <summary>
        /// World rotation of its transform.
        /// </summary>
        public Quaternion rotation
        {
            get { return transform.rotation; }
        }

        /// <summary>
        /// Adds a world force to the velocity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(force, mode);
        }

        /// <summary>
        /// Adds a force given in the body's own axes.
        /// </summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.rotation * force, mode);
        }

        /// <summary>
        /// Adds a world torque to the angular velocity (inertia taken as the mass).
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(torque, mode);
        }

        /// <summary>
        /// Moves the body to the world position.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        internal void Integrate(float step)
        {
            if (_isKinematic)
            {
                return;
            }
            var v = velocity;
            var w = angularVelocity;
            velocity = v = new Vector3(
                _constraints.HasFlag(RigidbodyConstraints.FreezePositionX) ? 0 : v.x,
                _constraints.HasFlag(RigidbodyConstraints.FreezePositionY) ? 0 : v.y,
                _constraints.HasFlag(RigidbodyConstraints.FreezePositionZ) ? 0 : v.z);
            w = new Vector3(
                _constraints.HasFlag(RigidbodyConstraints.FreezeRotationX) ? 0 : w.x,
                _constraints.HasFlag(RigidbodyConstraints.FreezeRotationY) ? 0 : w.y,
                _constraints.HasFlag(RigidbodyConstraints.FreezeRotationZ) ? 0 : w.z);
            angularVelocity = w = w.magnitude > _maxAngularVelocity ? w.normalized * _maxAngularVelocity : w;
            transform.position += v * step;
            if (w.magnitude > 0)
            {
                transform.rotation = Quaternion.AngleAxis(w.magnitude * step * Mathf.Rad2Deg, w.normalized) * transform.rotation;
            }
        }

        private Vector3 Change(Vector3 amount, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    return amount * (Time.fixedDeltaTime / _mass);
                case ForceMode.Acceleration:
                    return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return amount / _mass;
                default:
                    return amount;
            }
        }
    }

    /// <summary>
    /// A collision shape; its contacts come from the host.
    /// </summary>
    public class Collider : Component
    {
        [SerializeField]
        private bool _enabled = true;

        /// <summary>
        /// A disabled collider takes part in no contacts.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// World axis-aligned bounds (a point at the transform for a plain collider).
        /// </summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, transform.position); }
        }

        /// <summary>
        /// Casts the ray against the bounds; rays starting inside hit nothing.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            var b = bounds;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { b.min.x, b.min.y, b.min.z };
            float[] max = { b.max.x, b.max.y, b.max.z };
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i];
                float t2 = (max[i] - origin[i]) / direction[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter > exit || enter < 0 || enter > maxDistance)
            {
                return false;
            }
            hitInfo = new RaycastHit(ray.GetPoint(enter));
            return true;
        }
    }

    /// <summary>
    /// A box collider centred on its transform.
    /// </summary>
    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 _size = Vector3.one;

        /// <summary>
        /// Local size of the box.
        /// </summary>
        public Vector3 size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// World bounds of the (turned, scaled) box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                var max = -min;
                for (int corner = 0; corner < 8; corner++)
                {
                    var local = new Vector3((corner & 1) == 0 ? -0.5f : 0.5f, (corner & 2) == 0 ? -0.5f : 0.5f, (corner & 4) == 0 ? -0.5f : 0.5f);
                    var p = transform.TransformPoint(Vector3.Scale(local, _size));
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return new Bounds(min, max);
            }
        }
    }

    /// <summary>
    /// A sphere collider centred on its transform.
    /// </summary>
    public class SphereCollider : Collider
    {
        [SerializeField]
        private float _radius = 0.5f;

        /// <summary>
        /// Local radius.
        /// </summary>
        public float radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        /// <summary>
        /// World bounds of the sphere.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                float r = _radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
                var extents = new Vector3(r, r, r);
                return new Bounds(transform.position - extents, transform.position + extents);
            }
        }
    }

    /// <summary>
    /// An axis-aligned box.
    /// </summary>
    public struct Bounds
    {
        internal Bounds(Vector3 min, Vector3 max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Smallest corner.
        /// </summary>
        public Vector3 min { get; }

        /// <summary>
        /// Largest corner.
        /// </summary>
        public Vector3 max { get; }
    }

    /// <summary>
    /// A half-line from origin along a normalized direction.
    /// </summary>
    public struct Ray
    {
        private Vector3 _direction;

        /// <summary>
        /// A ray from origin along direction.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        /// <summary>
        /// Start point.
        /// </summary>
        public Vector3 origin { get; set; }

        /// <summary>
        /// Unit direction.
        /// </summary>
        public Vector3 direction
        {
            get { return _direction; }
            set { _direction = value.normalized; }
        }

        /// <summary>
        /// The point at distance along the ray.
        /// </summary>
        public Vector3 GetPoint(float distance)
        {
            return origin + _direction * distance;
        }
    }

    /// <summary>
    /// Where a ray hit a collider.
    /// </summary>
    public struct RaycastHit
    {
        internal RaycastHit(Vector3 point)
        {
            this.point = point;
        }

        /// <summary>
        /// World hit point.
        /// </summary>
        public Vector3 point { get; }
    }

    /// <summary>
    /// A collision as reported to one of the two objects (made by the host).
    /// </summary>
    public class Collision
    {
        /// <summary>
        /// A collision with these contact points.
        /// </summary>
        public Collision(params ContactPoint[] contacts)
        {
            this.contacts = contacts;
        }

        /// <summary>
        /// The contact points.
        /// </summary>
        public ContactPoint[] contacts { get; }
    }

    /// <summary>
    /// One contact of a collision (made by the host).
    /// </summary>
    public struct ContactPoint
    {
        /// <summary>
        /// A contact with the other object's collider.
        /// </summary>
        public ContactPoint(Collider otherCollider)
        {
            this.otherCollider = otherCollider;
        }

        /// <summary>
        /// The other object's collider.
        /// </summary>
        public Collider otherCollider { get; }
    }
}
