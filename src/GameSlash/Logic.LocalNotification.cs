using Entitas;
using iSlash.SDKImp;
using GameData;
using Utility;

namespace GameSlash
{
}
