/*
 * Replays a face-type choice, the head together with its skin, for undo and redo. Load finds the
 * stored entry in the face-type scroller by category and id, selects it and scrolls to it. It then
 * switches the head, rebuilds the skin list, sets the skin, regenerates the face texture and
 * restores the material-editor extended data. If the panel is destroyed or the entry is absent,
 * the selection, head and skin stay as they are.
 */
using CharaCustom;
using ExtensibleSaveFormat;
using KK_Plugins.MaterialEditor;
using MakerBuffering.Buffers.Base;
using MakerBuffering.Buffers.Info;
using System;
using System.Linq;
using AIChara;
using MessagePack;

namespace MakerBuffering.Buffers
{
    public class FaceTypeBuffer : BufferBase, IBuffer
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
            if (UnityEngine.Object.IsNativeObjectAlive(faceType))
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    ChangeMenu();

                    var ssc = faceType.sscFaceType;
                    // The lookup uses info.category and info.id, while the head switch below uses
                    // info.headId.
                    var scrollData = ssc.scrollerDatas.FirstOrDefault(x => x.info.category == info.category && x.info.id == info.id);
                    if (scrollData != null)
                    {
                        var scrollIndex = scrollData.index;
                        ssc.SetToggle(scrollIndex);
                        ssc.onSelect?.Invoke(scrollData.info);
                        // SetLine takes a row number: with countPerRow 4, index 9 gives row 2.
                        ssc.SetLine(scrollIndex / ssc.countPerRow);
                        // Unity's boolean check on ssc.text is false when the label is missing or
                        // destroyed, and then the name is not updated.
                        if (ssc.text)
                        {
                            string selectName = scrollData.info.name;
                            ssc.SelectName = selectName;
                            ssc.text.text = selectName;
                        }

                        var chaCtrl = faceType.chaCtrl;
                        chaCtrl.ChangeHead(info.headId, false);
                        // The skin list is rebuilt after the head change and before skinId is
                        // written and the skin toggle is set.
                        faceType.UpdateSkinList();
                        faceType.face.skinId = info.skinId;
                        chaCtrl.AddUpdateCMFaceTexFlags(true, false, false, false, false, false, false);
                        chaCtrl.CreateFaceTexture();
                        faceType.sscFaceType.SetToggleID(info.headId);
                        faceType.sscSkinType.SetToggleID(info.skinId);
                        var pluginData = MessagePackSerializer.Deserialize<PluginData>(info.extendedData);
                        ExtendedSave.SetExtendedDataById(chaCtrl.chaFile, "com.deathweasel.bepinex.materialeditor", pluginData);
                        MaterialEditorHelper.OnReload(chaCtrl, MaterialEditorHelper.GameModeMaker, false);
                    }
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
