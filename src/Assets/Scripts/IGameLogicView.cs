/*
 * View contract exposing the game model, a tile-load request event, world navigation by direction
 * and two completion triggers.
 */
using System;
using ColorGarden;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts
{
	public interface IGameLogicView
	{
		GameModel GameModel { get; }
		event Action<Vector2Int, bool> LoadTileRequest;
		void NavigateWorld(NavigationButtonSign direction);

		void TriggerDecorationsComplete();
		
		void TriggerStarsPrizeReach(int amount, TileBlockView lastBlock);
	}
}
