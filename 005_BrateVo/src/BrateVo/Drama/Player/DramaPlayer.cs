using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.ViewModels;
using BrateVo.Drama.Views.Unity;
using WelneLio.Audio;

namespace BrateVo.Drama.Player
{
    /// <summary>
    /// Plays a drama on a scene: each page is put on the stage, then the player waits for the
    /// view (a click, or the choice among the page's selectable elements) before the next one.
    /// </summary>
    public class DramaPlayer
    {
        readonly AudioPlayer _audioPlayer;
        readonly ElementStateManager _elementStateManager;

        public DramaPlayer(Scene scene, AudioPlayer audioPlayer, ElementStateManager elementStateManager)
        {
            Scene = scene;
            _audioPlayer = audioPlayer;
            _elementStateManager = elementStateManager;
        }

        public Scene Scene { get; private set; }

        /// <summary>
        /// Asked at the end of each page with the elements to choose from (none: any click goes
        /// on); answers the chosen element, or null.
        /// </summary>
        public AsyncHandler<IEnumerable<Element>, Element> Waiting { get; } = new AsyncHandler<IEnumerable<Element>, Element>();

        /// <summary>
        /// The drama's title is its page; the stage is cleared when the drama ends, is skipped
        /// (cancelled) or fails.
        /// </summary>
        public async Task PlayAsync(DotRike.Drama drama, CancellationToken ct)
        {
            try
            {
                Scene.Elements.Add(new Element("Title", drama.Title));
                ct.ThrowIfCancellationRequested();
                await Waiting.InvokeAsync(new Element[0], ct);
            }
            finally
            {
                Scene.Elements.Clear();
            }
        }
    }
}
