using UnityEngine;

/// <summary>
/// Blends the rider's pose between leaning back and leaning forward.
/// </summary>
public class BikerPositionAnimations : MonoBehaviour
{
    [SerializeField] private Transform _rider;
    [SerializeField] private Transform _leanBackPose;
    [SerializeField] private Transform _leanForwardPose;

    /// <summary>
    /// 0 puts the rider in the lean-back pose and 1 in the lean-forward pose.
    /// </summary>
    public void UpdatePositionsWithPercentage(float percentage)
    {
        _rider.localPosition = Vector3.Lerp(_leanBackPose.localPosition, _leanForwardPose.localPosition, percentage);
        _rider.localRotation = Quaternion.Lerp(_leanBackPose.localRotation, _leanForwardPose.localRotation, percentage);
    }
}
