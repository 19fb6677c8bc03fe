using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Navigation;
using TaskStateMachine;

namespace BrateVo.DotRike.Pages.Startup
{
	/// <summary>
	/// Visual state keys for the start-up title navigator. Only Title is registered as a state.
	/// </summary>
	internal class StartupTitleVisualState
	{
		public const int Close = 0;
		public const int Title = 1;
	}

	/// <summary>
	/// State machine that runs the title page and turns the way on it ends with into the next
	/// group.
	/// </summary>
	public class StartupTitleNavigator : GroupModelStateMachinePageNavigatorBase<StartupTitleGroupModel>
	{
		public StartupTitleNavigator(StartupTitleGroupModel groupModel)
			: base(groupModel)
		{
		}

		protected override void Initialize()
		{
			AddState(StartupTitleVisualState.Title, RunTitle);
		}

		Task<TransitionKey> RunTitle(CancellationToken ct)
		{
			return RunAsync<StartupTitlePage>(GroupModel.GetStartupTitle(), TitleTransition, ct);
		}

		Transition TitleTransition(StartupTitlePage page)
		{
			var transition = new Transition();

			transition.Add(Transition.Item(
				c => page.AwaitStart(c),
				navigationType =>
				{
					switch (navigationType)
					{
						case NavigationType.Refresh:
							// Shows the title again, loading everything anew: a new group, since the
							// same state would keep the page and its model.
							return new TransitionKey(nameof(StateMachineKeys.StartupTitle));
						case NavigationType.Dungeon:
							// Goes on with the suspended run.
							return new TransitionKey(nameof(StateMachineKeys.Dungeon), GroupModel.CreateContinuedDungeonGroupModel());
						case NavigationType.Opening:
							// The opening, which leads into the tutorial.
							return new TransitionKey(nameof(StateMachineKeys.Dungeon), GroupModel.CreateOpeningDungeonGroupModel());
						case NavigationType.Tutorial:
						case NavigationType.Ending:
							return new TransitionKey(nameof(StateMachineKeys.Dungeon));
					}

					return new TransitionKey(nameof(StateMachineKeys.Home));
				}));

			return transition;
		}
	}
}
