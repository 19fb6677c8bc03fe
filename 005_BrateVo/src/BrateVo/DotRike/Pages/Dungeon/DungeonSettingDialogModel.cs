/*
 * Keeps the in-run settings rows: their fixed order, the label of each row from the current
 * OptionModel values, and flipping a row's boolean. Labels are built fresh on every call, so a
 * caller reads GetLabel again after Toggle to show the change.
 */
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// The settings that can be changed during a run. Toggles write through to OptionModel;
    /// SaveClientConfig stores them.
    /// </summary>
    public class DungeonSettingDialogModel : DisposeOnDetachingBindableBase
    {
        /// <summary>
        /// The settings source; the model reads and writes it but does not create it.
        /// </summary>
        readonly OptionModel _optionModel;

        public DungeonSettingDialogModel(OptionModel optionModel)
        {
            _optionModel = optionModel;
        }

        /// <summary>
        /// The dialog builds its rows in this order, so reordering here reorders the list.
        /// </summary>
        public static readonly DungeonSettingType[] SettingTypes =
        {
            DungeonSettingType.Sound, DungeonSettingType.KeyPad, DungeonSettingType.Dash, DungeonSettingType.DefaultDashType,
        };

        /// <summary>
        /// Example: the key pad on the left reads "左利きモード(ON)".
        /// </summary>
        public string GetLabel(DungeonSettingType type)
        {
            switch (type)
            {
                case DungeonSettingType.KeyPad:
                    return string.Format(TermDefinition.DungeonSettingDialog.LeftHandSetting_LabelFormat,
                        _optionModel.IsLeftHanded ? TermDefinition.DungeonSettingDialog.LeftHandSetting_On : TermDefinition.DungeonSettingDialog.LeftHandSetting_Off);
                case DungeonSettingType.Dash:
                    // The flag stores the opposite sense: IsDashModeDisabled true shows the Off
                    // word, false shows On.
                    return string.Format(TermDefinition.DungeonSettingDialog.DashSetting_LabelFormat,
                        _optionModel.IsDashModeDisabled ? TermDefinition.DungeonSettingDialog.DashSetting_Off : TermDefinition.DungeonSettingDialog.DashSetting_On);
                case DungeonSettingType.DefaultDashType:
                    return string.Format(TermDefinition.DungeonSettingDialog.DefaultIsAutoDashFormat,
                        _optionModel.DefaultIsAutoDash ? TermDefinition.DungeonSettingDialog.AutoDash_On : TermDefinition.DungeonSettingDialog.AutoDash_Off);
                // The sound row, and any type not listed above, gets a fixed label with no state.
                default:
                    return TermDefinition.DungeonSettingDialog.SoundSetting;
            }
        }

        /// <summary>
        /// Flips the setting of a toggle row; the sound row has its own dialog and changes nothing.
        /// </summary>
        public void Toggle(DungeonSettingType type)
        {
            // Types without a case, the sound row among them, fall through and change nothing.
            switch (type)
            {
                case DungeonSettingType.KeyPad:
                    _optionModel.IsLeftHanded = !_optionModel.IsLeftHanded;
                    break;
                case DungeonSettingType.Dash:
                    _optionModel.IsDashModeDisabled = !_optionModel.IsDashModeDisabled;
                    break;
                case DungeonSettingType.DefaultDashType:
                    _optionModel.DefaultIsAutoDash = !_optionModel.DefaultIsAutoDash;
                    break;
            }
        }

        /// <summary>
        /// Toggle never calls this; the dialog calls it on closing and on pause or quit, and it
        /// passes straight to OptionModel.
        /// </summary>
        public void SaveClientConfig()
        {
            _optionModel.SaveClientConfig();
        }
    }
}
