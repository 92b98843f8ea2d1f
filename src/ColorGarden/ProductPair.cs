/*
 * Serializable pairing of a product id with an integer reward.
 */
using System;

namespace ColorGarden
{
	[Serializable]
	public class ProductPair
	{
		public string ProducId;
		public int ProductReward;
	}
}
