/*
 * Game-setting record of the Gallery kind, holding an Id and two GalleryReward arrays at indices 1
 * and 2. The static constructor registers the three-field layout, a factory and the Gallery
 * discriminator. The object accessors cover all three indices, while the number accessors cover
 * only the Id. SetRepository is re-implemented to pass the repository on to both arrays as well as
 * keep it here.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The rewards for taming monsters (RanchRewards) and for filling the gallery (GalleryRewards).
    /// </summary>
    public class GameSettingMasterGallery : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Gallery;

        public GalleryReward[] RanchRewards { get; set; }

        public GalleryReward[] GalleryRewards { get; set; }

        /// <summary>
        /// Both arrays are stored by reference, and either one may be null on its own.
        /// </summary>
        public GameSettingMasterGallery(int id = default(int), GalleryReward[] ranchRewards = null, GalleryReward[] galleryRewards = null)
            : base(0)
        {
            this.Id = id;
            this.RanchRewards = ranchRewards;
            this.GalleryRewards = galleryRewards;
        }

        static GameSettingMasterGallery()
        {
            TypeRepository.Register(
                typeof(GameSettingMasterGallery),
                new MergedChildTypeInfo(
                    typeof(GameSettingMasterGallery),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(GalleryReward[]), "ranch_rewards", 1, false),
                        new RecordFieldInfo(typeof(GalleryReward[]), "gallery_rewards", 2, false),
                    },
                    -731902816,
                    () => new GameSettingMasterGallery(),
                    (int)GameSettingMasterType.Gallery,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.RanchRewards;
                case 2: return this.GalleryRewards;
                // Any index other than 0 to 2 gives null.
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                // The reward arrays have no numeric form, so only index 0 has a case.
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // A null value stores null, and an object that is not a GalleryReward[] throws
                // InvalidCastException.
                case 1: this.RanchRewards = (GalleryReward[])value; break;
                case 2: this.GalleryRewards = (GalleryReward[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
            }
        }

        /// <summary>
        /// Replaces the base SetRepository, so it sets _masters itself. Each array is skipped
        /// separately when it is null, and an array assigned after this call is not reached from
        /// here.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.RanchRewards != null) this.RanchRewards.SetRepository(repository);
            if (this.GalleryRewards != null) this.GalleryRewards.SetRepository(repository);
        }
    }
}
