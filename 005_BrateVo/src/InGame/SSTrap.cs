using System;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// A trap's SpriteStudio sprite (named after the master's ImageName), hidden until found.
    /// A plain object over the SpriteStudio stand-in: it keeps its state, animations finish at
    /// once.
    /// </summary>
    public class SSTrap : IDisposable
    {
        readonly GameObject _gameObject;
        readonly Script_SpriteStudio_Root _root;

        SSTrap(string name, Vector3 position)
        {
            _gameObject = new GameObject(name);
            _gameObject.transform.position = position;
            _root = _gameObject.AddComponent<Script_SpriteStudio_Root>();
            Visible = false;
        }

        public static SSTrap Create(TrapMaster trapMaster, Vector3 position)
        {
            return new SSTrap(BundlePath.GetTrap(trapMaster.ImageName), position);
        }

        public bool Visible
        {
            get { return _gameObject.activeSelf; }
            set { _gameObject.SetActive(value); }
        }

        /// <summary> The trap's working look (sprung, or ready to spring). </summary>
        public void PlayOn()
        {
            _root.AnimationPlay(_root.IndexGetAnimation("on"), 0);
        }

        /// <summary> The trap at rest. </summary>
        public void PlayOff()
        {
            _root.AnimationPlay(_root.IndexGetAnimation("off"), 0);
        }

        public void Stop()
        {
            _root.AnimationPlay(_root.IndexGetAnimation("stop"), 1);
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(_gameObject);
        }
    }
}
