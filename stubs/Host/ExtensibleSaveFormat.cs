// Stand-in for ExtensibleSaveFormat: per character file and per coordinate, a dictionary of
// plug-in data by id, and the non-public events that ExtendedSaveHelper raises by reflection.
// The game stand-in's card and coordinate save and load carry this data.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AIChara;
using MessagePack;

namespace ExtensibleSaveFormat
{
    [MessagePackObject]
    public class PluginData
    {
        [Key(0)] public int version;
        [Key(1)] public Dictionary<string, object> data = new Dictionary<string, object>();
    }

    public static class ExtendedSave
    {
        public delegate void CardEventHandler(ChaFile file);
        public delegate void CoordinateEventHandler(ChaFileCoordinate file);

        private static readonly ConditionalWeakTable<object, Dictionary<string, PluginData>> table = new ConditionalWeakTable<object, Dictionary<string, PluginData>>();

        public static event CardEventHandler CardBeingSaved;
        public static event CardEventHandler CardBeingLoaded;
        public static event CoordinateEventHandler CoordinateBeingSaved;
        public static event CoordinateEventHandler CoordinateBeingLoaded;

        private static Dictionary<string, PluginData> Data(object file) => table.GetValue(file, _ => new Dictionary<string, PluginData>());

        public static Dictionary<string, PluginData> GetAllExtendedData(ChaFile file) => Data(file);
        public static Dictionary<string, PluginData> GetAllExtendedData(ChaFileCoordinate file) => Data(file);

        public static PluginData GetExtendedDataById(ChaFile file, string id) => Data(file).TryGetValue(id, out var d) ? d : null;
        public static PluginData GetExtendedDataById(ChaFileCoordinate file, string id) => Data(file).TryGetValue(id, out var d) ? d : null;

        public static void SetExtendedDataById(ChaFile file, string id, PluginData data) => Data(file)[id] = data;
        public static void SetExtendedDataById(ChaFileCoordinate file, string id, PluginData data) => Data(file)[id] = data;

        /// <summary>Replaces all data of a file, as a load does.</summary>
        internal static void SetAllExtendedData(object file, Dictionary<string, PluginData> data)
        {
            table.Remove(file);
            table.Add(file, data);
        }

        /// <summary>
        /// Here all handlers run as one multicast call, so one that throws stops the rest and the
        /// exception reaches the save or load; ExtendedSave calls each subscriber in its own
        /// try/catch and logs the failure.
        /// </summary>
        internal static void CardWriteEvent(ChaFile file) => CardBeingSaved?.Invoke(file);
        internal static void CardReadEvent(ChaFile file) => CardBeingLoaded?.Invoke(file);
        internal static void CoordinateWriteEvent(ChaFileCoordinate file) => CoordinateBeingSaved?.Invoke(file);
        internal static void CoordinateReadEvent(ChaFileCoordinate file) => CoordinateBeingLoaded?.Invoke(file);
    }
}
