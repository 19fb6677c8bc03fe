/*
 * Wraps one ExpeditionTicketMaster as a bindable item for the ticket shop list.
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Home
{
	public class TicketShopContentModel : BindableBase
	{
		public TicketShopContentModel(ExpeditionTicketMaster master)
		{
			this.Master = master;
		}

		public ExpeditionTicketMaster Master { get; private set; }
	}
}
