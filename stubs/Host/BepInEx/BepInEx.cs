// Stand-in for BepInEx 5: the plug-in attributes, BaseUnityPlugin with its Logger, Config and
// Info, the chainloader that loads plug-in classes onto a GameObject and fills PluginInfos, the
// in-memory configuration with KeyboardShortcut, and the log source.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = new Version(Version);
        }

        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInProcess : Attribute
    {
        public BepInProcess(string ProcessName) => this.ProcessName = ProcessName;
        public string ProcessName { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        /// <summary>
        /// Here the minimum version is dropped and the attribute is never read, whereas BepInEx
        /// keeps it and its chainloader skips a plug-in whose hard dependency is missing or too
        /// old.
        /// </summary>
        public BepInDependency(string DependencyGUID, string MinimumDependencyVersion = null) => this.DependencyGUID = DependencyGUID;
        public string DependencyGUID { get; }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; internal set; }
        public BaseUnityPlugin Instance { get; internal set; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var metadata = GetType().GetCustomAttribute<BepInPlugin>();
            Info = new PluginInfo { Metadata = metadata, Instance = this };
            Logger = new ManualLogSource(metadata.Name);
            // The config here is held only in memory, whereas BepInEx binds a plug-in's config to
            // a .cfg file named by its GUID in the config folder and saves it to disk.
            Config = new ConfigFile();
        }

        public PluginInfo Info { get; }
        protected ManualLogSource Logger { get; }
        public ConfigFile Config { get; }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        private static readonly ManualLogSource Log = new ManualLogSource("BepInEx");

        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();

        public static GameObject ManagerObject { get; private set; }

        /// <summary>Loads every [BepInPlugin] class of the assembly onto the manager object.</summary>
        public static void LoadPlugins(Assembly assembly)
        {
            // BepInEx's chainloader finds plug-ins in its plugins folder itself and sorts them by
            // dependency; here the caller names the assembly and classes load in GetTypes order.
            foreach (var type in assembly.GetTypes().Where(x => typeof(BaseUnityPlugin).IsAssignableFrom(x) && x.GetCustomAttribute<BepInPlugin>() != null))
                LoadPlugin(type);
        }

        public static BaseUnityPlugin LoadPlugin(Type type)
        {
            var metadata = type.GetCustomAttribute<BepInPlugin>();
            if (PluginInfos.TryGetValue(metadata.GUID, out var loaded))
                return loaded.Instance;
            if (ManagerObject is null)
                ManagerObject = new GameObject("BepInEx_Manager");
            Log.LogInfo($"Loading [{metadata.Name} {metadata.Version}]");
            var plugin = (BaseUnityPlugin)ManagerObject.AddComponent(type);
            PluginInfos[metadata.GUID] = plugin.Info;
            return plugin;
        }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly Dictionary<string, object> entries = new Dictionary<string, object>();

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description = null)
        {
            string id = section + "." + key;
            if (!entries.TryGetValue(id, out var entry))
                entries[id] = entry = new ConfigEntry<T>(defaultValue);
            return (ConfigEntry<T>)entry;
        }
    }

    public class ConfigEntry<T>
    {
        private T value;

        internal ConfigEntry(T defaultValue) => DefaultValue = value = defaultValue;

        public T DefaultValue { get; }

        public event EventHandler SettingChanged;

        /// <summary>Raises SettingChanged when the value changes.</summary>
        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                SettingChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public struct KeyboardShortcut
    {
        private readonly KeyCode[] modifiers;

        public KeyboardShortcut(KeyCode mainKey, params KeyCode[] modifiers)
        {
            MainKey = mainKey;
            this.modifiers = modifiers;
        }

        public KeyCode MainKey { get; }

        public IEnumerable<KeyCode> Modifiers => modifiers ?? new KeyCode[0];

        public bool IsDown() => MainKey != KeyCode.None && UnityEngine.Input.GetKeyDown(MainKey) && ExactKeysHeld();

        public bool IsPressed() => MainKey != KeyCode.None && UnityEngine.Input.GetKey(MainKey) && ExactKeysHeld();

        public bool IsUp() => MainKey != KeyCode.None && UnityEngine.Input.GetKeyUp(MainKey) && ExactKeysHeld();

        /// <summary>Every modifier held and no other key but the main key.</summary>
        private bool ExactKeysHeld()
        {
            var shortcut = this;
            return shortcut.Modifiers.All(UnityEngine.Input.GetKey)
                && ((KeyCode[])Enum.GetValues(typeof(KeyCode))).All(c => c == shortcut.MainKey || shortcut.Modifiers.Contains(c) || !UnityEngine.Input.GetKey(c));
        }
    }
}

namespace BepInEx.Logging
{
    /// <summary>
    /// BepInEx's LogLevel also has None and All.
    /// </summary>
    public enum LogLevel { Fatal = 1, Error = 2, Warning = 4, Message = 8, Info = 16, Debug = 32 }

    public class ManualLogSource
    {
        /// <summary>Every line logged by any source, as BepInEx's console shows it.</summary>
        public static event Action<string> LogEvent;

        public ManualLogSource(string sourceName) => SourceName = sourceName;

        public string SourceName { get; }

        public void Log(LogLevel level, object data) => LogEvent?.Invoke($"[{level,-7}:{SourceName,10}] {data}");
        public void LogInfo(object data) => Log(LogLevel.Info, data);
    }
}
