/*
 * Turns face types into element state names and applies the matching sprites from a serialized
 * array to this game object, remembering the last state name so repeated requests skip the sprite
 * swap.
 */
using JetBrains.Annotations;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    public class SpriteElementStateGroup : ElementStateGroup
    {
        [SerializeField]
        [CanBeNull]
        private Sprite[] _sprites;

        private string _state = "";

        [CanBeNull]
        public Sprite[] GetSprites()
        {
            return _sprites;
        }

        public void SetSprites(Sprite[] sprites)
        {
            _sprites = sprites;
        }

        [ContextMenu("Blink")]
        public void SetBlink()
        {
            SetFaceType(DramaActorExtensions.FaceType.None);
        }

        public void SetFaceType(DramaActorExtensions.FaceType faceType)
        {
            OnStateChanged(faceType.ToElementStateName());
        }

        protected override void OnStateChanged(string state)
        {
            base.OnStateChanged(state);

            // The base handler runs on every call; only the sprite swap is skipped for a repeated
            // state name.
            if (_state == state)
            {
                return;
            }

            _state = state;

            // With no sprites the new state is still recorded, so calling SetSprites later does
            // not reapply it until the state changes.
            if (_sprites == null)
            {
                return;
            }

            state.SetFaceState(_sprites, this.gameObject);
        }
    }
}
