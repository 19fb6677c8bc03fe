/*
 * Abstract base for gallery progress records. It holds only GalleryMasterId and exposes it as
 * column 0 for a generic record layer. The static constructor registers a merged base layout that
 * names the two subclasses, and each subclass returns a Discriminator matching the value it
 * registers, so stored records can be told apart by kind. The repository given to SetRepository is
 * shared with subclasses through the protected MasterRepository property.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Progress on one gallery entry; Discriminator tells which gallery.
    /// </summary>
    public abstract class GalleryAchievement : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        /// <summary>
        /// Each subclass returns a fixed GalleryMasterType; for example, GalleryAchievementEnemy
        /// returns EnemyCharacter.
        /// </summary>
        public abstract GalleryMasterType Discriminator { get; }

        public int GalleryMasterId { get; set; }

        protected GalleryAchievement(int galleryMasterId = default(int))
        {
            this.GalleryMasterId = galleryMasterId;
        }

        static GalleryAchievement()
        {
            // No factory is passed here because the class is abstract. Instances come from the
            // subclasses' own registrations.
            TypeRepository.Register(
                typeof(GalleryAchievement),
                new MergedBaseTypeInfo(
                    typeof(GalleryAchievement),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "gallery_master_id", 0, true),
                    },
                    1515876675,
                    new[] { typeof(GalleryAchievementEnemy), typeof(GalleryAchievementItem) },
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.GalleryMasterId;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.GalleryMasterId;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.GalleryMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.GalleryMasterId = (int)value; break;
            }
        }

        /// <summary>
        /// Protected so that subclasses can resolve their own ids, as GalleryAchievementEnemy does
        /// for EnemyMasterId.
        /// </summary>
        protected MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        /// <summary>
        /// Needs SetRepository to have run first. Each read calls GetGallery again.
        /// </summary>
        public GalleryMaster GalleryMaster
        {
            get { return this.MasterRepository.GetGallery(this.GalleryMasterId); }
        }
    }
}
