using System;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// The stairs' SpriteStudio sprite; a plain object over the SpriteStudio stand-in that keeps
    /// its position and visibility.
    /// </summary>
    public class SSStairs : IDisposable
    {
        readonly GameObject _gameObject;

        SSStairs(Vector3 position)
        {
            _gameObject = new GameObject("mapobj_stairs");
            _gameObject.transform.position = position;
            _gameObject.AddComponent<Script_SpriteStudio_Root>();
        }

        public static SSStairs Create(Vector3 position)
        {
            return new SSStairs(position);
        }

        public bool Visible
        {
            get { return _gameObject.activeSelf; }
            set { _gameObject.SetActive(value); }
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(_gameObject);
        }
    }
}
