/*
 * Contract for a view that exposes a BesierPointInput.
 */
using Infra.AtoB;

namespace Game.Scripts.UI
{
    public interface IBesierPointable
    {
        BesierPointInput Point { get; }
    }
}
