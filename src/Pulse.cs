using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pulses the scale of its transform to draw the eye, in unscaled time so it runs while the game
/// is paused.
/// </summary>
public class Pulse : MonoBehaviour
{
    [SerializeField] private float _scaleMultiplier = 1.2f;
    [SerializeField] private float _duration = 0.5f;

    private Vector3 _originalScale;
    private Tween _tween;

    private void Awake()
    {
        _originalScale = transform.localScale;
    }

    /// <summary>
    /// Starts a repeating pulse from the original scale.
    /// </summary>
    public void DoEffect()
    {
        DoResetToOriginalScale();
        _tween = DOTween.To(() => transform.localScale, scale => transform.localScale = scale, _originalScale * _scaleMultiplier, _duration)
            .SetEase(Ease.InOutSine)
            .SetLoops(-1, LoopType.Yoyo)
            .SetUpdate(true);
    }

    /// <summary>
    /// Stops the pulse and puts the original scale back.
    /// </summary>
    public void DoResetToOriginalScale()
    {
        if (_tween != null)
        {
            _tween.Kill();
            _tween = null;
        }
        transform.localScale = _originalScale;
    }
}
