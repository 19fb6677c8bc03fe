/*
 * Runs the ranch page as a single-state machine: the Ranch state shows RanchPage built from the
 * group model, then waits for either a return or a category change.
 */
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Navigation;
using TaskStateMachine;

namespace BrateVo.DotRike.Pages.Ranch
{
	public class RanchNavigator : GroupModelStateMachinePageNavigatorBase<RanchGroupModel>
	{
		readonly System.Func<object, StateMachinePageNavigatorBase, Transition> _commonTransition;

		public RanchNavigator(RanchGroupModel groupModel, System.Func<object, StateMachinePageNavigatorBase, Transition> commonTransition = default(System.Func<object, StateMachinePageNavigatorBase, Transition>))
			: base(groupModel)
		{
			_commonTransition = commonTransition;
		}

		/// <summary>
		/// Uses the optional delegate given at construction, and yields no common transition when
		/// none was passed.
		/// </summary>
		protected override Transition GetCommonTransition(object dataContext, StateMachinePageNavigatorBase pageNavigator)
		{
			if(_commonTransition == null)
			{
				return null;
			}

			return _commonTransition(dataContext, pageNavigator);
		}

		protected override void Initialize()
		{
			AddState(RanchVisualState.Ranch, RunRanch);
		}

		private Task<TransitionKey> RunRanch(CancellationToken ct)
		{
			return RunAsync<RanchPage>(GroupModel.GetRanch(), RanchTransition, ct);
		}

		private Transition RanchTransition(RanchPage page)
		{
			var transition = new Transition();

			transition.Add(Transition.Item(c => page.AwaitReturn(c), () => RanchVisualState.Close));

			// A category change re-enters the Ranch state with a new group model holding that
			// category, so the page is rebuilt with it; a return maps to Close.
			transition.Add(Transition.Item(c => page.AwaitPageChange(c), ranchEnemyType =>
			{
				return new TransitionKey(nameof(RanchVisualState.Ranch), GroupModel.CreateRanchGroupModel(ranchEnemyType));
			}));

			return transition;
		}
	}
}
