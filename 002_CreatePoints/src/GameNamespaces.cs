// KFrame is named in `using` lines (LevelTreasureStage, LevelWorldBoss) but holds none of the types
// the current build uses.
namespace KFrame
{
}
