/*
 * Keeps a rider character attached to a bike: it links or spawns the rider, feeds a blend value
 * into its position animations each frame, and turns it into a ragdoll when its body trigger
 * reports a crash. Start either adopts a rider already parented under this object or spawns one
 * from the prefab, and both paths end in LinkCharacter, which finds the rider's components among
 * the children and subscribes to its trigger. While the rider is animated, collisions between
 * layer 9 and layers 8 and 0 are ignored; ActivateRagdoll turns them back on and pauses animation
 * until the next respawn.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class BikeCharacterController : MonoBehaviour
{
    #pragma warning disable 0169
    [SerializeField] private GameObject _characterPrefab;
    [SerializeField] private Transform _activeHipPositionWeight;
    [SerializeField] private Transform _forwardHipPositionWeight;
    [SerializeField] private Transform _backwardHipPositionWeight;
    [SerializeField] private BikeController _bikeController;

    private bool _pauseAnimations;
    private GameObject _characterContainer;
    private RagdollUtility _ragdollUtility;
    private BikerPositionAnimations _bikerPositionAnimations;


    #pragma warning restore 0169


    private void Start()
    {
        // A rider already placed under this object in the scene is linked directly, and an inactive
        // copy of it becomes the prefab that respawns clone; otherwise a new one is spawned from the
        // prefab.
        if (_characterPrefab.transform.parent == transform)
        {
            _characterContainer = _characterPrefab;
            // The copy is parented here and kept inactive, so later respawns clone the rider as it
            // was at start.
            _characterPrefab = Instantiate(_characterContainer, transform);
            _characterPrefab.SetActive(false);
            _pauseAnimations = false;
            Physics.IgnoreLayerCollision(9, 8, true);
            Physics.IgnoreLayerCollision(9, 0, true);
            LinkCharacter();
        }
        else
        {
            RespawnCharacter();
        }
    }


    // Update is called once per frame
    private void Update()
    {
        // Skips the blend while ragdolled or before any rider is linked.
        if (_pauseAnimations || _bikerPositionAnimations == null) return;

        // Blend is the active point's distance to the backward point over the sum of both
        // distances: 3 to the backward point and 1 to the forward point gives 3 / 4 = 0.75, and
        // sitting on the backward point gives 0.
        float distToFeet = Vector3.Distance(_activeHipPositionWeight.position, _backwardHipPositionWeight.position),
            distToHead = Vector3.Distance(_activeHipPositionWeight.position, _forwardHipPositionWeight.position),
            headToFeetPercentageDist = Mathf.Clamp01(distToFeet / (distToHead + distToFeet));
        
        _bikerPositionAnimations.UpdatePositionsWithPercentage(headToFeetPercentageDist);

    }

    public void ActivateRagdoll()
    {
        if (_ragdollUtility == null) return;

        _ragdollUtility.EnableRagdoll();
        _pauseAnimations = true;

        //If this is not set, no collision between the terrain and the ragdolled character.
        Physics.IgnoreLayerCollision(9, 8, false);
        Physics.IgnoreLayerCollision(9, 0, false);
    }


    public void DestroyCharacter()
    {
        if (_characterContainer != null)
        {
            // DestroyImmediate removes the rider this frame; Unity's overloaded equality then
            // makes the cached components compare equal to null, so Update and ActivateRagdoll
            // return early.
            DestroyImmediate(_characterContainer);
        }
    }

    public void RespawnCharacter()
    {
        if (_characterContainer != null)
        {
            // DestroyImmediate rather than Destroy, so the old rider is already gone when
            // LinkCharacter searches the children; a deferred Destroy would leave its components
            // to be found first.
            DestroyImmediate(_characterContainer);
        }

        _pauseAnimations = false;

        Physics.IgnoreLayerCollision(9, 8, true);
        Physics.IgnoreLayerCollision(9, 0, true);

        _characterContainer = Instantiate(_characterPrefab, transform);
        if (_characterContainer == null)
        {
            return;
        }

        // Resets the clone's local transform so it sits exactly at this object's origin, whatever
        // the prefab's own transform holds.
        _characterContainer.transform.localPosition = Vector3.zero;
        _characterContainer.transform.localRotation = Quaternion.identity;
        _characterContainer.transform.localScale = Vector3.one;
        // The prefab may be the inactive copy, so the clone starts inactive; it must be active
        // before LinkCharacter, since the child search skips inactive objects.
        _characterContainer.SetActive(true);

        LinkCharacter();
    }

    private void LinkCharacter()
    {
        // GetComponentInChildren skips inactive objects, so the inactive prefab copy parented here
        // is never picked up, only the live rider.
        _ragdollUtility = GetComponentInChildren<RagdollUtility>();
        _bikerPositionAnimations = GetComponentInChildren<BikerPositionAnimations>();
        BodyTrigger bodyTrigger = GetComponentInChildren<BodyTrigger>();

        if (bodyTrigger != null)
        {
            bodyTrigger.OnTriggerEnterEvent.AddListener(HandleOnTriggerEnter);
        }
    }

    private void HandleOnTriggerEnter(Component sender, Collider otherCollider)
    {
        bool crashed = false;
        // HandleCollision decides through the ref flag whether this contact counts as a crash;
        // only then does the rider ragdoll.
        _bikeController.HandleCollision(otherCollider, ref crashed);
        if (crashed)
        {
            ActivateRagdoll();
        }
    }
}
