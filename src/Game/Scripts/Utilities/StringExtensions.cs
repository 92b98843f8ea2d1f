/*
 * Shortens large numbers with K, M or B suffixes, checking from the largest threshold down.
 */
namespace Game.Scripts.Utilities
{
	public static class StringExtensions
	{
		public static string ToShortenedString(this double value)
		{
			if (value >= 100000000000)
			{
				return (value / 1000000000D).ToString("#,0") + "B";
			}

			if (value >= 10_000_000_000)
			{
				return (value / 1000000000D).ToString("0.#") + "B";
			}

			if (value >= 100_000_000)
			{
				return (value / 1000000D).ToString("#,0") + "M";
			}

			if (value >= 10_000_000)
			{
				// 15,000,000 gives "15 M" with a space, while 2,500,000,000 falls to the million
				// branch above as "2,500M".
				return (value / 1000000D).ToString("0.#") + " M";
			}

			if (value >= 100_000)
			{
				// 123,456 becomes "123K".
				return (value / 1000D).ToString("#,0") + "K";
			}

			if (value >= 10_000)
			{
				// 12,345 becomes "12.3K".
				return (value / 1000D).ToString("0.#") + "K";
			}

			return value.ToString("#,0");
		}
	}
}
