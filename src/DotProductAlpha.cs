/*
 * Turns a sprite to face the camera every frame, in edit mode too. It sets the sprite's alpha from
 * how closely the compared object's forward axis matches the camera's forward-plus-right diagonal.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteRenderer))]
public class DotProductAlpha : MonoBehaviour
{
    [SerializeField] private Transform _comparedObject;
    [SerializeField] private float power = 0.5f;

    private SpriteRenderer _renderer;

    [SerializeField] [Range(0f, 1f)]
    private float _offset;

    [SerializeField] private AnimationCurve _alphaCurve;

    void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (_comparedObject == null || Camera.main == null)
        {
            return;
        }

        Color color = _renderer.color;
        transform.rotation = Quaternion.Inverse(Camera.main.transform.rotation);

        // Both vectors are unit length, so the dot product lies between -1 and 1, and halving it
        // and adding 0.5 maps it to 0..1: pointing the same way gives 1 and pointing opposite
        // gives 0.
        var dotProductValue =
            (Vector3.Dot((Camera.main.transform.forward + Camera.main.transform.right).normalized, _comparedObject.forward) / 2) +
            0.5f;

        // The % 1 wraps the offset result back into the curve's 0..1 input, for example 0.8 + 0.3
        // gives 0.1.
        color.a = _alphaCurve.Evaluate((dotProductValue + _offset) % 1) * power;

        if (color.a < 0.15f)
        {
           color.a = 0f;
        }

        _renderer.color = color;
    }
}
