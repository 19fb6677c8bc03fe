using System.Threading;
using System.Threading.Tasks;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike
{
    public static class DramaConsumerExtensions
    {
        /// <summary>
        /// Plays the drama of the category over the view and marks it read.
        /// </summary>
        public static Task PlayDrama(this IDramaConsumer consumer, DramaCategory category, int dramaId, CancellationToken ct = default(CancellationToken))
        {
            return consumer.GetDataBagValue<DramaManager>().PlayAsync(category, dramaId, ct);
        }
    }
}
