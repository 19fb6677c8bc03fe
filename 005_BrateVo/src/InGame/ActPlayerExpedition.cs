using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.ResourceModel;
using WelneLio.UI.Controls;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// The end of an expedition: the character rejoices over the reward and its result dialog is
    /// shown. A reward with a bonus ability is shown as a special result.
    /// </summary>
    public class ActPlayerExpedition : ActPlayerBase
    {
        private readonly ExpeditionResult _result;

        public ActPlayerExpedition(Player player, ExpeditionResult result)
            : base(player)
        {
            _result = result;
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            yield return new WaitForSeconds(1.0f);
            sys.Play(SoundEffects.SystemVictory);
            yield return Player.PlayOneShotJoy0();
            var resultType = _result.Reward.BonusAbility != null ? ResultType.Special : ResultType.Normal;
            var dm = sys.GetDataBagValue<DialogModelFactory>().CreateExpeditionResult(_result.Reward, resultType);
            yield return sys.GetDialogGroup().ShowAsync(dm);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return PlayerActRecord.Discard;
        }
    }
}
