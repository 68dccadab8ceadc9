// Stand-in for the Final IK package's RagdollUtility (RootMotion.FinalIK): plain; turning the
// ragdoll on hands the rider's bodies to the physics.
using UnityEngine;

namespace RootMotion.FinalIK
{
    /// <summary>
    /// Switches a character between animated and ragdoll.
    /// </summary>
    public class RagdollUtility : MonoBehaviour
    {
        /// <summary>
        /// Every Rigidbody under this object stops being kinematic.
        /// </summary>
        public void EnableRagdoll()
        {
            foreach (var body in GetComponentsInChildren<Rigidbody>())
            {
                body.isKinematic = false;
            }
            Debug.Log("RagdollUtility: ragdoll enabled on " + name);
        }
    }
}
