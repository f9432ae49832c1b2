/*
 * Snapshots the face settings and the Material Editor extended data, each serialized with
 * MessagePack. Two snapshots are equal only when both byte arrays match.
 */
using AIChara;
using CharaCustom;
using ExtensibleSaveFormat;
using KK_Plugins.MaterialEditor;
using MessagePack;
using System;
using System.Linq;

namespace MakerBuffering.Buffers.Info
{
    public class FacePresetInfo : IEquatable<FacePresetInfo>
    {
        public byte[] bytes;
        public byte[] extendedData;

        public FacePresetInfo()
        {
            var chaCtrl = Singleton<CustomBase>.Instance.chaCtrl;
            var chaFile = chaCtrl.chaFile;
            ChaFileFace face = chaFile.custom.face;
            bytes = MessagePackSerializer.Serialize(face);
            // This runs before the extended data is read by id, so anything it stores on chaFile
            // is included in the snapshot.
            MaterialEditorHelper.OnCardBeingSaved(chaCtrl, MaterialEditorHelper.GameModeMaker);
            extendedData = MessagePackSerializer.Serialize(ExtendedSave.GetExtendedDataById(chaFile, "com.deathweasel.bepinex.materialeditor"));
        }

        #region From IEquatable<FacePresetInfo>

        public bool Equals(FacePresetInfo other)
            => ReferenceEquals(this, other)
               || other != null && bytes.SequenceEqual(other.bytes) && extendedData.SequenceEqual(other.extendedData);

        #endregion
    }
}
