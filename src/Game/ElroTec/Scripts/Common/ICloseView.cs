/*
 * Contract for a view that raises Closed when it is dismissed.
 */
using System;

namespace Game.ElroTec.Scripts.Common
{
    public interface ICloseView
    {
        event Action Closed;
    }
}
