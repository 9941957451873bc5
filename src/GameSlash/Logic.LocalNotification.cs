using Entitas;
using static GameSlash.GameData;
using GameSlash.Utility;

namespace GameSlash
{
}
