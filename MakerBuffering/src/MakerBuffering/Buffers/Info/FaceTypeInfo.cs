/*
 * Records a face type choice (category and id), the head and skin ids current at construction, and
 * the Material Editor extended data serialized with MessagePack. The ScrollData and
 * CustomSelectInfo constructors chain down to the (category, id) constructor.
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
    public class FaceTypeInfo : IEquatable<FaceTypeInfo>
    {
        public int category;
        public int id;
        public int headId;
        public int skinId;
        public byte[] extendedData;

        public FaceTypeInfo(CustomSelectScrollController.ScrollData selectInfo)
            : this(selectInfo.info)
        { }

        public FaceTypeInfo(CustomSelectInfo info)
            : this(info.category, info.id)
        { }

        public FaceTypeInfo(int category, int id)
        {
            this.category = category;
            this.id = id;
            var chaCtrl = Singleton<CustomBase>.Instance.chaCtrl;
            var chaFile = chaCtrl.chaFile;
            ChaFileFace face = chaFile.custom.face;
            headId = face.headId;
            skinId = face.skinId;
            // This runs before the extended data is read by id, so anything it stores on chaFile
            // is included in the serialized bytes.
            MaterialEditorHelper.OnCardBeingSaved(chaCtrl, MaterialEditorHelper.GameModeMaker);
            extendedData = MessagePackSerializer.Serialize(ExtendedSave.GetExtendedDataById(chaFile, "com.deathweasel.bepinex.materialeditor"));
        }

        #region From IEquatable<FaceTypeInfo>

        /// <summary>
        /// Every recorded field must match, so two captures of the same selection differ if head,
        /// skin or material data changed between them.
        /// </summary>
        public bool Equals(FaceTypeInfo other)
            => ReferenceEquals(this, other)
               || other != null
               && category == other.category
               && id == other.id
               && headId == other.headId
               && skinId == other.skinId
               && extendedData.SequenceEqual(other.extendedData);

        #endregion
    }
}
