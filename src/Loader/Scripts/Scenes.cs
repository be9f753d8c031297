/*
 * Holds the three scene names that the scene loading calls take as strings.
 */
namespace MelsaVo
{
    public static class Scenes
    {
        public const string Title = "Title";
        public const string Map = "Map";
        public const string Gameplay = "Gameplay";
    }
}
