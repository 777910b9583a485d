// Stand-in for the Unity engine's UnityEngine.UI namespace: the game imports it but uses none of its types.
namespace UnityEngine.UI { }
