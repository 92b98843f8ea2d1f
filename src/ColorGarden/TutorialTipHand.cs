/*
 * Shows an animated pointing or swiping hand at a world position and hides it again on the first
 * pan or block press. SetTipOn places and rotates the hand, fires the animator trigger, and starts
 * a per-frame watch on Panner.IsPanning alongside a BlockManager press handler; whichever fires
 * first hides the hand.
 */
using System.Collections;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Events;

namespace ColorGarden
{
    public class TutorialTipHand : MonoBehaviour
    {
        public enum HandTipType
        {
            Point,
            Swipe
        }
        
        [SerializeField] private Animator _animator;
        
        private void Start()
        {
            // The hand starts hidden until SetTipOn shows it.
            SetTipActive(false);
        }
        
        public void SetTipActive(bool active)
        {
            gameObject.SetActive(active);
        }

        private Coroutine _panningRoutineCheck;
        
        /// <summary>
        /// The hand hides on the first pan or on a block press, whichever comes first.
        /// </summary>
        public void SetTipOn(Vector3 pos, float angles, Vector3 offset, HandTipType type = HandTipType.Point)
        {
            SetTipActive(true);
            transform.rotation = Quaternion.identity;
            // Rotation is reset first, so angles is absolute; without the reset, repeated calls
            // would add up.
            transform.Rotate(0, 0, angles, Space.Self);
            transform.position = pos + offset;
            // The trigger name is the enum name, so the animator needs triggers called Point and
            // Swipe.
            _animator.SetTrigger(type.ToString());
            if (_panningRoutineCheck != null)
            {
                StopCoroutine(_panningRoutineCheck);
                _panningRoutineCheck = null;
            }
            _panningRoutineCheck = StartCoroutine(CheckPanningRoutine(() =>
            {
                SetTipActive(false);
            }));
            // Removing before adding keeps a single subscription when SetTipOn runs repeatedly.
            BlockManager.instance.BlockPointerDown -= OnBlockClicked;
            BlockManager.instance.BlockPointerDown += OnBlockClicked;
        }

        private void OnBlockClicked(Game.ElroTec.Scripts.Common.DraggbleObject unused)
        {
            BlockManager.instance.BlockPointerDown -= OnBlockClicked;
            SetTipActive(false);
            
            if (_panningRoutineCheck != null)
            {
                StopCoroutine(_panningRoutineCheck);
                _panningRoutineCheck = null;
            }
        }

        private IEnumerator CheckPanningRoutine(UnityAction onIsPanning)
        {
            // Checks once per frame.
            while (!Panner.IsPanning)
                yield return null;

            onIsPanning.Invoke();
        }
    }
}
