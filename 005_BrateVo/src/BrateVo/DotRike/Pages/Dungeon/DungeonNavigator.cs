/*
 * Runs the dungeon screen as a one-state navigator and chooses the next screen from what the page
 * returns. Initialize registers the Dungeon state, whose runner shows a DungeonPage for the group
 * model's dungeon. DungeonTransition then waits for the page to return and turns the returned
 * navigation type into a transition key.
 */
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.UI;
using TaskNavigation;
using TaskNavigation.Navigation;
using TaskStateMachine;
using System.Threading.Tasks;
using System.Threading;
using System;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class DungeonNavigator : GroupModelStateMachinePageNavigatorBase<DungeonGroupModel>
	{
		/// <summary>
		/// Optional hook supplied by the caller; when it is null, GetCommonTransition returns null.
		/// </summary>
		private readonly Func<object, StateMachinePageNavigatorBase, Transition> _commonTransition;

		public DungeonNavigator(
			DungeonGroupModel groupModel,
			Func<object, StateMachinePageNavigatorBase, Transition> commonTransition = null)
			: base(groupModel)
		{
			_commonTransition = commonTransition;
		}

		protected override Transition GetCommonTransition(
		  object dataContext, StateMachinePageNavigatorBase pageNavigator)
		{
			return _commonTransition?.Invoke(dataContext, pageNavigator);
		}

		protected override void Initialize()
		{
			// This is the only state added, so every run of this navigator starts and stays in the
			// Dungeon page.
			AddState(DungeonVisualState.Dungeon, RunDungeon);
		}

		private Task<TransitionKey> RunDungeon(CancellationToken ct)
		{
			return RunAsync<DungeonPage>(
					GroupModel.GetDungeon(),
					DungeonTransition,
					ct);
		}

		private Transition DungeonTransition(DungeonPage page)
		{
			var transition = new Transition();

			transition.Add(Transition.Item<HomeGroupModelParameter>(
				c => page.AwaitReturn(c),
				navigation =>
				{
					// Title goes to the startup title with no model. Tutorial and Ending re-enter
					// the Dungeon key with a freshly built model.
					switch (navigation.NavigationType)
					{
						case NavigationType.Title:
							return new TransitionKey(nameof(StateMachineKeys.StartupTitle));

						case NavigationType.Tutorial:
							var dungeonForTutorial = GroupModel.CreateModelForTutorial();
							return new TransitionKey(nameof(StateMachineKeys.Dungeon), dungeonForTutorial);

						case NavigationType.Ending:
							var dungeonForEnding = GroupModel.CreateModelForEnding();
							return new TransitionKey(nameof(StateMachineKeys.Dungeon), dungeonForEnding);
					}

					// Any other navigation type falls through to here and goes Home with a model
					// built from the adventure result.
					var homeGroupModel = GroupModel.CreateModel(navigation.AdventureResult);
					return new TransitionKey(nameof(StateMachineKeys.Home), homeGroupModel);
				}));

			return transition;
		}
	}
}
