/*
 * Navigation bar component that turns its two button clicks into direction events, and moves
 * between its starting position and a checkpoint for gallery mode. Awake wires the buttons and
 * records the starting position, which the IsGallery setter needs in order to move back. Each
 * click plays a sound when an audio manager has been set, then raises NavigationButtonClicked.
 */
using System;
using Assets.Scripts.UI;
using Infra.AudioManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.ElroTec.Scripts.Common
{
	public class WorldNavigationBar : MonoBehaviour, IWorldNavigationBarView
	{
		[SerializeField] private TextMeshProUGUI _worldTitle;
		[SerializeField] private GameObject _notifyIndicator;
		[Header("Navigation buttons")]
		[SerializeField] private Button _rightNavButton;
		[SerializeField] private Button _leftNavButton;
		[SerializeField] private Transform _checkpoint;

		private Vector3 _startNavBarPosition;
		private IViewAudioManager _viewAudioManager;

		public void SetActive(bool value) => gameObject.SetActive(value);

		public bool IsGallery
		{
			// Gallery mode is read from position alone: the bar counts as in gallery only while it
			// sits exactly at the checkpoint.
			get => transform.position == _checkpoint.position;
			// Moving back uses the position recorded in Awake; before Awake runs that field is
			// still Vector3.zero.
			set => transform.position = value ? _checkpoint.position : _startNavBarPosition;
		}

		public string WorldTitle
		{
			get => _worldTitle.text;
			set => _worldTitle.text = value;
		}

		public bool IsVisibleNotifyIndicator
		{
			// activeInHierarchy is also false when a parent is inactive, so this can read false
			// just after being set to true.
			get => _notifyIndicator.activeInHierarchy;
			set => _notifyIndicator.SetActive(value);
		}


		public event Action<NavigationButtonSign> NavigationButtonClicked;
		
		/// <summary>
		/// Optional; when it is never set, clicks still raise the event and no sound plays.
		/// </summary>
		public IViewAudioManager ViewAudioManager { set => _viewAudioManager = value; }

		private void Awake()
		{
			_rightNavButton.onClick.AddListener(OnRightNavButtonClicked);
			_leftNavButton.onClick.AddListener(OnLeftNavButtonClicked);

			_startNavBarPosition = transform.position;
		}

		private void OnLeftNavButtonClicked()
		{
			_viewAudioManager?.PlaySound("ButtonClicked", playType: PlayType.AudioClip);
			NavigationButtonClicked?.Invoke(NavigationButtonSign.Left);
		}

		private void OnRightNavButtonClicked()
		{
			_viewAudioManager?.PlaySound("ButtonClicked", playType: PlayType.AudioClip);
			NavigationButtonClicked?.Invoke(NavigationButtonSign.Right);
		}
	}
}
