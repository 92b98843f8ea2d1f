/*
 * ScriptableObject that ConfigManager loads from Resources by Filename; its Configuration field
 * supplies the game's BaseGameConfiguration.
 */
using UnityEngine;
using Assets.Core.HyperEngine.Scripts.Engine.Config;

[CreateAssetMenu(fileName = "New hyper engine configuration", menuName = "Hyper Engine/Hyper Engine configuration file", order = 0)]
public class HyperEngineConfig : ScriptableObject
{
	public const string Filename = "Hyper Engine Config";
	public const string FullPath = "Resources/Hyper Engine Config";
	[SerializeField] private BaseGameConfiguration _configuration;

	public BaseGameConfiguration Configuration => _configuration;
}
