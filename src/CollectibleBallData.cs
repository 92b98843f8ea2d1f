/*
 * Serializable definition of one collectible ball: its id, requirement, rarity weight, world
 * index, sprites and model prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class CollectibleBallData
{
	public string ID;
	public int Requirement;
	public int RarityWeight;
	public int WorldIndex;
	public Sprite CharacterThumbnail;
	public Sprite CollectibleThumbnail;
	public Sprite WorldThumbnailAvailable;
	public Sprite WorldThumbnailUnavailable;
	public GameObject ModelPrefab;
}
