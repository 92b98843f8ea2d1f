/*
 * Map tile view built on DraggbleObject that keeps its grid placement, a VIP lock, a harvest pin
 * and a spare animated coin. Drags on a tile are forwarded to the shared Panner so the map pans. A
 * click that arrives while a drag is still marked is dropped, so panning is not taken as a tap.
 * The coin is created in Start and destroyed in OnDestroy, so HarvestingCoinIcon is only usable
 * after Start has run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.ElroTec.Scripts.Common
{
    public class TileView : DraggbleObject
    {
        [SerializeField]
        public RawImage tileTexture;
        [SerializeField]
        private Image _hitTestImage;
        [SerializeField]
        private GameObject _vipLock;
        [SerializeField]
        private GameObject _animatedCoinPrefub;
        [SerializeField]
        private GameObject _harvestedCoinPin;
        [SerializeField]
        private GameObject _harvestingCoinIcon;

        private GameObject _animatedCoin;

        public bool IsCompletedLevel;

        private Vector2Int _placement;

        public GameObject HarvestingCoinIcon
        {
            get
            {
                // Each read moves and activates the animated coin made in Start.
                _animatedCoin.transform.localPosition = _harvestingCoinIcon.transform.position;
                _animatedCoin.SetActive(true);
                return _animatedCoin;
            }
        }

        public bool IsShown { get; private set; }

        public bool IsHighlighted { get; private set; }

        public Vector2Int Placement => _placement;

        private void Start()
        {
            // Pixels with alpha under 0.1 ignore the pointer, so transparent parts of the tile
            // image do not take clicks meant for neighbouring tiles.
            _hitTestImage.alphaHitTestMinimumThreshold = 0.1f;
            // Parented to the tile so it moves with it, and hidden until HarvestingCoinIcon is
            // read.
            _animatedCoin = Instantiate(_animatedCoinPrefub, transform);
            _animatedCoin.SetActive(false);
        }

        public void SetVIPState(bool locked)
        {
            _vipLock.SetActive(locked);
        }

        public void SetPlacement(int x, int y)
        {
            _placement = new Vector2Int(x, y);
        }

        public void SetHarvestingPinInfoVisible(bool ready)
        {
            _harvestedCoinPin.SetActive(ready);
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // _isInDrag is set in OnDrag and cleared in OnEndDrag.
            if (_isInDrag)
                return;

            base.OnPointerClick(eventData);
        }

        /// <summary>
        /// Left empty and without a base call, so the base pointer-enter handling never runs for
        /// tiles.
        /// </summary>
        public override void OnPointerEnter(PointerEventData eventData)
        {
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            Panner.instance.StopDragCoroutine();
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (Panner.instance == null)
                return;

            // eventData.delta is the pointer movement since the previous drag event, so the map
            // follows the pointer step by step. When Panner.instance is null the method returns
            // before marking the drag, so clicks are still accepted.
            Panner.instance.Pan(eventData.delta);
            _isInDrag = true;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            _isInDrag = false;
        }

        private void OnDestroy()
        {
            Destroy(_animatedCoin);
        }
    }
}
