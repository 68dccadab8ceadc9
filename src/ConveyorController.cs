/*
 * Scrolls one material's texture and pushes whatever rests on this object. LateUpdate advances the
 * texture offset of the chosen material slot each frame; OnCollisionStay, raised every physics
 * step while something touches the collider, adds a constant acceleration to the motorcycle body
 * and moves each touching rigidbody along this object's right axis. Reset and OnValidate fill in
 * the motorcycle body from the first BikeController in the scene when it is unassigned.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ConveyorController : MonoBehaviour
{
    [FormerlySerializedAs("materialIndex")] [SerializeField] private int _materialIndex;
    [FormerlySerializedAs("motorcyle")] [SerializeField] private Rigidbody _motorcycleRigidbody;
    [FormerlySerializedAs("force")] [SerializeField] private Vector3 _force;
    [FormerlySerializedAs("speed")] [SerializeField] private float _speed = 10f;

    [FormerlySerializedAs("textureName")] [SerializeField] private string _textureName = "_MainTex";
    [FormerlySerializedAs("uvAnimationRate")] [SerializeField] private Vector2 _uvAnimationRate = new Vector2(1.0f, 0.0f);
    Vector2 _uvOffset = Vector2.zero;


    private void Reset()
    {
        InitializeSerializedFields();
    }

    private void OnValidate()
    {
        InitializeSerializedFields();
    }

    private void LateUpdate()
    {
        // The offset keeps growing and is never wrapped; at the default rate (1, 0) it gains 1 in
        // x per second.
        _uvOffset += _uvAnimationRate * Time.deltaTime;

        if (GetComponent<Renderer>().enabled)
        {
            // _materialIndex must lie within the renderer's material count.
            GetComponent<Renderer>().materials[_materialIndex].SetTextureOffset(_textureName, _uvOffset);
        }
    }

    private void OnCollisionStay(Collision collisionInfo)
    {
        // Applied once per stay callback, whichever object is touching; ForceMode.Acceleration
        // ignores the body's mass.
        _motorcycleRigidbody.AddForce(_force, ForceMode.Acceleration);

        foreach (ContactPoint contactInfo in collisionInfo.contacts)
        {
            Rigidbody rigidbody = contactInfo.otherCollider.GetComponent<Rigidbody>();

            if (rigidbody == null)
            {
                continue;
            }

            // Step along the right axis is speed times fixed step: 10 × 0.02 moves a body 0.2
            // units per physics step.
            rigidbody.MovePosition(contactInfo.otherCollider.transform.position +
                transform.right * Time.fixedDeltaTime * _speed);
        }
    }

    private void InitializeSerializedFields()
    {
        if (_motorcycleRigidbody == null)
        {
            BikeController motorcycle = FindObjectOfType<BikeController>();

            if (motorcycle != null)
            {
                _motorcycleRigidbody = motorcycle.Body;
            }
        }
    }
}
