/*
 * Keeps one shared registry of game entities keyed by the string form of each entity's Id, and
 * passes every frame's Update and Draw calls on to all registered entities. The dictionary is
 * created on first access, Add ignores an Id that is already present, and Remove ignores an Id
 * that is absent.
 */
using System;
using System.Collections.Generic;

using SilverPuzzle.Model;
using SilverPuzzle.View;

namespace SilverPuzzle.Manager
{
    public static class EntityManager
    {
        public static Dictionary<string, GameEntity> _entities;
        public static Dictionary<string, GameEntity> Entities
        {
            // The dictionary is created on first read, so this property never returns null.
            get { 
                if(_entities == null)
                    _entities = new Dictionary<string, GameEntity>();
                return _entities;
            }
        }

        internal static void Update(TimeSpan _frameTime)
        {
            foreach (GameEntity gameEntity in Entities.Values)
            {
                gameEntity.Update(_frameTime);
            }
        }

        internal static void Draw(TimeSpan _frameTime)
        {
            foreach (GameEntity gameEntity in Entities.Values)
            {
                // Drawing goes through each entity's _uiElement, while Update is called on the
                // entity itself, so these are two separate passes over the same collection.
                gameEntity._uiElement.Draw(_frameTime);
            }
        }

        internal static void Add(GameEntity ge)
        {
            // The key is Id.ToString(), so a second entity with the same Id text is skipped and
            // the first one stays registered.
            if (!Entities.ContainsKey(ge.Id.ToString()))
                Entities.Add(ge.Id.ToString(),ge);
        }

        internal static void Remove(GameEntity ge)
        {
            // The lookup uses the same string key as Add, so whichever entity is registered under
            // that Id text is removed.
            if (Entities.ContainsKey(ge.Id.ToString()))
                Entities.Remove(ge.Id.ToString());
        }
    }
}
