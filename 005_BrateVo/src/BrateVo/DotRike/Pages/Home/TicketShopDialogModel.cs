/*
 * Holds the data for the ticket shop dialog: the ticket products built once from master data, the
 * purchase limit, and a bindable ticket count that follows ExpeditionModel after the model is
 * first attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	public class TicketShopDialogModel : DisposeOnDetachingBindableBase
	{
		#region Fields

		static readonly PropertyChangedEventArgs ExpeditionTicketProperty = new PropertyChangedEventArgs("ExpeditionTicket");

		/// <summary>
		/// The count lives in a struct field so SetProperty can take it by ref and raise the
		/// shared, pre-built event args.
		/// </summary>
		NotifyRecord _value = new NotifyRecord();

		ExpeditionModel _model;
		GameSettingMasterExpedition _setting;

		#endregion

		#region Properties


		public int ExpeditionTicket
		{
			get { return _value.ExpeditionTicket; }
			set { SetProperty(ref _value.ExpeditionTicket, value, ExpeditionTicketProperty); }
		}

		public int ExpeditionTicketPurchaseUpperLimit { get { return _setting.ExpeditionTicketPurchaseUpperLimit; } }

		public TicketShopContentModel[] ContentModels;
		#endregion

		#region ctor

		public TicketShopDialogModel(MasterRepository Masters, ExpeditionModel expeditionModel)
		{
			_model = expeditionModel;
			_setting = Masters.ExpeditionSettingMaster;
			// ToArray runs the lazy Select once, so the list and the gamepad lookups see the same
			// item instances.
			ContentModels = CreateContentModels(Masters.ExpeditionSettingMaster.ExpeditionTicketMasters).ToArray();
		}

		#endregion

		#region Methods

		IEnumerable<TicketShopContentModel> CreateContentModels(IEnumerable<ExpeditionTicketMaster> masters)
		{
			return masters.Select(x => new TicketShopContentModel(x));
		}

		protected override void OnFirstAttaching()
		{
			base.OnFirstAttaching();
			// Subscribes to later updates, then copies the current value, so the count is correct
			// before any update arrives.
			Disposables.Add(_model.ExpeditionTicket.ItemUpdated().Subscribe(x => ExpeditionTicket = x));

			ExpeditionTicket = _model.ExpeditionTicket.Item;
		}

		#endregion

		#region Records

		struct NotifyRecord
		{
			public int ExpeditionTicket;
		}

		#endregion
	}
}
