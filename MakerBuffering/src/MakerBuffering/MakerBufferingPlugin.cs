/*
 * Keeps a linear undo/redo history of IBuffer entries and one in-memory snapshot of the character
 * file while the character maker is open. Harmony patches mark the maker's start and its
 * destruction. On start, the history is cleared and MakerHook is patched, after first waiting for
 * KKAPI's maker to report loaded when that plugin is present. Each frame, Update maps the
 * configured shortcuts to Undo, Redo, Save and Load, but only inside the maker and only while no
 * status flag is set. Index splits the list into applied entries below it and redoable entries
 * from it up, and adding a new entry drops the redoable tail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using CharaCustom;
using HarmonyLib;
using MakerBuffering.Buffers;
using MakerBuffering.Buffers.Base;
using UnityEngine;

namespace MakerBuffering
{
    [BepInPlugin(GUID, PluginName, Version)]
    [BepInProcess("HoneySelect2")]
    [BepInProcess("HoneySelect2VR")]
    [BepInDependency("com.bepis.bepinex.extendedsave", "15.0")]
    public class MakerBufferingPlugin : BaseUnityPlugin
    {
        public const string GUID = "SolmeRix.MakerBuffering";
        public const string PluginName = "Maker Buffering";
        public const string Version = "0.3.6";

        internal static MakerBufferingPlugin Instance;
        internal static ManualLogSource Logger;

        public static ConfigEntry<bool> Enabled { get; private set; }
        public static ConfigEntry<bool> IgnoreLeftRight { get; private set; }
        public static ConfigEntry<KeyboardShortcut> KeyUndo { get; private set; }
        public static ConfigEntry<KeyboardShortcut> KeyRedo { get; private set; }
        public static ConfigEntry<KeyboardShortcut> KeySave { get; private set; }
        public static ConfigEntry<KeyboardShortcut> KeyLoad { get; private set; }

        /// <summary>
        /// Entries in [0, Index) are applied and entries in [Index, Count) can be redone, so Index
        /// always stays between 0 and Buffer.Count.
        /// </summary>
        private static List<IBuffer> Buffer = new List<IBuffer>();
        private static int Index = 0;
        private static bool InsideMaker = false;

        private const int DisabledFlag = 1 << 0;
        private const int FusionFlag = 1 << 1;
        private const int UndoRedoFlag = 1 << 2;
        /// <summary>
        /// Bit set of blocking states; CanBuffering is true only when every bit is clear, so any
        /// one of disabled, fusion or undo/redo pauses buffering.
        /// </summary>
        private static int StatusFlags = 0;
        internal static bool InsideFusion
        {
            get => (StatusFlags & FusionFlag) != 0;
            // Each setter flips only its own bit and leaves the others untouched.
            set
            {
                if (value)
                {
                    StatusFlags |= FusionFlag;
                }
                else
                {
                    StatusFlags &= ~FusionFlag;
                }
            }
        }
        internal static bool InsideUndoRedo
        {
            get => (StatusFlags & UndoRedoFlag) != 0;
            set
            {
                if (value)
                {
                    StatusFlags |= UndoRedoFlag;
                }
                else
                {
                    StatusFlags &= ~UndoRedoFlag;
                }
            }
        }
        /// <summary>
        /// Stays null until the first Save, and Load does nothing while it is null.
        /// </summary>
        internal static byte[] QuickSaveBuffer;

        internal static byte Sex;

        private void Awake()
        {
            Instance = this;
            Logger = base.Logger;

            Enabled = Config.Bind("General", "Enable Maker Buffering", true);
            IgnoreLeftRight = Config.Bind("General", "Ignore left and right of modifier keys", true);
            KeyUndo = Config.Bind("Keyboard Shortcuts", "Undo", new KeyboardShortcut(KeyCode.Z, KeyCode.LeftControl));
            KeyRedo = Config.Bind("Keyboard Shortcuts", "Redo", new KeyboardShortcut(KeyCode.Y, KeyCode.LeftControl));
            KeySave = Config.Bind("Quick Save and Load", "Save to memory", new KeyboardShortcut(KeyCode.S, KeyCode.LeftControl));
            KeyLoad = Config.Bind("Quick Save and Load", "Load from memory", new KeyboardShortcut(KeyCode.L, KeyCode.LeftControl));

            // Seeds the disabled bit from the stored config, because OnEnabledChanged only fires
            // on later changes.
            if (!Enabled.Value)
                StatusFlags |= DisabledFlag;
            Enabled.SettingChanged += OnEnabledChanged;
        }

        private void Start()
        {
            Harmony.CreateAndPatchAll(typeof(MakerBufferingPlugin), GUID);
        }

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            return ((MonoBehaviour)Instance).StartCoroutine(routine);
        }

        [HarmonyPostfix, HarmonyPatch(typeof(CustomControl), "Initialize")]
        private static void CustomControl_Initialize_Postfix(CustomControl __instance)
        {
            Sex = __instance.chaCtrl.sex;
            StartCoroutine(CustomControl_Initialize_Coroutine());
        }

        private static IEnumerator CustomControl_Initialize_Coroutine()
        {
            // Finds KKAPI by GUID through reflection; if the plugin, the type or the property is
            // absent, the null-conditional chain leaves loaded null.
            PropertyInfo loaded = Chainloader.PluginInfos.Values.FirstOrDefault(x => x.Metadata.GUID == "marco.kkapi")?.Instance
                .GetType().Assembly.GetType("KKAPI.Maker.MakerAPI")?.GetProperty("InsideAndLoaded", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), new Type[0], null);
            if (loaded != null)
            {
                // Polls once per frame until the maker reports loaded.
                while (!(bool)loaded.GetValue(null))
                    yield return null;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }

            // The history is cleared before InsideMaker turns true, so Update never sees entries
            // left from an earlier session.
            ClearBuffer();
            InsideMaker = true;
            MakerHook.PatchAll();
        }

        [HarmonyPrefix, HarmonyPatch(typeof(CharaCustom.CharaCustom), "OnDestroy")]
        private static void CharaCustom_OnDestroy_Prefix()
        {
            // InsideMaker goes false first, so Update stops acting on the history before the hooks
            // are removed and it is cleared.
            InsideMaker = false;
            MakerHook.UnpatchAll();
            ClearBuffer();
        }

        private void Update()
        {
            // The else-if chain runs at most one action per frame, and Undo takes priority if
            // several shortcuts are down.
            if (InsideMaker && CanBuffering)
            {
                if (KeyUndo.Value.IsDown(IgnoreLeftRight.Value))
                {
                    Undo();
                }
                else if (KeyRedo.Value.IsDown(IgnoreLeftRight.Value))
                {
                    Redo();
                }
                else if (KeySave.Value.IsDown(IgnoreLeftRight.Value))
                {
                    Save();
                }
                else if (KeyLoad.Value.IsDown(IgnoreLeftRight.Value))
                {
                    Load();
                }
            }
        }

        private static void OnEnabledChanged(object sender, EventArgs e)
        {
            // The previous state is read back from the disabled bit, so a repeated event with the
            // same value returns early.
            bool oldValue = (StatusFlags & DisabledFlag) == 0;
            bool newValue = Enabled.Value;
            if (oldValue == newValue)
                return;

            if (newValue)
            {
                StatusFlags &= ~DisabledFlag;
            }
            else
            {
                StatusFlags |= DisabledFlag;
                // Disabling inside the maker empties the history, so re-enabling starts from an
                // empty list.
                if (InsideMaker)
                    ClearBuffer();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ClearBuffer()
        {
            Buffer.Clear();
            Index = 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ResizeBuffer(int count)
        {
            // Drops every entry from position count onward, and count must lie within 0..Count.
            // For example, with Count 5 and count 3, two entries are removed.
            Buffer.RemoveRange(count, Buffer.Count - count);
        }

        public static void AddBuffer(IBuffer buffer)
        {
            // The post-increment passes the old Index. With Count 4 and Index 2, the two redoable
            // entries are removed, the new entry lands at position 2, and Index becomes 3.
            ResizeBuffer(Index++);
            Buffer.Add(buffer);
        }

        public static bool CanBuffering
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => StatusFlags == 0;
        }

        public static void Undo()
        {
            if (Index > 0)
            {
                // The pre-decrement targets the last applied entry. With Index 3, Buffer[2] is
                // undone and Index becomes 2.
                Buffer[--Index].Undo();
            }
        }

        public static void Redo()
        {
            if (Index < Buffer.Count)
            {
                // Reapplies the first redoable entry, then moves Index past it.
                Buffer[Index++].Redo();
            }
        }

        public static void Save()
        {
            // Overwrites any earlier snapshot and adds nothing to the history.
            QuickSaveBuffer = ChaFileBuffer.GetBytes();
        }

        public static void Load()
        {
            if (QuickSaveBuffer != null)
            {
                // Load is recorded like AddBuffer. The redoable tail is dropped, a ChaFileBuffer
                // is built from the current bytes and the snapshot, and Redo applies it while
                // Index steps past it.
                ResizeBuffer(Index);
                Buffer.Add(new ChaFileBuffer(ChaFileBuffer.GetBytes(), QuickSaveBuffer));
                Buffer[Index++].Redo();
            }
        }
    }
}
