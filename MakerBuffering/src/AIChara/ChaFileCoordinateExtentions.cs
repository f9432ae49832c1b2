/*
 * Writes a clothing coordinate in the card byte layout: an optional PNG, a header, the
 * coordinate's own bytes with a length prefix, then an optional extended-data block. The Stream
 * overload wraps the stream in a BinaryWriter and hands it to the writer overload. A write event
 * is raised before GetExtendedDataBytes reads the plugin data, which drops null entries and
 * serializes the rest with MessagePack.
 */
using AIChara;
using ExtensibleSaveFormat;
using MessagePack;
using System.Collections.Generic;
using System.IO;

namespace AIChara
{
    internal static class ChaFileCoordinateExtentions
    {
        public static void SaveFile(this ChaFileCoordinate coordinate, Stream st, bool savePng, int lang)
        {
            // Disposing the BinaryWriter also closes the stream that was passed in, so the caller
            // cannot write to it afterwards.
            using (BinaryWriter bw = new BinaryWriter(st))
                SaveFile(coordinate, bw, savePng, lang);
        }

        public static void SaveFile(this ChaFileCoordinate coordinate, BinaryWriter bw, bool savePng, int lang)
        {
            if (savePng && coordinate.pngData != null)
                bw.Write(coordinate.pngData);

            bw.Write(100);
            bw.Write("【AIS_Clothes】");
            bw.Write(ChaFileDefine.ChaFileClothesVersion.ToString());
            bw.Write(lang);
            bw.Write(coordinate.coordinateName);
            byte[] bytes = coordinate.SaveBytes();
            bw.Write(bytes.Length);
            bw.Write(bytes);
            ExtendedSaveHelper.CoordinateWriteEvent(coordinate);
            byte[] extendedDataBytes = coordinate.GetExtendedDataBytes();
            // A null result means there is no extended data, and the whole block is left out
            // rather than written as empty.
            if (extendedDataBytes != null)
            {
                bw.Write("KKEx");
                bw.Write(3);
                bw.Write(extendedDataBytes.Length);
                bw.Write(extendedDataBytes);
            }
        }
        public static byte[] GetExtendedDataBytes(this ChaFileCoordinate coordinate)
        {
            Dictionary<string, PluginData> allExtendedData = ExtendedSave.GetAllExtendedData(coordinate);
            if (allExtendedData == null)
                return null;
            // Null keys are gathered first and removed afterwards, because removing entries while
            // enumerating the dictionary would throw.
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
