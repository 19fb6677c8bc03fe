/*
 * Holds the client's settings (three volumes, language, handedness, sign-in, push notifications
 * and two dash flags) as a record that the GeneratedCommon serialization layer reads and writes by
 * field index. The static constructor registers the field table and a factory with TypeRepository.
 * The four accessor methods then map each registered index to its property, either boxed through
 * IRecordAccessor or as a Number through IRecordNumberAccessor. Adding, removing or reordering a
 * field means changing the table and every switch together, so the indices stay aligned.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike {
    public class ClientConfig : IRecordAccessor, IRecordNumberAccessor {
        static ClientConfig() {
            // Runs once before the type is first used, so the table exists before any record is
            // built. Each entry gives the type, the serialized name and the index that the
            // accessor switches use. The factory lambda relies on the constructor having a default
            // for every parameter.
            TypeRepository.Register(typeof(ClientConfig), new ComplexTypeInfo(typeof(ClientConfig), new[] {
                new RecordFieldInfo(typeof(double), "bgm_volume", 0, true),
                new RecordFieldInfo(typeof(double), "se_volume", 1, true),
                new RecordFieldInfo(typeof(double), "voice_volume", 2, true),
                new RecordFieldInfo(typeof(LanguageCode), "language_code", 3, true),
                new RecordFieldInfo(typeof(bool), "is_left_handed", 4, true),
                new RecordFieldInfo(typeof(bool), "is_signin", 5, true),
                new RecordFieldInfo(typeof(bool), "use_push_notifications", 6, true),
                new RecordFieldInfo(typeof(bool), "is_dash_mode_disabled", 7, true),
                new RecordFieldInfo(typeof(bool?), "default_is_auto_dash_internal", 8, true)
            }, 1121144202, () => new ClientConfig(), null));
        }

        /// <summary>
        /// Non-null view of the nullable auto-dash field. An unset (null) value reads as false. Any
        /// write stores a concrete true or false, so after a write through this property the stored
        /// value is no longer null.
        /// </summary>
        public bool DefaultIsAutoDash {
            get => DefaultIsAutoDashInternal ?? false;
            set => DefaultIsAutoDashInternal = value;
        }

        // --- members



        public double BgmVolume {
            get; set;
        }

        public double SeVolume {
            get; set;
        }

        public double VoiceVolume {
            get; set;
        }

        public LanguageCode LanguageCode {
            get; set;
        }

        public bool IsLeftHanded {
            get; set;
        }

        public bool IsSignin {
            get; set;
        }

        public bool UsePushNotifications {
            get; set;
        }

        public bool IsDashModeDisabled {
            get; set;
        }

        /// <summary>
        /// Nullable, so a record can leave the setting unset rather than false; only
        /// DefaultIsAutoDash folds null into false.
        /// </summary>
        internal bool? DefaultIsAutoDashInternal {
            get; set;
        }

        // --- constructors

        public ClientConfig(double bgmVolume = 0, double seVolume = 0, double voiceVolume = 0, LanguageCode languageCode = LanguageCode.Undefined, bool isLeftHanded = false, bool isSignin = false, bool usePushNotifications = false, bool isDashModeDisabled = false, bool? defaultIsAutoDashInternal = default(bool?)) {
            // With every parameter defaulted, as in the registered factory, the instance has zero
            // volumes, LanguageCode.Undefined, all flags false and a null auto-dash value.
            this.BgmVolume = bgmVolume;
            this.SeVolume = seVolume;
            this.VoiceVolume = voiceVolume;
            this.LanguageCode = languageCode;
            this.IsLeftHanded = isLeftHanded;
            this.IsSignin = isSignin;
            this.UsePushNotifications = usePushNotifications;
            this.IsDashModeDisabled = isDashModeDisabled;
            this.DefaultIsAutoDashInternal = defaultIsAutoDashInternal;
        }

        // --- interface methods of IRecordAccessor

        object IRecordAccessor.Get(int index) {
            // Index 8 boxes the bool?, so an unset value comes back as null. Any index outside 0–8
            // also returns null.
            switch (index) {
            case 0:
                return this.BgmVolume;
            case 1:
                return this.SeVolume;
            case 2:
                return this.VoiceVolume;
            case 3:
                return this.LanguageCode;
            case 4:
                return this.IsLeftHanded;
            case 5:
                return this.IsSignin;
            case 6:
                return this.UsePushNotifications;
            case 7:
                return this.IsDashModeDisabled;
            case 8:
                return this.DefaultIsAutoDashInternal;
            }
            return null;
        }

        /// <summary>
        /// The language enum is passed through its int value, and the bool fields go through
        /// Number's explicit conversions. An unknown index yields a default Number rather than
        /// failing.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
            case 0:
                return (Number)this.BgmVolume;
            case 1:
                return (Number)this.SeVolume;
            case 2:
                return (Number)this.VoiceVolume;
            case 3:
                return (Number)(int)this.LanguageCode;
            case 4:
                return (Number)this.IsLeftHanded;
            case 5:
                return (Number)this.IsSignin;
            case 6:
                return (Number)this.UsePushNotifications;
            case 7:
                return (Number)this.IsDashModeDisabled;
            case 8:
                return (Number)this.DefaultIsAutoDashInternal;
            }
            return new Number();
        }

        /// <summary>
        /// Unboxes value to the field's exact type, so the caller must pass a matching boxed value;
        /// a boxed int at index 0, for example, fails the double cast. Null works only at index 8,
        /// where it clears the auto-dash setting. Unknown indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0:
                this.BgmVolume = (double)value;
                break;
            case 1:
                this.SeVolume = (double)value;
                break;
            case 2:
                this.VoiceVolume = (double)value;
                break;
            case 3:
                this.LanguageCode = (LanguageCode)value;
                break;
            case 4:
                this.IsLeftHanded = (bool)value;
                break;
            case 5:
                this.IsSignin = (bool)value;
                break;
            case 6:
                this.UsePushNotifications = (bool)value;
                break;
            case 7:
                this.IsDashModeDisabled = (bool)value;
                break;
            case 8:
                this.DefaultIsAutoDashInternal = (bool?)value;
                break;
            }
        }

        /// <summary>
        /// Index 3 converts the Number to int and then to LanguageCode without a range check.
        /// Unknown indices are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value) {
            switch (index) {
            case 0:
                this.BgmVolume = (double)value;
                break;
            case 1:
                this.SeVolume = (double)value;
                break;
            case 2:
                this.VoiceVolume = (double)value;
                break;
            case 3:
                this.LanguageCode = (LanguageCode)(int)value;
                break;
            case 4:
                this.IsLeftHanded = (bool)value;
                break;
            case 5:
                this.IsSignin = (bool)value;
                break;
            case 6:
                this.UsePushNotifications = (bool)value;
                break;
            case 7:
                this.IsDashModeDisabled = (bool)value;
                break;
            case 8:
                this.DefaultIsAutoDashInternal = (bool?)value;
                break;
            }
        }
    }
}
