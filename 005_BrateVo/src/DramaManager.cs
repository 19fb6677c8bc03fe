using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using InGame;
using WelneLio.Audio;
using WelneLio.Resource;
using UnityEngine;

/// <summary>
/// Plays the dramas (the story scenes) over the screen, and gives the paths of the actors'
/// portraits.
/// </summary>
public class DramaManager
{
    readonly GameModel _game;
    readonly GameObject _parent;
    readonly IResourceProvider _resourceProvider;
    readonly AudioPlayer _audioPlayer;
    readonly GamePadController _gamePad;

    public DramaManager(GameModel game, GameObject parent, IResourceProvider resourceProvider, AudioPlayer audioPlayer, GamePadController gamePad)
    {
        _game = game;
        _parent = parent;
        _resourceProvider = resourceProvider;
        _audioPlayer = audioPlayer;
        _gamePad = gamePad;
    }

    public string GetActorPortraitPath(DramaActorDisplay actor)
    {
        return "Drama/" + actor.PortraitPath;
    }

    /// <summary>
    /// The animator trigger of the face the actor shows.
    /// </summary>
    public string GetActorFacialPath(DramaActorDisplay actor)
    {
        return ((DramaActorExtensions.FaceType)actor.FaceType).ToElementStateName();
    }

    /// <summary>
    /// Plays the drama (the libretto of the character last selected, or the common one) in a
    /// drama view made for it, then marks it read; a drama that is not in the masters plays
    /// nothing.
    /// </summary>
    public async Task PlayAsync(DramaCategory category, int dramaId, CancellationToken ct)
    {
        var drama = _game.Masters.GetDrama((int)category)?.Dramas?.FirstOrDefault(x => x.Id == dramaId);
        if (drama == null) return;
        var characterId = _game.CharacterModel.LatestSelectedCharacterId;
        var librettos = drama.Librettos ?? new DramaLibretto[0];
        var libretto = librettos.FirstOrDefault(x => x.CharacterMasterId == characterId) ?? librettos.FirstOrDefault(x => x.CharacterMasterId == null);

        var view = UnityUtils.CreateUIView("Prefabs/Drama/DramaView", _parent).GetComponent<DramaView>();
        try
        {
            await view.Play(drama.Title, libretto, _game.Masters.DramaSettingMaster, _resourceProvider, _audioPlayer, _gamePad, false, ct);
        }
        finally
        {
            Object.Destroy(view.gameObject);
        }
        _game.ReadDramaModel.SetDramaAsRead(category, dramaId);
    }
}
