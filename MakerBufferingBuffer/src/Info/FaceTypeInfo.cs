/*
 * Records the face's head and skin ids, together with the serialized MaterialEditor extended data.
 * The extended data is read after the same save hook call that FacePresetInfo uses. Two snapshots
 * are equal when both ids match and the extended bytes match by content.
 */
using AIChara;
using CharaCustom;
using KK_Plugins.MaterialEditor;
using MessagePack;
using ExtensibleSaveFormat;
using System;
using System.Linq;

namespace MakerBuffering.Buffer.Info
{
    public class FaceTypeInfo : IEquatable<FaceTypeInfo>
    {
        public int headId;
        public int skinId;
        public byte[] extendedData = null;

        public FaceTypeInfo()
        {
            var chaControl = Singleton<CustomBase>.Instance.chaCtrl;
            var chaFile = chaControl.chaFile;
            var face = chaFile.custom.face;

            this.headId = face.headId;
            this.skinId = face.skinId;

            // The save hook runs first, and only then is the extended data read, the same order
            // FacePresetInfo follows.
            MaterialEditorHelper.OnCardBeingSaved(chaControl, MaterialEditorHelper.GameModeMaker);
            this.extendedData = MessagePackSerializer.Serialize(ExtendedSave.GetExtendedDataById(chaFile, MaterialEditorHelper.GUID));
            
        }

        public bool Equals(FaceTypeInfo other)
        {
            return this == other
                || (other != null
                && this.headId == other.headId
                && this.skinId == other.skinId
                && this.extendedData.SequenceEqual(other.extendedData));
        }
    }
}
