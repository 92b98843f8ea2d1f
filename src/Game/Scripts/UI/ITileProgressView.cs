/*
 * Tile progress view: star progress value, adding stars and star fly animation data.
 */
using Game.ElroTec.Scripts.Common;
using Infra.AtoB;
using UnityEngine;

namespace Game.Scripts.UI
{
    public interface ITileProgressView: IView
    {
        void SetStarsProgress(float value);
        void AddStars(int amount, bool animate = false);
        AtoBDataExtended PrepareDataToAnimate(int starIndex, Transform startFlyPlace);
    }
}
