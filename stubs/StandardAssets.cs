// A stand-in for Unity's first-person controller namespace, which LevelMasterHandler only names.
// A namespace is seen from another assembly only when it holds a type.
namespace UnityStandardAssets.Characters.FirstPerson
{
    class FirstPersonController { }
}
