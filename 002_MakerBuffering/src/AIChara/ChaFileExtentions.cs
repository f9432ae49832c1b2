using AIChara;
using ExtensibleSaveFormat;
using HarmonyLib;
using Manager;
using MessagePack;
using System.Collections.Generic;
using System.IO;
using UniRx.Triggers;

namespace AIChara
{
    internal static class ChaFileExtentions
    {
        /// <summary>
        /// Reads using the current game language; by default the PNG and status sections are
        /// skipped.
        /// </summary>
        public static void LoadBytes(this ChaFile chaFile, byte[] bytes, bool noLoadPNG = true, bool noLoadStatus = true)
        {
            using (var ms = new MemoryStream(bytes))
                chaFile.LoadFile(ms, (int)Singleton<GameSystem>.Instance.language, noLoadPNG, noLoadStatus);
        }

        public static byte[] GetExtendedDataBytes(this ChaFile chaFile)
        {
            Dictionary<string, PluginData> allExtendedData = ExtendedSave.GetAllExtendedData(chaFile);
            if (allExtendedData == null)
                return null;
            // Null-valued keys are gathered first because removing from a Dictionary while
            // enumerating it throws.
            List<string> stringList = new List<string>();
            foreach (KeyValuePair<string, PluginData> keyValuePair in allExtendedData)
            {
                if (keyValuePair.Value == null)
                    stringList.Add(keyValuePair.Key);
            }
            foreach (string key in stringList)
                allExtendedData.Remove(key);

            return MessagePackSerializer.Serialize(allExtendedData);
        }
    }
}
