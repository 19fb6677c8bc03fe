using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// Every drama of every category as a row; a row's value is its category and drama id.
    /// </summary>
    public class DebugDramaTestDialogModel : BindableBase
    {
        public DebugDramaTestDialogModel(MasterRepository masters)
        {
            ContentModels = Enum.GetValues(typeof(DramaCategory)).Cast<DramaCategory>()
                .Select(x => new { Category = x, Master = masters.GetDrama((int)x) })
                .Where(x => x.Master != null)
                .SelectMany(x => x.Master.Dramas.Select(d => new KeyValuePair<DramaCategory, Drama>(x.Category, d)))
                .Select((x, i) => new DebugContentModel(i, $"{x.Key} {x.Value.Id}: {x.Value.Title}", new KeyValuePair<DramaCategory, int>(x.Key, x.Value.Id)))
                .ToArray();
        }

        public DebugContentModel[] ContentModels { get; private set; }
    }
}
