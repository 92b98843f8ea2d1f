/*
 * Bobs an object along _direction around its starting local position, swinging between -_power and
 * +_power with sin(Time.time * _speed).
 */
using UnityEngine;

public class HoverMovement : MonoBehaviour
{
     [SerializeField] private float _speed = 1f;
     [SerializeField] private float _power = 0.3f;
     [SerializeField] private Vector3 _direction;

     private Vector3 _basePos;
     private void Start()
    {
        _basePos = transform.localPosition;
    }

    private void Update()
    {
        transform.localPosition = _basePos + _direction * Mathf.Sin(Time.time * _speed) * _power;
    }
}
