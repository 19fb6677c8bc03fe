/*
 * Drives the home screen as a state machine with one registered state. Initialize registers the
 * Home state, whose runner shows a HomePage bound to a fresh HomePageModel and waits on the
 * triggers built in HomeTransition. Each trigger turns what the page reports into a TransitionKey:
 * either 'Dungeon' with a newly built DungeonGroupModel, or 'StartupTitle'. Transitions shared
 * across pages come from an optional delegate given at construction.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Inventories;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigation;
using TaskNavigation.Navigatables.Dialogs;
using TaskStateMachine;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
	internal class HomeVisualState
	{
		public const int Close = 0;
		public const int Home = 1;
	}

	public class HomeNavigator : GroupModelStateMachinePageNavigatorBase<HomeGroupModel>
	{
		#region Fields

		readonly Func<object, StateMachinePageNavigatorBase, Transition> _commonTransition;

		#endregion

		#region ctor.

		public HomeNavigator(HomeGroupModel groupModel,
		                     Func<object, StateMachinePageNavigatorBase, Transition> commonTransition = null)
			: base(groupModel)
		{
			_commonTransition = commonTransition;
		}

		/// <summary>
		/// Returns null when no common-transition delegate was supplied; otherwise the delegate
		/// decides for the given data context and navigator.
		/// </summary>
		protected override Transition GetCommonTransition(object dataContext, StateMachinePageNavigatorBase pageNavigator)
		{
			return (_commonTransition != null) ? _commonTransition(dataContext, pageNavigator) : null;
		}

		protected override void Initialize()
		{
			AddState(HomeVisualState.Home, RunHome);
		}

		#endregion

		#region VisualState Main

		Task<TransitionKey> RunHome(CancellationToken ct)
		{
			// GetHome creates a new HomePageModel every time this state is entered.
			return RunAsync<HomePage>(GroupModel.GetHome(), HomeTransition, ct);
		}

		Transition HomeTransition(HomePage page)
		{
			var trans = new Transition();

			trans.Add(Transition.Item(
				c => page.AwaitClickDungeonButton(c), 
				result => {
				DungeonGroupModel model = null;
				// Picks the construction path by ExecMode; a mode outside these five cases leaves
				// model null and still yields a 'Dungeon' key with a null parameter.
				switch (result.ExecMode)
				{
					case DungeonGroupModel.ExecMode.Dungeon:
						model = GroupModel.CreateDungeonGroupModel(result.DungeonMasterId, result.CharacterMasterId, result.SelectedFloorNumber, result.PlayerLevel);
						break;
					case DungeonGroupModel.ExecMode.DungeonReplay:
						model = GroupModel.CreateDungeonGroupModel(result.AdventureResult);
						break;
					case DungeonGroupModel.ExecMode.Opening:
						model = GroupModel.CreateOpeningDungeonGroupModel();
						break;
					case DungeonGroupModel.ExecMode.Ending:
						model = GroupModel.CreateEndigDungeonGroupModel();
						break;
					case DungeonGroupModel.ExecMode.DungeonReplayFromJson:
						model = GroupModel.CreateDungeonGroupModel(result.DungeonReplayDataJson);
						break;
				}
				return new TransitionKey("Dungeon", model);
			}));

			trans.Add(Transition.Item(
				c => page.AwaitExpeditionFinished(c), result => {
				// A finished expedition goes straight to a dungeon built from its
				// ExpeditionResult.
				var param = GroupModel.CreateDungeonGroupModel(result); 
				return new TransitionKey("Dungeon", param);
			}));

			trans.Add(Transition.Item(
				c => page.AwaitStartUp(c), () => new TransitionKey("StartupTitle")));

			return trans;
		}

		#endregion
	}
}
