/*
 * Exposes the music, effect and voice volumes of an option model as bindable properties whose
 * getters and setters pass straight through. Setting a value changes the option model only in
 * memory; SaveClientConfig has to be called to keep it.
 */
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages
{
    public class SoundSettingDialogModel : DisposeOnDetachingBindableBase
    {
        private readonly OptionModel _optionModel;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SoundSettingDialogModel(OptionModel optionModel)
        {
            this._optionModel = optionModel;
        }

        public float BgmVolume
        {
            get { return this._optionModel.BgmVolume; }
            set { this._optionModel.BgmVolume = value; }
        }

        public float SeVolume
        {
            get { return this._optionModel.SeVolume; }
            set { this._optionModel.SeVolume = value; }
        }

        public float VoiceVolume
        {
            get { return this._optionModel.VoiceVolume; }
            set { this._optionModel.VoiceVolume = value; }
        }

        #region Methods

        /// <summary>
        /// The sound dialog calls this both on closing and on pause or quit.
        /// </summary>
        public void SaveClientConfig()
        {
            _optionModel.SaveClientConfig();
        }

        #endregion
    }
}
