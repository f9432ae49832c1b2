/*
 * Records a head type and skin type choice together with the MaterialEditor data and replays
 * either on undo or redo through the face type panel. The head is changed first, then the skin
 * list and skin id, and then the face texture is rebuilt. After that the two scroll lists are
 * synced to the ids, and the MaterialEditor data is restored last.
 */
using AIChara;
using CharaCustom;
using ExtensibleSaveFormat;
using KK_Plugins.MaterialEditor;
using MakerBuffering.Buffer.Info;
using MessagePack;
using UnityEngine;

namespace MakerBuffering.Buffer
{
    public class FaceTypeBuffer : Base.BufferBase, Base.IBuffer
    {
        private CvsF_FaceType faceType;
        private FaceTypeInfo prev;
        private FaceTypeInfo next;

        public FaceTypeBuffer(CvsF_FaceType faceType, FaceTypeInfo prev, FaceTypeInfo next)
        {
            this.faceType = faceType;
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            Load(prev);
        }

        public void Redo()
        {
            Load(next);
        }

        public void Load(FaceTypeInfo info)
        {
            if (faceType)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();

                    ChaControl chaCtrl = faceType.chaCtrl;
                    chaCtrl.ChangeHead(info.headId, false);

                    // The skin list is refreshed for the new head before the stored skin id is
                    // written and selected in sscSkinType.
                    faceType.UpdateSkinList();
                    faceType.face.skinId = info.skinId;

                    // The texture flag is set before CreateFaceTexture so the rebuild picks up the
                    // skin id written just above.
                    chaCtrl.AddUpdateCMFaceTexFlags(true, false, false, false, false, false, false);
                    chaCtrl.CreateFaceTexture();

                    faceType.sscFaceType.SetToggleID(info.headId);
                    faceType.sscSkinType.SetToggleID(info.skinId);

                    var pluginData = MessagePackSerializer.Deserialize<PluginData>(info.extendedData);
                    ExtendedSave.SetExtendedDataById(chaCtrl.chaFile, MaterialEditorHelper.GUID, pluginData);
                    MaterialEditorHelper.OnReload(chaCtrl, MaterialEditorHelper.GameModeMaker, false);
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
