/*
 * Contract for views: a per-frame Draw and access to the backing model.
 */
using System;
using SilverPuzzle.Model;

namespace SilverPuzzle.View
{
    public interface IView
    {
        void Draw(TimeSpan _frameTime);
        GameEntity GetModel();
    }
}
