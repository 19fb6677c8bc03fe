/*
 * Holds layer names as string constants, so every caller uses the same spelling for the floor,
 * map, minimap, minimap underlay, spotlight and item layers.
 */
namespace InGame
{
    public static class LayerName
    {
        public const string Floor = "Floor Layer";
        public const string Map = "Map Layer";
        public const string Minimap = "Minimap Layer";
        public const string MinimapUnder = "MinimapUnder Layer";
        public const string Spotlight = "Spotlight Layer";
        public const string ItemLayer = "Item Layer";
    }
}
