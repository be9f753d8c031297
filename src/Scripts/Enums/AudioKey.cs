/*
 * Keys for the game's music tracks, ambient sound and effect sounds.
 */
namespace MelsaVo
{
    public enum AudioKey
    {
        GameplayTrack1,
        GameplayTrack2,
        GameplayTrack3,
        ForestSounds,
        Click1,
        Click2,
        LevelWon,
        LevelLost,
        SkillReset
    }
}
