/*
 * Subscribes to the game manager's AnimateStars in Start and unsubscribes in OnDestroy. Each
 * announcement goes to Play, which can also be called directly.
 */
using UnityEngine;
using Zenject;

namespace Infra.AtoB
{
    /// <summary>
    /// Flies the rewards the game manager announces along their curves, then removes them.
    /// </summary>
    public class AtoBAnimator : MonoBehaviour
    {
        [Inject] private IGameManager _gameManager;

        private readonly MotionData _defaultMotion = new MotionData();

        private void Start()
        {
            _gameManager.AnimateStars += Play;
        }

        private void OnDestroy()
        {
            _gameManager.AnimateStars -= Play;
        }

        public void Play(AtoBDataBase data)
        {
            // Only extended data works: a plain AtoBDataBase fails this cast.
            var extendedData = (AtoBDataExtended) data;
            var motion = extendedData.motionData ?? _defaultMotion;
            // All copies start together, on the same path and with the same timing. A count of
            // zero or less spawns none.
            for (var i = 0; i < extendedData.count; i++)
            {
                var flyingObject = Instantiate(extendedData.movingObject, transform);
                flyingObject.transform.position = extendedData.segment.Start;
                // The tween drives t from 0 to 1 over the motion's duration, and each update
                // places the copy at that point of the segment.
                LeanTween.value(flyingObject, 0f, 1f, motion.Duration).setEase(motion.Ease)
                    .setOnUpdate(t => flyingObject.transform.position = extendedData.segment.Evaluate(t))
                    .setOnComplete(() => Destroy(flyingObject));
            }
        }
    }
}
