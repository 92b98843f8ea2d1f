/*
 * Shows a tile's stars and star progress, and builds the data for animating a star that flies from
 * a given transform to one of the star slots. The start point reuses one serialized input, while
 * the end points are rebuilt from the star views on each call. Both are resolved against the main
 * canvas and the main camera.
 */
using Game.ElroTec.Scripts.Common;
using UnityEngine;
using Infra.AtoB;

namespace Game.Scripts.UI
{
    public class TileProgressView : MonoBehaviour, ITileProgressView, IView
    {
        [SerializeField] private StarComponent _starComponent;
        [SerializeField] private StarProgression _starsProgress;
        [SerializeField] private Canvas _mainCanvas;
        [SerializeField] private BesierPointInput _inputPointA;
        [SerializeField] private MotionPresetScriptable _motionPreset;
        [SerializeField] private GameObject _starObject;

        public AtoBDataExtended PrepareDataToAnimate(int starIndex, Transform startFlyPlace)
        {
            // Overwrites the shared start input, so the segment always starts at the latest
            // transform passed in.
            _inputPointA.Point = startFlyPlace;
            // starIndex must be below the number of star views, or the indexing throws.
            BesierPointInput pointB = StarInputs[starIndex];

            // Motion data falls back to null when no preset is assigned.
            return new AtoBDataExtended()
            {
                segment = AtoBUtiles.CalculateSegment(_inputPointA, pointB, Camera.main),
                count = 1,
                movingObject = _starObject,
                motionData = _motionPreset == null ? null : _motionPreset.Data
            };
        }

        private System.Collections.Generic.List<BesierPointInput> StarInputs
        {
            get
            {
                // A new list on every read, with one input per star view in StarViews order.
                System.Collections.Generic.List<BesierPointInput> inputs = new System.Collections.Generic.List<BesierPointInput>();

                foreach (StarView starView in _starComponent.StarViews)
                {
                    BesierPointInput input = new BesierPointInput();
                    input.Point = starView.transform;
                    input.Canvas = _mainCanvas;
                    inputs.Add(input);
                }

                return inputs;
            }
        }
        public void AddStars(int amount, bool animate = false)
        {
            _starComponent.SetActiveStars(amount, animate, 0);
        }

        public void SetStarsProgress(float value)
        {
            _starsProgress.SetProgress(value);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
