// Stand-in for the Unity engine, not the engine itself: the two UI components the game uses.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    /// <summary>
    /// onClick is what the scene wires the button to; the host calls it for a press.
    /// </summary>
    public class Button : Behaviour
    {
        public System.Action onClick;
    }
}
