/*
 * Holds what RenderCharacterView needs to draw a character: an image id and an initial animation
 * state, both fixed at construction, plus three equipment slots that can change. The slot setters
 * go through SetProperty with static event args, and the view matches the resulting property names
 * in its switch to re-equip that slot. UpdateEquipment assigns all three slots in one call.
 */
using System.ComponentModel;
using GeneratedCommon.Data;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike
{
    // RenderCharacterView用のInitialRenderCharacterState
    public class RenderCharacterViewModel : DisposeOnDetachingBindableBase
    {
        #region static readonly fields

        /// <summary>
        /// The name strings in these args are what the view's switch compares against, so renaming
        /// either side breaks the link.
        /// </summary>
        private static readonly PropertyChangedEventArgs EquipedWeaponProperty
            = new PropertyChangedEventArgs("EquipedWeapon");

        private static readonly PropertyChangedEventArgs EquipedShieldProperty
            = new PropertyChangedEventArgs("EquipedShield");

        private static readonly PropertyChangedEventArgs EquipedHeadgearProperty
            = new PropertyChangedEventArgs("EquipedHeadgear");

        #endregion

        /// <summary>
        /// The view reads this once per binding, in SetCharacterState, to choose the first
        /// animation.
        /// </summary>
        public enum InitialRenderCharacterState
        {
            None,               // なし
            Joy,                // 喜び
            Die,                // 死亡
            Move,               // 徘徊
        }

        #region private fields

        /// <summary>
        /// The three equipment references sit together in one struct field. SetProperty takes ref
        /// to each member, which writes into this field in place rather than into a copy.
        /// </summary>
        private NotifyRecord _value;

        #endregion


        #region ctor



        public RenderCharacterViewModel(int characterImageId, ItemMaster equipedWeapon, ItemMaster equipedShield, ItemMaster equipedHeadgear,
                                        InitialRenderCharacterState state = InitialRenderCharacterState.None)
        {
            CharacterImageId = characterImageId;

            CharacterState = state;

            EquipedWeapon = equipedWeapon;
            EquipedShield = equipedShield;
            EquipedHeadgear = equipedHeadgear;
        }

        #endregion

        #region property

        public ItemMaster EquipedWeapon
        {
            get { return _value.EquipedWeapon; }
            // Assignments, including those made by the constructor, go through SetProperty with
            // the matching event args.
            set { SetProperty(ref _value.EquipedWeapon, value, EquipedWeaponProperty); }
        }

        public ItemMaster EquipedShield
        {
            get { return _value.EquipedShield; }
            set { SetProperty(ref _value.EquipedShield, value, EquipedShieldProperty); }
        }

        public ItemMaster EquipedHeadgear
        {
            get { return _value.EquipedHeadgear; }
            set { SetProperty(ref _value.EquipedHeadgear, value, EquipedHeadgearProperty); }
        }

        public int CharacterImageId { get; private set; }

        public InitialRenderCharacterState CharacterState { get; private set; }

        #endregion

        #region public method

        /// <summary>
        /// Assigns weapon, then shield, then headgear, each through its own setter.
        /// </summary>
        public void UpdateEquipment(ItemMaster equipedWeapon, ItemMaster equipedShield, ItemMaster equipedHeadgear)
        {
            EquipedWeapon = equipedWeapon;
            EquipedShield = equipedShield;
            EquipedHeadgear = equipedHeadgear;
        }

        #endregion
        private struct NotifyRecord
        {
            public ItemMaster EquipedWeapon;
            public ItemMaster EquipedShield;
            public ItemMaster EquipedHeadgear;
        }
    }
}
