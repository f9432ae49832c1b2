/*
 * Tests whether a BepInEx keyboard shortcut is down, held or released. It can optionally treat
 * left and right modifier keys as the same key. If ignoreLeftRight is false, each method calls the
 * shortcut's own check. Otherwise it tests the main key with Input and also requires
 * ModifierKeyTest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BepInEx.Configuration
{
    internal static class KeyboardShortcutExtentions
    {
        public static bool IsDown(this KeyboardShortcut shortcut, bool ignoreLeftRight)
        {
            if (!ignoreLeftRight)
                return shortcut.IsDown();
            KeyCode k = shortcut.MainKey;
            return k != KeyCode.None && Input.GetKeyDown(k) && ModifierKeyTest(shortcut.Modifiers, k);
        }
        public static bool IsPressed(this KeyboardShortcut shortcut, bool ignoreLeftRight)
        {
            if (!ignoreLeftRight)
                return shortcut.IsPressed();
            KeyCode k = shortcut.MainKey;
            return k != KeyCode.None && Input.GetKey(k) && ModifierKeyTest(shortcut.Modifiers, k);
        }
        public static bool IsUp(this KeyboardShortcut shortcut, bool ignoreLeftRight)
        {
            if (!ignoreLeftRight)
                return shortcut.IsUp();
            KeyCode k = shortcut.MainKey;
            return k != KeyCode.None && Input.GetKeyUp(k) && ModifierKeyTest(shortcut.Modifiers, k);
        }

        /// <summary>
        /// Holds every supported key code except None and Mouse0 through Mouse6. It is built once,
        /// when the type is first used.
        /// </summary>
        private static readonly KeyCode[] _modifierBlockKeyCodes = Input.SupportedKeyCodes
            .Where(c => c != 0 && (c < KeyCode.Mouse0 || c > KeyCode.Mouse6))
            .ToArray();

        /// <summary>
        /// Each modifier must be held, or its partner must be held. Keys from RightShift through
        /// RightWindows are paired by code: an odd code adds one and an even code subtracts one, so
        /// RightShift and LeftShift map to each other. Any other held non-mouse key, apart from the
        /// main key, a listed modifier or its partner, makes the test fail.
        /// </summary>
        private static bool ModifierKeyTest(IEnumerable<KeyCode> modifiers, KeyCode mainKey) => modifiers.All(c => Input.GetKey(c) || c >= KeyCode.RightShift && c <= KeyCode.RightWindows && Input.GetKey((KeyCode)((int)c + (((int)c & 1) - 1 | 1))))
&& _modifierBlockKeyCodes.All(c => c == mainKey
|| modifiers.Contains(c)
|| c >= KeyCode.RightShift && c <= KeyCode.RightWindows && modifiers.Contains((KeyCode)((int)c + (((int)c & 1) - 1 | 1)))
|| !Input.GetKey(c));
    }
}
