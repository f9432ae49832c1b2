// Stand-in for the game's managers and shared pieces: the global Singleton<T> (the live object of
// the type), Manager.GameSystem with the language, Manager.Character with its load setting,
// UI_ButtonEx, and the namespaces Illusion.Extensions and Illusion.Component.UI.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>The live object of the type, found again once the one held is destroyed.</summary>
    public static T Instance => instance ? instance : instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();
}

public class UI_ButtonEx : Button { }

namespace Manager
{
    public class GameSystem : Singleton<GameSystem>
    {
        public enum Language { Japanese = 0, English = 1 }

        public Language language = Language.Japanese;
    }

    public class Character : Singleton<Character>
    {
        public bool customLoadGCClear = true;
    }
}

namespace Illusion.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string self) => string.IsNullOrEmpty(self);
    }
}

namespace Illusion.Component.UI
{
    /// <summary>Tracks pointer presses on a control; Info is the colour picker's area.</summary>
    public class MouseButtonCheck : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool isOnPointerDown = true;
        public bool isOnPointerUp = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPointerDown(PointerEventData eventData) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPointerUp(PointerEventData eventData) { }
    }
}
