/*
 * Respawns the bike at the level start or at the last reached checkpoint. Start records the bike's
 * local start position and listens for checkpoint events, and each event turns the checkpoint
 * position into an offset from that start. RespawnPlayer runs a coroutine that hides the player
 * and bike layers from the camera and rebuilds the rider and skeleton at the offset over several
 * physics steps. On a restart it also resets the checkpoints. It then resets registered objects
 * and controls and shows the layers again.
 */
using System.Collections.Generic;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

[RequireComponent(typeof(BikeController))]
public class SpawnController : MonoBehaviour
{
    [SerializeField] private BikeController _bikeController;
    [SerializeField] private BikeCharacterController _bikeCharacterController;
    [SerializeField] private EngineSoundEffects _engineSoundEffects;
    [SerializeField] private CameraFollow _camera;
    [SerializeField] private CheckpointManager _checkpointManager;
    [SerializeField] private Skeleton _bikeSkeleton;
    /// <summary>
    /// Offset from the start position, in the parent's space; it is zeroed when restarting from the
    /// start.
    /// </summary>
    private Vector3 _distanceToAdd;
    private Vector3 _originalPosition;

    private List<SimpleTransform> _originalTransforms;
    public int NumberOfChecpointActivated { get { return _checkpointManager.NumberOfCheckpointActivated;} }

    private void Start()
    {
        if (_checkpointManager != null)
        {
            _checkpointManager.OnCheckpointReached.AddListener(OnCheckpointReachedHandler);
        }

        _originalPosition = _bikeController.transform.localPosition;
    }

    /// <summary>
    /// With resetAtStart false the last checkpoint offset is kept, so the bike reappears at that
    /// checkpoint.
    /// </summary>
    public void RespawnPlayer(bool resetAtStart)
    {
        if (resetAtStart)
        {
            _distanceToAdd = Vector3.zero;
        }
        StartCoroutine(Respawn_Coroutine(resetAtStart));
    }

    private void InitializeSerializedFields()
    {
        if (_bikeController == null)
        {
            _bikeController = GetComponent<BikeController>();
        }
        
        if (_camera == null)
        {
            _camera = FindObjectOfType<CameraFollow>();
        }
        
        if (_checkpointManager == null)
        {
            _checkpointManager = FindObjectOfType<CheckpointManager>();
        }
    }

    private System.Collections.IEnumerator Respawn_Coroutine(bool reset)
    {
        if (_camera != null)
        {
            // Disable player layer in camera
            _camera.Camera.cullingMask &= ~(1 << 8);
            
            // Disable bike layer on camera
            _camera.Camera.cullingMask &= ~(1 << 9);
        }
        
        _bikeCharacterController.DestroyCharacter();
        
        if (_bikeSkeleton != null)
        {
            _bikeSkeleton.DisablePhysics(true);
        }
        
        // Each wait lets a physics step run between stages. Physics is switched off before the
        // skeleton moves, and the saved physics state comes back one step after the character is
        // rebuilt.
        yield return new WaitForFixedUpdate();
        
        if (_bikeSkeleton != null)
        {
            // Move all the skeleton
            _bikeSkeleton.ResetSkeletonWithOffset(_distanceToAdd);
        }

        // Update character on bike:
        _bikeCharacterController.RespawnCharacter();

        yield return new WaitForFixedUpdate();

        if (_bikeSkeleton != null)
        {
            _bikeSkeleton.RestoreSavedPhysicsState();
        }

        yield return new WaitForFixedUpdate();

        if (reset)
        {
            // Only a full restart re-enables the checkpoint colliders; a checkpoint respawn keeps
            // passed groups disabled.
            _checkpointManager.ResetCheckpoints();
        }

        ResetableGameobjectRegister.ResetRegisteredGameobjects();

        _bikeController.ResetUserControlled();

        if (_engineSoundEffects != null)
        {
            if (reset)
            {
                _engineSoundEffects.SetIdle();
            }
            else
            {
                _engineSoundEffects.SetRPM(0);
            }
        }

        if (_camera != null)
        {
            _camera.Frozen = false;
            _camera.JumpToTarget();

            // Reactivate player and bike layers.
            _camera.Camera.cullingMask |= 1 << 8;
            _camera.Camera.cullingMask |= 1 << 9;
        }
    }

    /// <summary>
    /// Uses the checkpoint's Target when set and otherwise the trigger zone's own position. z is
    /// forced to the start depth, so the offset has no z part. Example: start (0, 1, 0) and a
    /// target at (25, 4, 3) in parent space give an offset of (25, 3, 0).
    /// </summary>
    private void OnCheckpointReachedHandler(Component sender, CheckpointReachedEventArgs args)
    {
        var checkpointComponent = args.Checkpoint.transform.GetComponent<Checkpoint>();
        var newPosition = _originalPosition;
        if (checkpointComponent != null && checkpointComponent.Target != null)
        {
            newPosition = checkpointComponent.Target.position;
        }
        else
        {
            newPosition = args.Checkpoint.transform.position;
        }

        // The checkpoint's world position is taken into the parent's space, where the start
        // position and the skeleton's offset are.
        if (_bikeController.transform.parent != null)
        {
            newPosition = _bikeController.transform.parent.InverseTransformPoint(newPosition);
        }
        
        newPosition.z = _originalPosition.z;
        
        _distanceToAdd = newPosition - _originalPosition;
    }
}
