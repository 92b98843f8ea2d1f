/*
 * Shifts this object's local position by drag deltas and, after a drag, keeps shifting it by the
 * last delta, damped each frame, until that delta falls to the minimum speed. IsPanning is a
 * static flag raised by every Pan and recomputed in Update from whether a pan happened since the
 * previous Update or the coast is still running. The static instance is whichever Panner woke
 * last, and only that one clears it on destroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Moves the map with the player's drag and lets it coast to a stop after the drag ends.
/// </summary>
public class Panner : MonoBehaviour
{
    private const float MinCoastSpeed = 0.5f;

    [SerializeField] private float _maxDistance = 2000f;
    [SerializeField] private float _coastDamping = 0.85f;

    private Coroutine _dragCoroutine;
    private bool _pannedSinceLastFrame;

    public static Panner instance { get; private set; }

    /// <summary>
    /// True from a pan until the frame after the map last moved.
    /// </summary>
    public static bool IsPanning { get; private set; }

    /// <summary>
    /// Measured in x and y only; z is dropped by the cast.
    /// </summary>
    public bool IsOverflowMaxDistance => ((Vector2) transform.localPosition).magnitude > _maxDistance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            IsPanning = false;
        }
    }

    private void Update()
    {
        IsPanning = _pannedSinceLastFrame || _dragCoroutine != null;
        _pannedSinceLastFrame = false;
    }

    public void Pan(Vector2 delta)
    {
        transform.localPosition += (Vector3) delta;
        _pannedSinceLastFrame = true;
        IsPanning = true;
    }

    public void StopDragCoroutine()
    {
        if (_dragCoroutine != null)
        {
            StopCoroutine(_dragCoroutine);
            _dragCoroutine = null;
        }
    }

    public void SmoothlyEndDrag(PointerEventData eventData)
    {
        StopDragCoroutine();
        _dragCoroutine = StartCoroutine(CoastRoutine(eventData.delta));
    }

    private IEnumerator CoastRoutine(Vector2 velocity)
    {
        // Example with damping 0.85: a final drag delta of 10 pans 8.5, 7.23 and so on for 19
        // frames, the last about 0.46.
        while (velocity.magnitude > MinCoastSpeed)
        {
            velocity *= _coastDamping;
            Pan(velocity);
            yield return null;
        }

        _dragCoroutine = null;
    }
}
