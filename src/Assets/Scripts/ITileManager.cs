/*
 * Contract for a component that raises an event when a map finishes loading.
 */
using System;

namespace Assets.Scripts
{
	public interface ITileManager
	{
		event Action MapLoaded;
	}
}
