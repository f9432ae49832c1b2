/*
 * Routes key queries either to an input object found by reflection or straight to
 * UnityEngine.Input. The static constructor looks up BepInEx.UnityInput by name in the assembly
 * that defines BepInPlugin and reads its Current property. It then resolves SupportedKeyCodes,
 * GetKey, GetKeyDown and GetKeyUp on that object's runtime type. The setup is all-or-nothing:
 * either Current and all four members are set, or every one of them is left null. Each public
 * member checks its own reflected member and falls back to UnityEngine.Input when it is null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BepInEx.Configuration
{
    /// <summary>
    /// Provides a consistent unified way for plugins to access Input
    /// </summary>
    internal static class Input
    {
        /// <summary>
        /// Target for every reflected call; it is null whenever the fallback path is in use.
        /// </summary>
        private static readonly object Current;
        private static readonly PropertyInfo SupportedKeyCodesProperty;
        private static readonly MethodInfo GetKeyMethod, GetKeyDownMethod, GetKeyUpMethod;

        static Input()
        {
            // The type is found by name, so the class still loads when the type is absent: GetType
            // returns null and the fields stay null.
            var unityInputType = typeof(BepInPlugin).Assembly.GetType("BepInEx.UnityInput");

            if (unityInputType != null)
            {
                var current = unityInputType.GetProperty("Current", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);

                if (current != null)
                {
                    // Both arguments are null, so this read only yields a value if the property is
                    // static.
                    Current = current.GetValue(null, null);

                    if (Current != null)
                    {
                        // Members are resolved on the object's actual type, not the looked-up
                        // type, so members declared on a derived class are found too.
                        unityInputType = Current.GetType();

                        SupportedKeyCodesProperty = unityInputType.GetProperty("SupportedKeyCodes", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
                        if (SupportedKeyCodesProperty != null)
                        {
                            GetKeyMethod = unityInputType.GetMethod("GetKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance, null, new[] { typeof(KeyCode) }, null);
                            if (GetKeyMethod != null)
                            {
                                GetKeyDownMethod = unityInputType.GetMethod("GetKeyDown", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance, null, new[] { typeof(KeyCode) }, null);
                                if (GetKeyDownMethod != null)
                                {
                                    GetKeyUpMethod = unityInputType.GetMethod("GetKeyUp", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance, null, new[] { typeof(KeyCode) }, null);

                                    // This is the only successful exit. Each failure below clears
                                    // what was set before it, so no partial mix of reflected and
                                    // Unity calls remains.
                                    if (GetKeyUpMethod != null) return;

                                    GetKeyDownMethod = null;
                                }

                                GetKeyMethod = null;
                            }

                            SupportedKeyCodesProperty = null;
                        }

                        Current = null;
                    }
                }
            }
        }

        /// <summary>
        /// The fallback returns every KeyCode enum value. On the reflected path, the "as" cast
        /// yields null if the property returns some other type.
        /// </summary>
        public static IEnumerable<KeyCode> SupportedKeyCodes => SupportedKeyCodesProperty == null ? Enum.GetValues(typeof(KeyCode)) as KeyCode[] : SupportedKeyCodesProperty.GetValue(Current, null) as IEnumerable<KeyCode>;

        /// <summary>
        /// Each reflected call allocates an argument array and unboxes the returned object to bool.
        /// </summary>
        public static bool GetKey(KeyCode key) => GetKeyMethod == null ? UnityEngine.Input.GetKey(key) : (bool)GetKeyMethod.Invoke(Current, new object[] { key });

        public static bool GetKeyDown(KeyCode key) => GetKeyDownMethod == null ? UnityEngine.Input.GetKeyDown(key) : (bool)GetKeyDownMethod.Invoke(Current, new object[] { key });

        public static bool GetKeyUp(KeyCode key) => GetKeyUpMethod == null ? UnityEngine.Input.GetKeyUp(key) : (bool)GetKeyUpMethod.Invoke(Current, new object[] { key });
    }
}
