/*
 * User model contract: VIP flag, collected stars, progress data and adding stars with a change
 * event.
 */
using System;
using Assets.Core.HyperEngine.Scripts.Meta;

namespace Game.Scripts.Model
{
    public interface IUserModel
    {
        event Action StarsChanged;
        bool IsVIPSubscribed { get; }
        int StarsCollected { get; }
        PlayerProgressData userData { get; set; }
        void SetUserData(PlayerProgressData data);
        void AddStars(int amount);
    }
}
