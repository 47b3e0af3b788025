// KFrame is named in `using` lines (LevelTreasureStage, LevelWorldBoss) but holds none of the types
// the current build uses.
namespace KFrame
{
}

// Phantom (the unit scripts) and DataConnectDef (the tutorial controller) are named in `using`
// lines only.
namespace Phantom
{
}

namespace DataConnectDef
{
}
