/*
 * Loads and saves whole character cards as byte arrays. LoadBytes reads from a MemoryStream over
 * the bytes, using the game's current language. SaveBytes builds the card in memory: the optional
 * PNG, a header, then each enabled block in a fixed order, and finally an optional extended-data
 * block. GetExtendedDataBytes collects the plugin data, drops entries whose value is null, and
 * serializes the rest with MessagePack; it follows the same steps as the coordinate version.
 */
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
        /// By default the PNG and status parts are skipped while loading.
        /// </summary>
        public static void LoadBytes(this ChaFile chaFile, byte[] bytes, bool noLoadPNG = true, bool noLoadStatus = true)
        {
            using (var ms = new MemoryStream(bytes))
                chaFile.LoadFile(ms, (int)Singleton<GameSystem>.Instance.language, noLoadPNG, noLoadStatus);
        }

        /// <summary>
        /// Writes the card holding only the parts whose flags are set, in the card's order, using
        /// the current game language; with no extended data, its block is left out.
        /// </summary>
        public static byte[] SaveBytes(this ChaFile chaFile, bool savePng, bool saveCustom, bool saveCoordinate, bool saveParameter, bool saveParameter2, bool saveGameInfo, bool saveGameInfo2, bool saveStatus, bool saveExtendedData)
        {
            using (var ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    if (savePng && chaFile.pngData != null)
                        bw.Write(chaFile.pngData);

                    bw.Write(100);
                    bw.Write("【AIS_Chara】");
                    bw.Write(ChaFileDefine.ChaFileVersion.ToString());
                    bw.Write((int)Singleton<GameSystem>.Instance.language);
                    // A block's bytes are built only when its flag is set. Each block is written
                    // as its name string, an int length and the raw bytes; for example, a 10-byte
                    // block becomes the name, then 10, then those 10 bytes.
                    void WriteBlock(bool save, string name, System.Func<byte[]> getBytes)
                    {
                        if (!save)
                            return;
                        byte[] bytes = getBytes();
                        bw.Write(name);
                        bw.Write(bytes.Length);
                        bw.Write(bytes);
                    }
                    // The calls run in this order, so enabled blocks always appear in the stream
                    // in this sequence, whichever flags are set.
                    WriteBlock(saveCustom, ChaFileCustom.BlockName, chaFile.GetCustomBytes);
                    WriteBlock(saveCoordinate, ChaFileCoordinate.BlockName, chaFile.GetCoordinateBytes);
                    WriteBlock(saveParameter, ChaFileParameter.BlockName, chaFile.GetParameterBytes);
                    WriteBlock(saveParameter2, ChaFileParameter2.BlockName, chaFile.GetParameter2Bytes);
                    WriteBlock(saveGameInfo, ChaFileGameInfo.BlockName, chaFile.GetGameInfoBytes);
                    WriteBlock(saveGameInfo2, ChaFileGameInfo2.BlockName, chaFile.GetGameInfo2Bytes);
                    WriteBlock(saveStatus, ChaFileStatus.BlockName, chaFile.GetStatusBytes);

                    // When this flag is false, no write event is raised and no extended block is
                    // written, even if plugin data exists.
                    if (saveExtendedData)
                    {
                        ExtendedSaveHelper.CardWriteEvent(chaFile);
                        byte[] extendedDataBytes = chaFile.GetExtendedDataBytes();
                        if (extendedDataBytes != null)
                        {
                            // The layout matches the coordinate writer: the marker string, the int
                            // 3, the length, then the MessagePack bytes.
                            bw.Write("KKEx");
                            bw.Write(3);
                            bw.Write(extendedDataBytes.Length);
                            bw.Write(extendedDataBytes);
                        }
                    }
                }
                // The writer has already been disposed at this point, which flushes it; ToArray
                // still returns the contents of the closed MemoryStream.
                return ms.ToArray();
            }
        }

        public static byte[] GetExtendedDataBytes(this ChaFile chaFile)
        {
            Dictionary<string, PluginData> allExtendedData = ExtendedSave.GetAllExtendedData(chaFile);
            if (allExtendedData == null)
                return null;
            List<string> nullKeys = new List<string>();
            foreach (KeyValuePair<string, PluginData> keyValuePair in allExtendedData)
            {
                if (keyValuePair.Value == null)
                    nullKeys.Add(keyValuePair.Key);
            }
            foreach (string key in nullKeys)
                allExtendedData.Remove(key);

            return MessagePackSerializer.Serialize(allExtendedData);
        }
    }
}
