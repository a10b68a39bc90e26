/*
 * Base for game objects: each gets a fresh Guid when constructed, keeps its view in _uiElement,
 * and may override the per-frame Update.
 */
using System;

using SilverPuzzle.View;

namespace SilverPuzzle.Model
{
    public abstract class GameEntity
    {
        public IView _uiElement;

        private Guid _id;
        public Guid Id { get { return _id; } }

        public GameEntity()
        {
            _id = Guid.NewGuid();
        }

        internal virtual void Update(TimeSpan _frameTime)
        {
        }
    }
}
