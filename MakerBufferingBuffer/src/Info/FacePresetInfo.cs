/*
 * Snapshots the character's face data as MessagePack bytes, together with the serialized
 * MaterialEditor extended data. OnCardBeingSaved runs before the extended data is read, so the
 * snapshot holds whatever that save hook leaves on the file. Two snapshots are equal only when
 * both byte arrays match by content.
 */
using AIChara;
using CharaCustom;
using ExtensibleSaveFormat;
using KK_Plugins.MaterialEditor;
using MessagePack;
using System;
using System.Linq;

namespace MakerBuffering.Buffer.Info
{
    public class FacePresetInfo : IEquatable<FacePresetInfo>
    {
        public byte[] bytes;
        public byte[] extendedData;

        public FacePresetInfo()
        {
            var chaControl = Singleton<CustomBase>.Instance.chaCtrl;
            var chaFile = chaControl.chaFile;
            var face = chaFile.custom.face;

            this.bytes = MessagePackSerializer.Serialize(face);
            MaterialEditorHelper.OnCardBeingSaved(chaControl, MaterialEditorHelper.GameModeMaker);
            this.extendedData = MessagePackSerializer.Serialize(ExtendedSave.GetExtendedDataById(chaFile, MaterialEditorHelper.GUID));
        }

        public bool Equals(FacePresetInfo other)
        {
            return this == other
                || other != null
                && this.bytes.SequenceEqual(other.bytes)
                && this.extendedData.SequenceEqual(other.extendedData);
        }
    }
}
