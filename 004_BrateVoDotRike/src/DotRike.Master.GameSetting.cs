/*
 * Defines the setting records for the expedition, gift, home, option-menu, shop and storehouse
 * sections, each a GameSettingMaster subtype told apart by its Discriminator value. Each static
 * constructor registers a field table with TypeRepository, and those indices match the switch
 * cases in the explicit IRecordAccessor and IRecordNumberAccessor methods. Generic code can
 * therefore read and write fields by position: objects and arrays through Get and Set, and the
 * integer fields also as Number. Types that implement IDependent<MasterRepository> keep the
 * repository given to SetRepository in the inherited _masters field. Some of them also expose
 * properties that turn stored ids into gift or product records through MasterRepository.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GeneratedCommon;
using GeneratedCommon.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
	/// <summary>
	/// Holds the expedition section: a ticket array plus two integer limits, at field indices 0 to
	/// 3 in the order registered in the static constructor.
	/// </summary>
	public class GameSettingMasterExpedition : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override GameSettingMasterType Discriminator
		{
			get { return GameSettingMasterType.Expedition; }
		}

		/// <summary>
		/// Index 1 in the field table, and the only field here that Get and Set reach but the
		/// Number accessors skip.
		/// </summary>
		public ExpeditionTicketMaster[] ExpeditionTicketMasters { get; set; }

		public Int32 ExpeditionTicketPurchaseUpperLimit { get; set; }

		public Int32 CompleteInstantlyLimit { get; set; }

		/// <summary>
		/// The base constructor receives 0 and Id is then set from id, so the argument is the value
		/// the object keeps. The registered factory calls this with no arguments, which gives Id 0,
		/// both limits 0 and a null ticket array.
		/// </summary>
		public GameSettingMasterExpedition(Int32 id = 0, ExpeditionTicketMaster[] expeditionTicketMasters = null, Int32 expeditionTicketPurchaseUpperLimit = 0, Int32 completeInstantlyLimit = 0)
			: base(0)
		{
			Id = id;
			ExpeditionTicketMasters = expeditionTicketMasters;
			ExpeditionTicketPurchaseUpperLimit = expeditionTicketPurchaseUpperLimit;
			CompleteInstantlyLimit = completeInstantlyLimit;
		}

		/// <summary>
		/// Runs once, before the first instance is created or a static member is used, and
		/// registers the field table. Each entry gives the CLR type, the snake_case name, the index
		/// and a flag that is true for exactly the fields the Number accessors handle here. Adding
		/// a field means adding an entry here and a case with the same index in all four accessor
		/// methods.
		/// </summary>
		static GameSettingMasterExpedition()
		{
			TypeRepository.Register(
				typeof(GameSettingMasterExpedition),
				new MergedChildTypeInfo(
					typeof(GameSettingMasterExpedition),
					new[]
					{
						new RecordFieldInfo(typeof(Int32), "id", 0, true),
						new RecordFieldInfo(typeof(ExpeditionTicketMaster[]), "expedition_ticket_masters", 1, false),
						new RecordFieldInfo(typeof(Int32), "expedition_ticket_purchase_upper_limit", 2, true),
						new RecordFieldInfo(typeof(Int32), "complete_instantly_limit", 3, true),
					},
					-438433884,
					() => new GameSettingMasterExpedition(),
					4, null));
		}

		/// <summary>
		/// Returns the field at index boxed as Object, Int32 values included. An index outside 0 to
		/// 3 yields null rather than throwing, so a null result cannot be told apart from a null
		/// ticket array.
		/// </summary>
		Object IRecordAccessor.Get(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Id;

				case 1:
					return ExpeditionTicketMasters;

				case 2:
					return ExpeditionTicketPurchaseUpperLimit;

				case 3:
					return CompleteInstantlyLimit;

				default:
					return null;
			}
		}

		/// <summary>
		/// Index 1, the ticket array, has no case, so asking for it falls to the default branch
		/// like any unknown index and returns default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(Int32 index)
		{
			switch (index)
			{
				case 0:
					return (Number)Id;

				case 2:
					return (Number)ExpeditionTicketPurchaseUpperLimit;

				case 3:
					return (Number)CompleteInstantlyLimit;

				default:
					return default(Number);
			}
		}

		/// <summary>
		/// Unboxes value with a direct cast. At index 0, 2 or 3, a null value throws
		/// NullReferenceException, and a boxed type other than Int32 (a boxed Int64, say) throws
		/// InvalidCastException. Unknown indices are ignored without error.
		/// </summary>
		void IRecordAccessor.Set(Int32 index, Object value)
		{
			switch (index)
			{
				case 0:
					Id = (System.Int32)value;
					break;

				case 1:
					ExpeditionTicketMasters = (DotRike.ExpeditionTicketMaster[])value;
					break;

				case 2:
					ExpeditionTicketPurchaseUpperLimit = (System.Int32)value;
					break;

				case 3:
					CompleteInstantlyLimit = (System.Int32)value;
					break;
			}
		}

		/// <summary>
		/// Mirrors GetNumber: it writes only the three Int32 fields, through Number's explicit
		/// conversion to Int32, and ignores index 1 and any other index.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
		{
			switch (index)
			{
				case 0:
					Id = (Int32)value;
					break;

				case 2:
					ExpeditionTicketPurchaseUpperLimit = (Int32)value;
					break;

				case 3:
					CompleteInstantlyLimit = (Int32)value;
					break;
			}
		}

		/// <summary>
		/// Stores the repository in the inherited _masters field, then passes it on to the ticket
		/// array. A null array is skipped; if the array is assigned after this call, this method
		/// must run again for the array to receive the repository.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			if (ExpeditionTicketMasters != null)
				ExpeditionTicketMasters.SetRepository(repository);
		}
	}
}

namespace BrateVo.DotRike
{
	/// <summary>
	/// Holds the gift section: an array of one-time gift ids and an optional daily gift id, with
	/// properties that resolve both through MasterRepository.
	/// </summary>
	public class GameSettingMasterGifts : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override GameSettingMasterType Discriminator
		{
			get { return GameSettingMasterType.Gifts; }
		}

		public Int32[] OneTimeGiftMasterIds { get; set; }

		/// <summary>
		/// Nullable, so it may be absent. Set accepts null for it at index 2, unlike the plain
		/// Int32 fields.
		/// </summary>
		public Int32? DailyGiftMasterId { get; set; }

		public GameSettingMasterGifts(Int32 id = 0, Int32[] oneTimeGiftMasterIds = null, Int32? dailyGiftMasterId = null)
			: base(0)
		{
			Id = id;
			OneTimeGiftMasterIds = oneTimeGiftMasterIds;
			DailyGiftMasterId = dailyGiftMasterId;
		}

		static GameSettingMasterGifts()
		{
			TypeRepository.Register(
				typeof(GameSettingMasterGifts),
				new MergedChildTypeInfo(
					typeof(GameSettingMasterGifts),
					new[]
					{
						new RecordFieldInfo(typeof(Int32), "id", 0, true),
						new RecordFieldInfo(typeof(Int32[]), "one_time_gift_master_ids", 1, false),
						new RecordFieldInfo(typeof(Nullable<Int32>), "daily_gift_master_id", 2, true),
					},
					1512832159,
					() => new GameSettingMasterGifts(),
					6, null));
		}

		Object IRecordAccessor.Get(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Id;

				case 1:
					return OneTimeGiftMasterIds;

				case 2:
					return DailyGiftMasterId;

				default:
					return null;
			}
		}

		/// <summary>
		/// Index 2 converts the nullable id to Number. Index 1, the id array, is not numeric and
		/// gets default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(Int32 index)
		{
			switch (index)
			{
				case 0:
					return (Number)Id;

				case 2:
					return (Number)DailyGiftMasterId;

				default:
					return default(Number);
			}
		}

		/// <summary>
		/// Casting null to Int32? at index 2 yields a null id, while a null at index 0 still
		/// throws.
		/// </summary>
		void IRecordAccessor.Set(Int32 index, Object value)
		{
			switch (index)
			{
				case 0:
					Id = (System.Int32)value;
					break;

				case 1:
					OneTimeGiftMasterIds = (System.Int32[])value;
					break;

				case 2:
					DailyGiftMasterId = (System.Int32?)value;
					break;
			}
		}

		void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
		{
			switch (index)
			{
				case 0:
					Id = (Int32)value;
					break;

				case 2:
					DailyGiftMasterId = (Int32?)value;
					break;
			}
		}

		/// <summary>
		/// Only stores the repository, because the id fields are plain integers and have nothing to
		/// pass it down to.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		/// <summary>
		/// Deferred: Select runs no lookups until the result is enumerated, and it repeats them on
		/// each enumeration, with one GetGift call per id in array order. For ids {3, 7} it yields
		/// GetGift(3) and then GetGift(7). A null OneTimeGiftMasterIds makes Select throw
		/// ArgumentNullException as soon as this getter is read.
		/// </summary>
		public IEnumerable<GiftMaster> StartingGiftMaster
		{
			get { return OneTimeGiftMasterIds.Select(x => MasterRepository.GetGift(x)); }
		}

		public GiftMaster DailyGiftMaster
		{
			// Passes DailyGiftMasterId through unchanged, null included, so the result for an
			// absent daily gift depends on how GetGift treats null.
			get { return MasterRepository.GetGift(DailyGiftMasterId); }
		}
	}
}

namespace BrateVo.DotRike
{
	/// <summary>
	/// Holds the home section: the product id used for hiding the ad banner, and the string
	/// AppleId.
	/// </summary>
	public class GameSettingMasterHome : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override GameSettingMasterType Discriminator
		{
			get { return GameSettingMasterType.Home; }
		}

		public Int32 HideAdBannerProductMasterId { get; set; }

		/// <summary>
		/// Index 2 and the only non-numeric field here. The Number accessors leave it out, and Set
		/// stores null for it without error.
		/// </summary>
		public String AppleId { get; set; }

		public GameSettingMasterHome(Int32 id = 0, Int32 hideAdBannerProductMasterId = 0, String appleId = null)
			: base(0)
		{
			Id = id;
			HideAdBannerProductMasterId = hideAdBannerProductMasterId;
			AppleId = appleId;
		}

		static GameSettingMasterHome()
		{
			TypeRepository.Register(
				typeof(GameSettingMasterHome),
				new MergedChildTypeInfo(
					typeof(GameSettingMasterHome),
					new[]
					{
						new RecordFieldInfo(typeof(Int32), "id", 0, true),
						new RecordFieldInfo(typeof(System.Int32), "hide_ad_banner_product_master_id", 1, true),
						new RecordFieldInfo(typeof(String), "apple_id", 2, false),
					},
					845502429,
					() => new GameSettingMasterHome(),
					5, null));
		}

		Object IRecordAccessor.Get(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Id;

				case 1:
					return HideAdBannerProductMasterId;

				case 2:
					return AppleId;

				default:
					return null;
			}
		}

		/// <summary>
		/// Index 2, the string, has no case and falls to default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(Int32 index)
		{
			switch (index)
			{
				case 0:
					return (Number)Id;

				case 1:
					return (Number)HideAdBannerProductMasterId;

				default:
					return default(Number);
			}
		}

		void IRecordAccessor.Set(Int32 index, Object value)
		{
			switch (index)
			{
				case 0:
					Id = (System.Int32)value;
					break;

				case 1:
					HideAdBannerProductMasterId = (System.Int32)value;
					break;

				case 2:
					AppleId = (System.String)value;
					break;
			}
		}

		void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
		{
			switch (index)
			{
				case 0:
					Id = (Int32)value;
					break;

				case 1:
					HideAdBannerProductMasterId = (Int32)value;
					break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		/// <summary>
		/// Looks the product up on every read, with no caching. With the constructor default of 0,
		/// it asks GetProduct for id 0.
		/// </summary>
		public ProductMaster HideAdBannerProductMaster
		{
			get { return MasterRepository.GetProduct(HideAdBannerProductMasterId); }
		}
	}
}

namespace BrateVo.DotRike
{
	/// <summary>
	/// Holds the option menu as an Items array. It takes no repository, so nothing here resolves
	/// ids.
	/// </summary>
	public class GameSettingMasterOptionMenu : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
	{
		public override GameSettingMasterType Discriminator
		{
			get { return GameSettingMasterType.OptionMenu; }
		}

		public OptionMenu[] Items { get; set; }

		public GameSettingMasterOptionMenu(Int32 id = 0, OptionMenu[] items = null)
			: base(0)
		{
			Id = id;
			Items = items;
		}

		static GameSettingMasterOptionMenu()
		{
			TypeRepository.Register(
				typeof(GameSettingMasterOptionMenu),
				new MergedChildTypeInfo(
					typeof(GameSettingMasterOptionMenu),
					new[]
					{
						new RecordFieldInfo(typeof(Int32), "id", 0, true),
						new RecordFieldInfo(typeof(OptionMenu[]), "items", 1, false),
					},
					-334910333,
					() => new GameSettingMasterOptionMenu(),
					7, null));
		}

		Object IRecordAccessor.Get(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Id;

				case 1:
					return Items;

				default:
					return null;
			}
		}

		/// <summary>
		/// Only Id is numeric, so every other index, Items included, gets default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(Int32 index)
		{
			switch (index)
			{
				case 0:
					return (Number)Id;

				default:
					return default(Number);
			}
		}

		void IRecordAccessor.Set(Int32 index, Object value)
		{
			switch (index)
			{
				case 0:
					Id = (System.Int32)value;
					break;

				case 1:
					Items = (DotRike.OptionMenu[])value;
					break;
			}
		}

		/// <summary>
		/// Writes Id only; any other index, including 1, is ignored.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
		{
			switch (index)
			{
				case 0:
					Id = (Int32)value;
					break;
			}
		}
	}
}

namespace BrateVo.DotRike
{
	/// <summary>
	/// Holds the shop section: campaign time zones and two medal limits. Like the option menu, it
	/// does not implement IDependent&lt;MasterRepository&gt;.
	/// </summary>
	public class GameSettingMasterShop : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
	{
		public override GameSettingMasterType Discriminator
		{
			get { return GameSettingMasterType.Shop; }
		}

		public CampaignTimeZone[] TimeZones { get; set; }

		public Int32 MedalAcquisitionUpperLimit { get; set; }

		public Int32 TotalMedalUpperLimit { get; set; }

		public GameSettingMasterShop(Int32 id = 0, CampaignTimeZone[] timeZones = null, Int32 medalAcquisitionUpperLimit = 0, Int32 totalMedalUpperLimit = 0)
			: base(0)
		{
			Id = id;
			TimeZones = timeZones;
			MedalAcquisitionUpperLimit = medalAcquisitionUpperLimit;
			TotalMedalUpperLimit = totalMedalUpperLimit;
		}

		static GameSettingMasterShop()
		{
			TypeRepository.Register(
				typeof(GameSettingMasterShop),
				new MergedChildTypeInfo(
					typeof(GameSettingMasterShop),
					new[]
					{
						new RecordFieldInfo(typeof(Int32), "id", 0, true),
						new RecordFieldInfo(typeof(CampaignTimeZone[]), "time_zones", 1, false),
						new RecordFieldInfo(typeof(Int32), "medal_acquisition_upper_limit", 2, true),
						new RecordFieldInfo(typeof(Int32), "total_medal_upper_limit", 3, true),
					},
					36949659,
					() => new GameSettingMasterShop(),
					9, null));
		}

		Object IRecordAccessor.Get(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Id;

				case 1:
					return TimeZones;

				case 2:
					return MedalAcquisitionUpperLimit;

				case 3:
					return TotalMedalUpperLimit;

				default:
					return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(Int32 index)
		{
			switch (index)
			{
				case 0:
					return (Number)Id;

				case 2:
					return (Number)MedalAcquisitionUpperLimit;

				case 3:
					return (Number)TotalMedalUpperLimit;

				default:
					return default(Number);
			}
		}

		/// <summary>
		/// TimeZones takes the cast value as it is, null included, while the Int32 fields throw on
		/// null or on a box of the wrong type.
		/// </summary>
		void IRecordAccessor.Set(Int32 index, Object value)
		{
			switch (index)
			{
				case 0:
					Id = (System.Int32)value;
					break;

				case 1:
					TimeZones = (CampaignTimeZone[])value;
					break;

				case 2:
					MedalAcquisitionUpperLimit = (System.Int32)value;
					break;

				case 3:
					TotalMedalUpperLimit = (System.Int32)value;
					break;
			}
		}

		void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
		{
			switch (index)
			{
				case 0:
					Id = (Int32)value;
					break;

				case 2:
					MedalAcquisitionUpperLimit = (Int32)value;
					break;

				case 3:
					TotalMedalUpperLimit = (Int32)value;
					break;
			}
		}
	}
}

namespace BrateVo.DotRike
{
	/// <summary>
	/// Holds the storehouse section: a starting capacity, the product ids that extend it, and an
	/// extension amount. The array sits at index 2, between the numeric fields, so the numeric
	/// indices are 0, 1 and 3.
	/// </summary>
	public class GameSettingMasterStorehouse : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override GameSettingMasterType Discriminator
		{
			get { return GameSettingMasterType.Storehouse; }
		}

		public Int32 DefaultStorehouseCapacity { get; set; }

		public Int32[] ExtendStorehouseCapacityProductMasterIds { get; set; }

		public Int32 ExtendStorehouseCapacity { get; set; }

		public GameSettingMasterStorehouse(Int32 id = 0, Int32 defaultStorehouseCapacity = 0, Int32[] extendStorehouseCapacityProductMasterIds = null, Int32 extendStorehouseCapacity = 0)
			: base(0)
		{
			Id = id;
			DefaultStorehouseCapacity = defaultStorehouseCapacity;
			ExtendStorehouseCapacityProductMasterIds = extendStorehouseCapacityProductMasterIds;
			ExtendStorehouseCapacity = extendStorehouseCapacity;
		}

		static GameSettingMasterStorehouse()
		{
			TypeRepository.Register(
				typeof(GameSettingMasterStorehouse),
				new MergedChildTypeInfo(
					typeof(GameSettingMasterStorehouse),
					new[]
					{
						new RecordFieldInfo(typeof(Int32), "id", 0, true),
						new RecordFieldInfo(typeof(Int32), "default_storehouse_capacity", 1, true),
						new RecordFieldInfo(typeof(Int32[]), "extend_storehouse_capacity_product_master_ids", 2, false),
						new RecordFieldInfo(typeof(Int32), "extend_storehouse_capacity", 3, true),
					},
					-953950403,
					() => new GameSettingMasterStorehouse(),
					2, null));
		}

		Object IRecordAccessor.Get(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Id;

				case 1:
					return DefaultStorehouseCapacity;

				case 2:
					return ExtendStorehouseCapacityProductMasterIds;

				case 3:
					return ExtendStorehouseCapacity;

				default:
					return null;
			}
		}

		/// <summary>
		/// Skips index 2, the id array, which falls to default(Number) like any unknown index.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(Int32 index)
		{
			switch (index)
			{
				case 0:
					return (Number)Id;

				case 1:
					return (Number)DefaultStorehouseCapacity;

				case 3:
					return (Number)ExtendStorehouseCapacity;

				default:
					return default(Number);
			}
		}

		void IRecordAccessor.Set(Int32 index, Object value)
		{
			switch (index)
			{
				case 0:
					Id = (System.Int32)value;
					break;

				case 1:
					DefaultStorehouseCapacity = (System.Int32)value;
					break;

				case 2:
					ExtendStorehouseCapacityProductMasterIds = (System.Int32[])value;
					break;

				case 3:
					ExtendStorehouseCapacity = (System.Int32)value;
					break;
			}
		}

		/// <summary>
		/// Writes only indices 0, 1 and 3, so a Number aimed at the id array at index 2 is dropped.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
		{
			switch (index)
			{
				case 0:
					Id = (Int32)value;
					break;

				case 1:
					DefaultStorehouseCapacity = (Int32)value;
					break;

				case 3:
					ExtendStorehouseCapacity = (Int32)value;
					break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		public IEnumerable<ProductMaster> ExtendStorehouseCapacityProductMaster
		{
			// Resolves each extension product id through GetProduct lazily, and again on every
			// enumeration. A null id array makes Select throw ArgumentNullException when the
			// property is read.
			get { return ExtendStorehouseCapacityProductMasterIds.Select(x => MasterRepository.GetProduct(x)); }
		}
	}
}
