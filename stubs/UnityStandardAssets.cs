// Stand-in for Unity's standard assets: the scripts import this namespace and use nothing in it.
namespace UnityStandardAssets.Characters.ThirdPerson {
}
