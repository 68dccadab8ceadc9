// Stand-in for the Final IK package's IK solver component (RootMotion.FinalIK): plain; solves
// nothing.
using UnityEngine;

namespace RootMotion.FinalIK
{
    /// <summary>
    /// An IK solver component; the rig keeps the pose it is given.
    /// </summary>
    public class IK : MonoBehaviour
    {
    }
}
