/*
 * Runs a scripted first-launch tutorial as a chain of steps. Each step highlights one UI target
 * through the tutorial blocker and points the hand at it, then moves on from a blocker callback, a
 * game event or a timed coroutine. Handlers that advance a step remove themselves first, so each
 * step runs once. While the first shape is painted, a self-restarting coroutine held in
 * _lookForNextTipRoutine keeps pointing at the next uncompleted tile button until the stars prize
 * event stops it. InitializeTutorial sets up the blocker and IsInTutorial before StartTutorial
 * begins the chain, which ends by clearing FirstLaunch and opening a gallery level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using ColorGarden.Lobby.Views;
using ColorGarden.TileBuilder;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.UI.Game;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;
using Zenject;

namespace ColorGarden
{
	public class Tutorial : MonoSingleton<Tutorial>
	{
		public bool IsInTutorial { get; private set; }
		
		[Inject] private IBottomPanelView _bottomPanelView;
		[Inject] private ICoinsView _coinsView;
		[Inject] private IBlockSelectorTutorial _gameTileSelectorTutorial;
		[Inject] private ITileBackButtonTutorial _tileBackButtonTutorial;

		/// <summary>
		/// Handle to the hint loop currently running, or null when none is. OnStarsReached clears
		/// it, and OnHintedButtonClicked reads null as "ignore this click".
		/// </summary>
		private Coroutine _lookForNextTipRoutine;
		
		public void InitializeTutorial()
		{
			// On first launch everything is blocked and the back button is hidden until the exit
			// step shows it again. Otherwise the blocker is turned off and IsInTutorial stays
			// false.
			if (PlayerProgression.FirstLaunch)
			{
				IsInTutorial = true;
				MainUI.instance.TutorialBlocker.BlockEverything();
				_tileBackButtonTutorial.SetActive(false);
			}
			else
			{
				MainUI.instance.TutorialBlocker.SetBlockerOff();
			}
		}

		public void StartTutorial()
		{
			StartCoroutine(Step1_ChooseBlock());
		}

		private IEnumerator Step1_ChooseBlock()
		{
			yield return new WaitForSeconds(0.5f);
			
			// First() throws if the selector returns no buttons; the same first button is reused
			// in step 3.
			var blockButton = _gameTileSelectorTutorial.GetTileButtons().First().RectTransform;
			// The step only advances through this callback, which the blocker receives along with
			// the single target it leaves open.
			MainUI.instance.TutorialBlocker.BlockAllElse(blockButton, () => 
			{
				MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
				_gameTileSelectorTutorial.PressBlockWithId(1);
				Step2_PaintFirstStar();
			});
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(blockButton.position, 180, new Vector3(0, 0.75f), TutorialTipHand.HandTipType.Point);
			_tileBackButtonTutorial.SetActive(false);
		}
		
		private void Step2_PaintFirstStar()
		{
			MainUI.instance.TutorialBlocker.BlockTopBar();
			
			// First() throws if no block sits at this coordinate, so the level layout must contain
			// it.
			var block = BlockManager.instance.Blocks.First(b => b.Coord == new Vector3Int(7, 0, 1));
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(block.transform.position, -45, Vector3.zero, TutorialTipHand.HandTipType.Swipe);
			// Only pointer-down is subscribed here. OnBlockClicked still removes itself from both
			// events, and removing a handler that was never added does nothing.
			BlockManager.instance.BlockPointerDown += OnBlockClicked;
			// Reaching the stars prize ends the free-painting phase no matter where the hint loop
			// is.
			GameLogic.StarsPrizeReached += OnStarsReached;
		}

		private void OnStarsReached(int amount, TileBlockView lastBlock)
		{
			GameLogic.StarsPrizeReached -= OnStarsReached;
			MainUI.instance.TutorialBlocker.BlockEverything();
			
			// Stopping the loop keeps it from moving the hand onto step 3's target. Nulling the
			// field makes a click on a previously hinted button return early.
			if(_lookForNextTipRoutine != null)
			{
				StopCoroutine(_lookForNextTipRoutine);
				_lookForNextTipRoutine = null;
			}
			
			StartCoroutine(Step3_ChooseDecoration());
		}

		private IEnumerator Step3_ChooseDecoration()
		{
			yield return new WaitForSeconds(4);
			
			// Same first button as step 1, but the callback now selects id 176.
			var blockButton = _gameTileSelectorTutorial.GetTileButtons().First().RectTransform;
			MainUI.instance.TutorialBlocker.BlockAllElse(blockButton, () => 
			{
				MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
				_gameTileSelectorTutorial.PressBlockWithId(176);
				Step4_PaintDecorations();
			});
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(blockButton.position, 180, new Vector3(0, 0.75f), TutorialTipHand.HandTipType.Point);
		}
		
		private void Step4_PaintDecorations()
		{
			MainUI.instance.TutorialBlocker.BlockTopBar();
			
			var block = BlockManager.instance.Blocks.First(b => b.Coord == new Vector3Int(3, 2, 6));
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(block.transform.position, 45, new Vector3(0.2f, -0.3f, 0f), TutorialTipHand.HandTipType.Point);
			// Both events lead to Step5. Whichever fires first removes both subscriptions, so the
			// step runs once.
			BlockManager.instance.BlockPointerDown += Step5_ChooseLastDecoration;
			BlockManager.instance.BlockClicked += Step5_ChooseLastDecoration;
		}

		private void Step5_ChooseLastDecoration(DraggbleObject unused)
		{
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
			
			BlockManager.instance.BlockPointerDown -= Step5_ChooseLastDecoration;
			BlockManager.instance.BlockClicked -= Step5_ChooseLastDecoration;
			// Uses the second tile button, so the selector must expose at least two.
			var blockButton = _gameTileSelectorTutorial.GetTileButtons()[1].RectTransform;
			MainUI.instance.TutorialBlocker.BlockAllElse(blockButton, () => 
			{
				MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
				_gameTileSelectorTutorial.PressBlockWithId(177);
				Step6_PaintLastDecoration();
			});
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(blockButton.position, 180, new Vector3(0, 0.75f), TutorialTipHand.HandTipType.Point);
		}

		private void Step6_PaintLastDecoration()
		{
			MainUI.instance.TutorialBlocker.BlockTopBar();

			var block = BlockManager.instance.Blocks.First(b => b.Coord == new Vector3Int(3, 2, 3));
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(block.transform.position, 45, new Vector3(0.2f, -0.3f, 0f), TutorialTipHand.HandTipType.Point);
			// Same pattern as the previous step; the exit handler drops both handlers.
			BlockManager.instance.BlockPointerDown += Step7_ExitLevel;
			BlockManager.instance.BlockClicked += Step7_ExitLevel;
		}

		private void Step7_ExitLevel(DraggbleObject unused)
		{
			BlockManager.instance.BlockPointerDown -= Step7_ExitLevel;
			BlockManager.instance.BlockClicked -= Step7_ExitLevel;
			StartCoroutine(Step7_ExitLevelCoroutine());
		}

		private IEnumerator Step7_ExitLevelCoroutine()
		{
			// The back button is shown before the short wait and highlighted only after it.
			_tileBackButtonTutorial.SetActive(true);
			
			yield return new WaitForSeconds(0.31f);

			// A null callback means this step advances only through GameSceneChanged, not through
			// the blocker.
			MainUI.instance.TutorialBlocker.BlockAllElse(_tileBackButtonTutorial.Transform, null);
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(_tileBackButtonTutorial.Transform.position, 45, new Vector3(0.4f, -0.4f, 0f), TutorialTipHand.HandTipType.Point);
			
			GameUIManager.instance.GameSceneChanged += OnGameScreenChanges;
		}

		private void OnGameScreenChanges(ScreenStates states)
		{
			// The handler reacts to any screen change and ignores the state it receives.
			GameUIManager.instance.GameSceneChanged -= OnGameScreenChanges;
			StartCoroutine(Step9_SelectGallery());
		}

		private IEnumerator Step8_SelectCollect()
		{
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
			MainUI.instance.TutorialBlocker.BlockEverything();
			
			yield return new WaitForSeconds(1f); //collect moves up
			
			var buttonCollect = TopPanelView.instance.CollectButton;
			MainUI.instance.TutorialBlocker.BlockAllElse(buttonCollect, () =>
			{
				_coinsView.CollectHarvestedCoins();
			});
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(buttonCollect.position, 0, new Vector3(0f, -0.75f), TutorialTipHand.HandTipType.Point);
		}
		
		private IEnumerator Step9_SelectGallery()
		{
			// FirstLaunch is cleared here, before the final steps, so a later InitializeTutorial
			// call takes the non-tutorial branch.
			PlayerProgression.FirstLaunch = false;
			
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
			MainUI.instance.TutorialBlocker.BlockEverything();
			
			yield return new WaitForSeconds(1f); //gallery appears
			MainUI.instance.TutorialBlocker.BlockAllElse(_bottomPanelView.GalleryButton, () =>
			{
				_bottomPanelView.Buttons.ClickGalleryButton();
				StartCoroutine(Step10_FinalEnterLevel());
			});
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(_bottomPanelView.GalleryButton.position, 180, new Vector3(0, 0.75f), TutorialTipHand.HandTipType.Point);
		}
		
		private IEnumerator Step10_FinalEnterLevel()
		{
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
			MainUI.instance.TutorialBlocker.BlockEverything();
			
			yield return new WaitForSeconds(1f);
			// The same coordinate (3, 1) is passed to TryGoToTile, so the highlighted button and
			// the opened level match.
			var galleryFirstLevelButton = GalleryUI.instance.GetButtonOf(new Vector2Int(3, 1));
			MainUI.instance.TutorialBlocker.BlockAllElse(galleryFirstLevelButton, () =>
			{
				MainUI.instance.TutorialBlocker.SetBlockerOff();
				TopPanelView.instance.TryGoToTile(new Vector2Int(3, 1), false);
				IsInTutorial = false;
				// Stops every coroutine on this component, including any hint loop still running.
				StopAllCoroutines();
				
				AnalyticsManager.SendTutorialFinishedEvent();
			});
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(galleryFirstLevelButton.transform.position, -60, new Vector3(-1.2f, -0.8f), TutorialTipHand.HandTipType.Point);
		}
		
		protected override void InternalInit()
		{
		}

		protected override void InternalOnDestroy() { }

		private void OnBlockClicked(DraggbleObject unused)
		{
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);

			BlockManager.instance.BlockPointerDown -= OnBlockClicked;
			BlockManager.instance.BlockClicked -= OnBlockClicked;
			
			// The handle is stored so OnStarsReached and RetriggerUncompletedHint can stop this
			// loop.
			_lookForNextTipRoutine = StartCoroutine(LookForUncompletedTiles());
		}

		private IEnumerator LookForUncompletedTiles()
		{
			// Realtime waits ignore Time.timeScale, so the hint keeps polling even when game time
			// is scaled.
			yield return new WaitForSecondsRealtime(2);
			
			var buttons = _gameTileSelectorTutorial.GetTileButtons();
			if (buttons == null || buttons.Count == 0)
			{
				MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
				yield break;
			}
			
			// Picks the first uncompleted button. If there is none, or it is inactive, or it is
			// already selected, the hand hides and a fresh loop restarts, polling about every two
			// seconds.
			var button = buttons.FirstOrDefault(b => !b.IsCompleted);
			if (button == null || !button.IsActiveAndEnabled || button.IsSelected)
			{
				MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
				_lookForNextTipRoutine = StartCoroutine(LookForUncompletedTiles());
				yield break;
			}
			
			// The button is checked again after this pause, since the player may have selected it
			// or it may have been disabled meanwhile.
			yield return new WaitForSecondsRealtime(.5f);

			if (button == null || !button.IsActiveAndEnabled || button.IsSelected)
			{
				MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
				_lookForNextTipRoutine = StartCoroutine(LookForUncompletedTiles());
				yield break;
			}
			
			MainUI.instance.TutorialBlocker.TutorialHand.SetTipOn(button.RectTransform.position, 180, new Vector3(0, 0.75f), TutorialTipHand.HandTipType.Point);
			
			// Starting from an empty delegate lets the second lambda refer to buttonClicked and
			// remove the combined delegate. That combined delegate is the one added to
			// button.Clicked, so the handler detaches after one click.
			Action buttonClicked = () => { };
			buttonClicked +=  () =>
			{
				button.Clicked -= buttonClicked;
				OnHintedButtonClicked(button);
			};
			button.Clicked += buttonClicked;
		}

		private void OnHintedButtonClicked(IBlockButtonTutorial button)
		{
			// Null means OnStarsReached already ended the hint phase, so a late click on an old
			// hinted button does nothing.
			if (_lookForNextTipRoutine == null)
				return;

			MainUI.instance.TutorialBlocker.TutorialHand.SetTipActive(false);
			RetriggerUncompletedHint();
		}
		
		/// <summary>
		/// Stops any running loop before starting a new one, so two loops never move the hand at
		/// once.
		/// </summary>
		private void RetriggerUncompletedHint()
		{
			if(_lookForNextTipRoutine != null)
			{
				StopCoroutine(_lookForNextTipRoutine);
				_lookForNextTipRoutine = null;
			}
			_lookForNextTipRoutine = StartCoroutine(LookForUncompletedTiles());
		}
	}
}
