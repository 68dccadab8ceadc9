/*
 * Trails a target after all Update calls. It eases its own yaw toward the target's yaw and its
 * height toward the target's height plus an offset. It then places itself the set distance behind
 * the target along the eased yaw and turns to face the target.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    [SerializeField]
    private Transform _target;

    [SerializeField]
    private float _distance;

    [SerializeField]
    private float _height;

    [SerializeField]
    private float _heightDamping;

    [SerializeField]
    private float _rotationDamping;

    public Transform Target
    {
        get { return _target; }
        set { _target = value; }
    }

    private void LateUpdate()
    {
        if (!_target)
        {
            return;
        }

        float wantedRotationAngle = _target.eulerAngles.y;
        float wantedHeight = _target.position.y + _height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // The lerp fraction is damping times frame time: for example, 2 × 0.02 s closes 4% of the
        // gap per frame. Lerp clamps the fraction at 1, so large values snap straight to the goal.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, _rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, _heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);

        Vector3 position = _target.position;
        position -= currentRotation * Vector3.forward * _distance;

        transform.position = new Vector3(position.x, currentHeight, position.z);

        transform.LookAt(_target);
    }
}
