/*
 * ScriptableObject listing collectible ball definitions edited in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "New balls data")]
public class BallsData : ScriptableObject
{
	[SerializeField] private List<CollectibleBallData> _ballsData;

	private IReadOnlyCollection<CollectibleBallData> _readOnlyBallsData;

	/// <summary>
	/// Builds a read-only wrapper over the list on first access and reuses it afterwards, so
	/// callers cannot add or remove entries.
	/// </summary>
	public IReadOnlyCollection<CollectibleBallData> Balls => _readOnlyBallsData ?? (_readOnlyBallsData = new System.Collections.ObjectModel.ReadOnlyCollection<CollectibleBallData>(_ballsData));
}
