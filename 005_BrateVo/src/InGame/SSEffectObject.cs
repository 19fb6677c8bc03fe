using System;
using System.Collections;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// A SpriteStudio effect placed in the scene, kept until disposed. Here it is a plain object
    /// over the SpriteStudio stand-in: it keeps its position, scale and alpha, and its animation
    /// finishes at once.
    /// </summary>
    public class SSEffectObject : IDisposable
    {
        readonly GameObject _gameObject;
        readonly Script_SpriteStudio_Root _root;

        public SSEffectObject(string name, Vector3 position)
        {
            _gameObject = new GameObject(name);
            _gameObject.transform.position = position;
            _root = _gameObject.AddComponent<Script_SpriteStudio_Root>();
            Alpha = 1f;
        }

        float Alpha { get; set; }

        /// <summary> Plays animation number animationNo (0, the effect's own, by default). </summary>
        public void Play(int animationNo = 0)
        {
            _root.AnimationPlay(_root.IndexGetAnimation(animationNo.ToString()), 1);
        }

        public IEnumerator WaitAnimation(int frameNo = -1)
        {
            yield break;
        }

        public void SetAlpha(float alpha)
        {
            Alpha = alpha;
        }

        public void SetScale(float scale)
        {
            _gameObject.transform.localScale = new Vector3(scale, scale, 1f);
        }

        public void SetPositionXY(Vector3 position)
        {
            _gameObject.transform.position = new Vector3(position.x, position.y, _gameObject.transform.position.z);
        }

        public void SetPositionZ(float z)
        {
            var p = _gameObject.transform.position;
            _gameObject.transform.position = new Vector3(p.x, p.y, z);
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(_gameObject);
        }
    }
}
