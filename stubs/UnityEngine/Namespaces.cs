// Stand-in for the Unity engine: namespaces the game's files name in using lines. Each holds one
// plain type of the engine's, as a namespace must hold a type to be seen from the game.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>A text of the engine's own UI (the game draws its UI with NGUI).</summary>
    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly,
    }
}
