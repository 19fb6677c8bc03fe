/*
 * Builds and owns the visuals of one dungeon floor from a MapModel. Wall and water cells get tile
 * numbers chosen from their 3x3 neighbourhood. The floor is drawn as one batched tile mesh, plus
 * animated torch objects, extra background objects on map chip set 6, and two stairs objects
 * handed to StairsView. The class also owns the minimap and the spotlight, and passes
 * StairsVisible changes from the model to both the stairs view and the minimap. The model's
 * PropertyChanged handler is attached in the constructor and removed in Dispose, which also tears
 * down the minimap, the stairs and the mesh.
 */
using WelneLio.Randoms;
using BrateVo.DotRike;
using System;
using System.ComponentModel;
using UnityEngine;

namespace InGame
{
    public class MapView : IDisposable
    {
        MapModel _map;
        MapSpotlight _spotlight;
        StairsView _stairsView;
        MapMeshBuilder _meshBuilder;
        IDisposable _subscription;

        public MapView(MapModel map)
        {
            _map = map;
            MiniMap = new MiniMapView(_map);
            // The seed is rows × cols × room count; for example, 40 × 60 with 9 rooms gives 21600.
            // Maps of the same size and room count get the same random sequence.
            var random = new XorshiftRandom((uint)(_map.Rows * _map.Cols * _map.Rooms.Length));
            Setup(_map.IsBottomFloor, random);

            _spotlight = new MapSpotlight(_map.Rows, _map.Cols, _map.Rooms);

            map.PropertyChanged += SourcePropertyChanged;
            // Disposing this removes the handler, so the model no longer reaches this view after
            // Dispose.
            _subscription = System.Reactive.Disposables.Disposable.Create(() => {
                map.PropertyChanged -= SourcePropertyChanged;
            });
        }

        public MiniMapView MiniMap { get; private set; }

        /// <summary>
        /// Only StairsVisible is handled. Every state goes to the stairs view, while the minimap
        /// changes only for IsShowing and IsHidden.
        /// </summary>
        void SourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var map = (MapModel)sender;
            switch (e.PropertyName) {
                case nameof(MapModel.StairsVisible):
                    _stairsView.SetVisibleState(map.StairsVisible);
                    switch (map.StairsVisible) {
                        case MapModel.StairsVisibleState.IsShowing:
                            MiniMap.ShowStairs();
                            break;
                        case MapModel.StairsVisibleState.IsHidden:
                            MiniMap.HideStairs();
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        public void Dispose()
        {
            MiniMap.Dispose();
            _stairsView.Dispose();
            _meshBuilder.Clear();
            _subscription.Dispose();
        }

        /// <summary>
        /// Returns a 3x3 mask read row by row from the upper-left neighbour, with 1 where the cell
        /// is a wall; index 4 is the cell itself. The assert requires the centre cell to be '#'.
        /// </summary>
        int[] CollectWallNeighbors(int row, int col)
        {
            Assert.IsTrue(_map.MapData[row, col] == '#');

            var kind = new int[9];
            int i = 0;
            for (int y = -1; y <= 1; y++) {
                for (int x = -1; x <= 1; x++) {
                    kind[i++] = _map.IsWallCell(row + y, col + x) ? 1 : 0;
                }
            }

            return kind;
        }

        /// <summary>
        /// Same layout as the wall mask, but marking water cells around a '~' cell.
        /// </summary>
        int[] CollectWaterNeighbors(int row, int col)
        {
            Assert.IsTrue(_map.MapData[row, col] == '~');

            var kind = new int[9];
            int i = 0;
            for (int y = -1; y <= 1; y++) {
                for (int x = -1; x <= 1; x++) {
                    kind[i++] = _map.IsWaterCell(row + y, col + x) ? 1 : 0;
                }
            }

            return kind;
        }

        /// <summary>
        /// '#' and '~' cells take numbers built from their neighbours; any other character takes a
        /// floor number from the resolver.
        /// </summary>
        int GetMapChipNo(int row, int col, VariationMapChipResolver variationMapChipResolver)
        {
            switch (_map.MapData[row, col]) {
                case '#':
                    return GetWallMapChipNo(row, col, variationMapChipResolver);
                case '~':
                    return GetWaterMapChipNo(row, col);
                default:
                    return variationMapChipResolver.GetFloorMapChipId();
            }
        }

        int GetWallMapChipNo(int row, int col, VariationMapChipResolver variationMapChipResolver)
        {
            var kind = CollectWallNeighbors(row, col);
            return MapChipUtils.GetWallMapChipNo(kind, _map.MapChipId, variationMapChipResolver);
        }

        int GetWaterMapChipNo(int row, int col)
        {
            var kind = CollectWaterNeighbors(row, col);
            return MapChipUtils.GetWaterMapChipNo(kind);
        }

        /// <summary>
        /// Falls back to set 0 when the requested set loads as null or empty.
        /// </summary>
        Sprite[] SafeGetMapChipSet(int mapChipId)
        {
            Func<int, Sprite[]> getSprites = id => {
                return AssetBundleAssetLoader.LoadAll<Sprite>(BundlePath.GetMapChipSet(id));
            };

            var result = getSprites(mapChipId);
            if (result == null || result.Length == 0) {
                return getSprites(0);
            }

            return result;
        }

        void Setup(bool isBottomFloor, RandomBase temporaryRandom)
        {
            var rows = _map.Rows;
            var cols = _map.Cols;
            var mapChipNo = new int[rows, cols];
            var mapChipNoOverride = new bool[rows, cols];
            var sprites = SafeGetMapChipSet(_map.MapChipId);
            var mapChipPrefab = AssetBundleAssetLoader.Load<GameObject>(BundlePath.GetMapChipPrefab());
            var torchMapChipPrefab = AssetBundleAssetLoader.Load<GameObject>(BundlePath.GetMapChipTorchPrefab());
            var muddyBgPrefab = AssetBundleAssetLoader.Load<GameObject>(BundlePath.GetMapChipRemainsBgPrefab());
            var scale = Utils.GetMapChipScale();
            var stairsLoc = _map.StairsLoc;
            var mapLayer = LayerManager.GetLayer("Map Layer");
            var meshRenderer = mapLayer.GetComponent<MeshRenderer>();
            _meshBuilder = new MapMeshBuilder(meshRenderer);
            VariationMapChipResolver variationMapChipResolver = new VariationMapChipResolver((DungeonMapChipType)_map.MapChipId, temporaryRandom);
            // Map chip id 6 gets extra handling in both passes below.
            var isSpecialMap = (_map.MapChipId == 6);

            var mapChips = new MapMeshBuilder.MapChipInfo[rows * cols];

            // The first pass computes every tile number before anything is created, because map 6
            // rewrites the tile above and flags neighbours, and the second pass reads both. The
            // stairs cell is skipped and keeps 0.
            for (int row = 0; row < rows; row++) {
                for (int col = 0; col < cols; col++) {
                    if (stairsLoc.Row == row && stairsLoc.Col == col) {
                        continue;
                    }

                    int i = GetMapChipNo(row, col, variationMapChipResolver);
                    mapChipNo[row, col] = i;

                    if (isSpecialMap) {
                        // The row above was filled on an earlier row of this loop, so this
                        // overwrite is final.
                        if (i == 84 && row > 0) {
                            mapChipNo[row - 1, col] = 14;
                        }

                        // Flags cells for a background object, always within the column range.
                        // Tiles 25 and 84 flag the cell and both side neighbours, 72 flags the
                        // cell and its right neighbour, and 73 the cell and its left one.
                        switch (i) {
                            case 25:
                            case 84:
                                mapChipNoOverride[row, col] = true;
                                if (col > 0) {
                                    mapChipNoOverride[row, col - 1] = true;
                                }
                                if (col < cols - 1) {
                                    mapChipNoOverride[row, col + 1] = true;
                                }
                                break;
                            case 72:
                                mapChipNoOverride[row, col] = true;
                                if (col < cols - 1) {
                                    mapChipNoOverride[row, col + 1] = true;
                                }
                                break;
                            case 73:
                                mapChipNoOverride[row, col] = true;
                                if (col > 0) {
                                    mapChipNoOverride[row, col - 1] = true;
                                }
                                break;
                        }
                    }
                }
            }

            // A null sprite keeps whatever sprite the prefab already has.
            Action<GameObject, Loc, Sprite> setupMapChip = (anObject, aLoc, aSprite) => {
                if (aSprite != null) {
                    anObject.GetComponent<SpriteRenderer>().sprite = aSprite;
                }
                anObject.transform.SetParent(mapLayer.transform);
                anObject.transform.position = aLoc.ToPosition();
                anObject.transform.localScale = scale;
            };

            Func<GameObject, Loc, Sprite, GameObject> instantiateMapChipToMapLayer
                = (aPrefab, aLoc, aSprite) => {
                    var newObject = GameObject.Instantiate(aPrefab);
                    setupMapChip(newObject, aLoc, aSprite);
                    return newObject;
                };

            for (int row = 0; row < rows; row++) {
                for (int col = 0; col < cols; col++) {
                    if (stairsLoc.Row == row && stairsLoc.Col == col) {
                        continue;
                    }

                    int i = mapChipNo[row, col];

                    // On torch maps (ids 0 and 2), tile 84 becomes an animated object. Its mesh
                    // slot stays empty, so no quad is drawn under it.
                    if (i == 84 && IsTorchMap(_map.MapChipId)) {
                        var newTorch = GameObject.Instantiate(torchMapChipPrefab);
                        var anim = newTorch.GetComponent<Animator>();
                        var overrideController = new AnimatorOverrideController {
                            runtimeAnimatorController = anim.runtimeAnimatorController
                        };

                        // The clip for this map id is instantiated and swapped in for the
                        // controller's first clip; the edited array is assigned back to apply the
                        // change.
                        var anotherClip = (AnimationClip)GameObject.Instantiate(AssetBundleAssetLoader.Load<UnityEngine.Object>(BundlePath.GetTorchAnimationClip(_map.MapChipId)));

                        var clipPairsInAnimationController = overrideController.clips;
                        clipPairsInAnimationController[0].overrideClip = anotherClip;
                        overrideController.clips = clipPairsInAnimationController;

                        anim.runtimeAnimatorController = overrideController;

                        setupMapChip(newTorch, new Loc(row, col), null);
                    }
                    else {
                        // Slot row * cols + col. The stairs cell and torch cells keep the default
                        // entry with no sprite, so the mesh builder skips them.
                        mapChips[row * cols + col] = new MapMeshBuilder.MapChipInfo(new Loc(row, col), sprites[i]);
                    }

                    if (isSpecialMap) {
                        if (mapChipNoOverride[row, col]) {
                            instantiateMapChipToMapLayer(muddyBgPrefab, new Loc(row, col), null);
                        }
                    }
                }
            }

            _meshBuilder.Rebuild(mapChips);

            // Both stairs objects sit on the stairs cell. The first uses sprite 98 on the bottom
            // floor and 96 elsewhere, the second uses sprite 0, and both are handed to StairsView.
            var readyUpStrairs = instantiateMapChipToMapLayer(mapChipPrefab, stairsLoc, sprites[isBottomFloor ? 98 : 96]);
            var readyDownStrairs = instantiateMapChipToMapLayer(mapChipPrefab, stairsLoc, sprites[0]);

            _stairsView = new StairsView(stairsLoc, isBottomFloor, readyUpStrairs, readyDownStrairs);
        }

        bool IsTorchMap(int mapChipId)
        {
            return mapChipId == 0 || mapChipId == 2;
        }

        public void UpdatePassageSpotlightPosition(Vector3 pos)
        {
            _spotlight.UpdatePassageSpotlightPosition(pos);
        }

        /// <summary>
        /// Blindness takes priority over brightness. Otherwise the room spotlight is used when loc
        /// is inside a room, and the passage spotlight when FindRoom returns null.
        /// </summary>
        public void UpdateSpotlight(Loc loc, bool isBlindness, bool isBright)
        {
            if (isBlindness) {
                _spotlight.Blind(loc);
            }
            else if (isBright) {
                _spotlight.Bright();
            }
            else {
                var room = _map.FindRoom(loc);
                if (room == null) {
                    _spotlight.ActivatePassageSpotlight(loc);
                }
                else {
                    _spotlight.ActivateRoomSpotlight(room);
                }
            }
        }

        public void RecalcPassageSpotlightScale()
        {
            _spotlight.RecalcPassageSpotlightScale();
        }
    }
}
