/*
 * Keeps one character's sprite state on its own GameObject, which carries a
 * Script_SpriteStudio_Root. The Play… methods build an animation name from a base and, for
 * facing-based ones, the integer value of Dir, then hand the root the index it looks up for that
 * name. Position is held twice: the unshifted position last given and the z actually applied,
 * which BringToFront can pull forward. The IEnumerator methods end without yielding anything, so
 * callers that wait on them go on at once. Dispose destroys the GameObject, and with it everything
 * the sprite holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// A character's SpriteStudio sprite: its animation (named "walk_4", "attack_2"… by the
    /// facing), position, scale, colour, shadow, equipment and status icons. Here the sprite is a
    /// plain object over the SpriteStudio stand-in: it keeps this state and every animation
    /// finishes at once.
    /// </summary>
    public class SSCharacter : IDisposable
    {
        /// <summary> How far in front a sprite must be to be drawn over a character. </summary>
        const float ThresholdZ = 0.0005f;

        /// <summary>
        /// Owned by this object: Visible toggles it active and Dispose destroys it.
        /// </summary>
        readonly GameObject _gameObject;
        readonly Script_SpriteStudio_Root _root;
        readonly HashSet<StatusType> _statusIcons = new HashSet<StatusType>();
        /// <summary>
        /// Mirrors the last value given to Visible; starts true, matching a newly created
        /// GameObject, which is active.
        /// </summary>
        bool _visible = true;
        /// <summary>
        /// The position last passed to UpdatePosition, before any front shift; BringToFront and
        /// SetPositionZ reuse its x and y.
        /// </summary>
        Vector3 _position;
        float _positionZ;
        /// <summary>
        /// Once set by BringToFront, nothing in this class clears it, so every later UpdatePosition
        /// keeps the shift.
        /// </summary>
        bool _isFront;

        SSCharacter(CharacterType characterType, int imageId, Transform parent)
        {
            CharacterType = characterType;
            ImageId = imageId;
            // For example a characterType whose name is Player with imageId 3 gives "Player_03";
            // D2 pads to two digits, and 123 stays "123".
            _gameObject = new GameObject(string.Format("{0}_{1:D2}", characterType, imageId));
            // With no parent the object stays at the scene root; passing false keeps its local
            // transform values as they are, not its world placement.
            if (parent != null)
            {
                _gameObject.transform.SetParent(parent, false);
            }
            _root = _gameObject.AddComponent<Script_SpriteStudio_Root>();
            // Defaults until changed: shadow and status icon shown, fully opaque, normal morph
            // speed.
            IsShadowVisible = true;
            IsStatusIconActive = true;
            Alpha = 1f;
            MorphSpeed = 1f;
        }

        public static SSCharacter Create(CharacterType characterType, int imageId, Transform parent)
        {
            return new SSCharacter(characterType, imageId, parent);
        }

        /// <summary>
        /// Lets other code place objects with the same front offset that BringToFront uses.
        /// </summary>
        public static float GetThresholdZ()
        {
            return ThresholdZ;
        }

        CharacterType CharacterType { get; set; }
        int ImageId { get; set; }
        string AnimationName { get; set; }
        Dir Dir { get; set; }
        float Alpha { get; set; }
        Color? ColorBlend { get; set; }
        float MorphSpeed { get; set; }
        bool IsShadowVisible { get; set; }
        bool IsStatusIconActive { get; set; }
        int? WeaponImageId { get; set; }
        int? ShieldImageId { get; set; }
        int? HeadgearImageId { get; set; }
        bool IsWeaponHidden { get; set; }
        Vector3 ShadowPosition { get; set; }

        /// <summary> Animations finish as soon as they start. </summary>
        public bool IsAnimarionRunning { get { return false; } }

        /// <summary> The frame shown: past every frame, as the animation has finished. </summary>
        public int FrameNoNow { get { return int.MaxValue; } }

        /// <summary>
        /// True from PlayWalk until another Play, FreezeFalldownLast or StopAnimation replaces the
        /// name.
        /// </summary>
        public bool IsWalking { get { return AnimationName != null && AnimationName.StartsWith("walk_"); } }

        public Vector3 Position { get { return _position; } }
        public float PositionZ { get { return _positionZ; } }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                _gameObject.SetActive(value);
            }
        }

        public void Dispose()
        {
            // Unity destroys the object at the end of the frame, not at this call.
            UnityEngine.Object.Destroy(_gameObject);
        }

        public Transform GetBody()
        {
            return _gameObject.transform;
        }

        public void UpdatePosition(Vector3 position)
        {
            _position = position;
            // With position.z 0.5 and the front flag set, the applied z is 0.5 − 0.0005 = 0.4995;
            // without the flag it stays 0.5.
            _positionZ = _isFront ? position.z - ThresholdZ : position.z;
            _gameObject.transform.position = new Vector3(position.x, position.y, _positionZ);
        }

        public void UpdateScale(Vector3 scale)
        {
            _gameObject.transform.localScale = scale;
        }

        public void SetPositionZ(float z)
        {
            // Overrides the applied z without touching _position or the front flag, so the next
            // UpdatePosition recomputes z from its own argument and drops this value.
            _positionZ = z;
            _gameObject.transform.position = new Vector3(_position.x, _position.y, z);
        }

        public void BringToFront()
        {
            _isFront = true;
            // Reapplies the stored position so the shift takes effect now, not only at the next
            // move.
            UpdatePosition(_position);
        }

        public void SyncShadowPosition(Vector3 position)
        {
            ShadowPosition = position;
        }

        public void ShowShadow()
        {
            IsShadowVisible = true;
        }

        public void HideShadow()
        {
            IsShadowVisible = false;
        }

        public void SetAlpha(float alpha)
        {
            Alpha = alpha;
        }

        public void SetMorphSpeed(float speed)
        {
            MorphSpeed = speed;
        }

        public void ReleaseColorBlendOverwrite()
        {
            ColorBlend = null;
        }

        public void ActivateStatusIcon()
        {
            IsStatusIconActive = true;
        }

        public void DeactivateStatusIcon()
        {
            IsStatusIconActive = false;
        }

        /// <summary> Statuses with an icon (BundlePath.GetStatusIcon) show it over the head. </summary>
        public void OnStatusAdded(StatusType statusType)
        {
            // Statuses without an icon path are never kept; as a set, adding one twice keeps a
            // single entry and one removal clears it.
            if (BundlePath.GetStatusIcon(statusType) != null)
            {
                _statusIcons.Add(statusType);
            }
        }

        public void OnStatusRemoved(StatusType statusType)
        {
            _statusIcons.Remove(statusType);
        }

        public void Equip(ItemMaster itemMaster)
        {
            // Item types other than these three leave the sprite unchanged.
            switch (itemMaster.Type)
            {
                case ItemCategoryType.Weapon: EquipWeapon(itemMaster.ImageId); break;
                case ItemCategoryType.Shield: EquipShield(itemMaster.ImageId); break;
                case ItemCategoryType.Headgear: EquipHeadgear(itemMaster.ImageId); break;
            }
        }

        public void EquipWeapon(int imageId)
        {
            WeaponImageId = imageId;
            // Equipping a weapon shows it even if HideWeapon hid it earlier.
            IsWeaponHidden = false;
        }

        public void EquipShield(int imageId)
        {
            ShieldImageId = imageId;
        }

        public void EquipHeadgear(int imageId)
        {
            HeadgearImageId = imageId;
        }

        public void RemoveWeapon()
        {
            WeaponImageId = null;
        }

        public void RemoveShield()
        {
            ShieldImageId = null;
        }

        public void RemoveHeadgear()
        {
            HeadgearImageId = null;
        }

        public void HideWeapon()
        {
            IsWeaponHidden = true;
        }

        /// <summary>
        /// Plays the named animation times times (0 loops); it finishes at once.
        /// </summary>
        public void Play(string animationName, int times)
        {
            AnimationName = animationName;
            // The index is looked up by name on every call.
            _root.AnimationPlay(_root.IndexGetAnimation(animationName), times);
        }

        void Play(string animationName)
        {
            Play(animationName, 1);
        }

        void PlayDir(string animationName, Dir dir)
        {
            Dir = dir;
            // A Dir whose int value is 2 with "attack" gives "attack_2"; the facing is stored too.
            Play(string.Format("{0}_{1}", animationName, (int)dir));
        }

        /// <summary>
        /// Walks in place facing dir; unless told not to, the weapon hidden for drinking or
        /// reading is shown again.
        /// </summary>
        public void PlayWalk(Dir dir, float speed = 1f, bool dontRestoreEquipment = false)
        {
            if (!dontRestoreEquipment)
            {
                IsWeaponHidden = false;
            }
            // PlayDir plays "walk_N" once and stores that name; replaying it with 0 turns it into
            // a loop.
            PlayDir("walk", dir);
            Play(AnimationName, 0);
        }

        public void PlayStepping(Dir dir) { PlayDir("stepping", dir); }
        public void PlayAttack(Dir dir) { PlayDir("attack", dir); }
        public void PlaySlashAttack(Dir dir) { PlayDir("slash", dir); }
        public void PlaySkill(Dir dir) { PlayDir("skill", dir); }
        public void PlayWand(Dir dir) { PlayDir("wand", dir); }
        public void PlayThrow(Dir dir) { PlayDir("throw", dir); }
        public void PlayKamae(Dir dir) { PlayDir("kamae", dir); }
        public void PlayDamage(Dir dir) { PlayDir("damage", dir); }

        public void PlayShoot(Dir dir, int arrowImageId)
        {
            PlayDir("shoot", dir);
        }

        public void PlayEat() { Play("eat"); }
        public void PlayDrink() { Play("drink"); }
        public void PlayRead() { Play("read"); }
        public void PlaySleep() { Play("sleep", 0); }
        public void PlayJoy0() { Play("joy_0"); }
        public void PlayJoy1() { Play("joy_1"); }
        public void PlayDie0() { Play("die_0"); }
        public void PlayDie1() { Play("die_1"); }
        public void PlaySummon0() { Play("summon_0"); }
        public void PlaySummon1() { Play("summon_1"); }
        public void PlayTrip() { Play("trip"); }

        /// <summary> Plays the exit; with keepStanding the character then stands still. </summary>
        public void PlayExit(bool keepStanding)
        {
            Play("exit");
        }

        public void FreezeFalldownLast()
        {
            // Only the name changes; no animation is played, and IsWalking becomes false.
            AnimationName = "falldown_last";
        }

        public void StopAnimation()
        {
            // Clearing the name makes IsWalking false.
            AnimationName = null;
        }

        public IEnumerator WaitAnimation(int frameNo = -1)
        {
            yield break;
        }

        public IEnumerator WaitAttackAnimation()
        {
            return WaitAnimation();
        }

        public IEnumerator Morph()
        {
            // Morph is not itself an iterator, so the animation starts when Morph is called,
            // before the caller waits on the result.
            Play("morph");
            return WaitAnimation();
        }

        /// <summary>
        /// As an iterator, nothing here runs until the caller advances the enumerator, as with
        /// FadeEase and FadeWhite, which return it.
        /// </summary>
        public IEnumerator Fade(float duration, Color color, float fromAlpha, float toAlpha)
        {
            // The end state is applied in one step: ColorBlend becomes color and Alpha becomes
            // toAlpha.
            ColorBlend = color;
            Alpha = toAlpha;
            yield break;
        }

        public IEnumerator FadeEase(EaseType easeType, float duration, Color color, float fromAlpha, float toAlpha)
        {
            return Fade(duration, color, fromAlpha, toAlpha);
        }

        public IEnumerator FadeWhite(float duration, float fromAlpha, float toAlpha)
        {
            return Fade(duration, Color.white, fromAlpha, toAlpha);
        }

        /// <summary> The character leaves the floor (stairs, escape): it ends hidden. </summary>
        public IEnumerator EffectExit(MainSystem sys)
        {
            Play("exit");
            // Hiding goes through Visible, which deactivates the GameObject as well.
            Visible = false;
            yield break;
        }

        public IEnumerator EffectRevive(MainSystem sys)
        {
            Visible = true;
            // Brings back visibility and full alpha; a colour blend set earlier stays until
            // ReleaseColorBlendOverwrite.
            Alpha = 1f;
            yield break;
        }

        /// <summary> The player holds up a monster crystal, which shows the enemy's image. </summary>
        public IEnumerator EnemyCrystal(int enemyImageId, Dir playerDir, Vector3 enemyCrystalPosition, bool isHideWeaponTrail)
        {
            // Only the facing and the animation name change on the sprite.
            Dir = playerDir;
            Play("crystal");
            yield break;
        }
    }
}
