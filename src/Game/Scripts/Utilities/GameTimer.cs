/*
 * Coroutine helpers: one reports the formatted remaining time each frame until a date passes, and
 * the other fires a callback every period hours and stores each next date.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Game.Scripts.Utilities
{
	public class GameTimer
	{
		public event Action TimerStopped;
		
		public IEnumerator UpdateTimerRoutine( DateTime nextUpdateDate, Action<string> updateTimer)
		{
		   while (true)
		   {
				if (nextUpdateDate <= DateTime.Now)
				{
					TimerStopped?.Invoke();
					yield break;
				}
				
				TimeSpan timeRemaining = nextUpdateDate - DateTime.Now;
			
				updateTimer.Invoke(TimeSpanUtil.GetFormattedTime(timeRemaining));

				yield return null;
		   }
		}
		
		public IEnumerator UpdateTimerByPeriodRoutine( DateTime nextUpdateDate, float period, Action updateTimer)
		{
			// MinValue marks that no date was stored, so the first firing comes one period from
			// now.
			if (nextUpdateDate == DateTime.MinValue)
			{
				nextUpdateDate = DateTime.Now.AddHours(period);
			}
			while (true)
			{
				if (nextUpdateDate <= DateTime.Now)
				{
					updateTimer?.Invoke();
					nextUpdateDate = DateTime.Now.AddHours(period);
					// Saves the next date on each cycle. The loop never ends on its own, so the
					// caller must stop the coroutine.
					GameManager.instance.UpdateLastAccumulationCoinsDate(nextUpdateDate);
				}

				yield return null;
			}
		}
		
		
	}
}
