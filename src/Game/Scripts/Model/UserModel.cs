/*
 * Wraps PlayerProgressData for VIP status and stars. Every getter reads userData, so SetUserData
 * or the property must be assigned before use.
 */
using System;
using Assets.Core.HyperEngine.Scripts.Meta;

namespace Game.Scripts.Model
{
    public class UserModel : IUserModel
    {
	    public event Action StarsChanged;
	    public PlayerProgressData userData { get; set; }

	    public bool IsVIPSubscribed => userData.IsSubscribed;

	    public int StarsCollected => userData.StarsCollected;

	    public void SetUserData(PlayerProgressData data)
	    {
		    userData = data;
	    }


	    /// <summary>
	    /// Order matters here: the total is changed and saved first, so StarsChanged handlers read
	    /// the new value.
	    /// </summary>
	    public void AddStars(int amount)
	    {
		    userData.StarsCollected += amount;
		    SaveUserData();
		    StarsChanged?.Invoke();
	    }

	    private void SaveUserData()
	    {
		    // Increments CachedId before each save.
		    userData.CachedId++;
		    PlayerProgression.SavePlayerProgress();
	    }
    }
}
