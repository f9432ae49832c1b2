/*
 * Restores a whole face preset for undo and redo from two serialized snapshots, each holding the
 * face data and the material editor's extended data. Load deserializes the face, completes it for
 * its version and installs it on the character file. It then reloads the character, reapplies the
 * material-editor data and marks every face panel for a UI refresh.
 */
using CharaCustom;
using ExtensibleSaveFormat;
using KK_Plugins.MaterialEditor;
using MakerBuffering.Buffers.Base;
using MakerBuffering.Buffers.Info;
using AIChara;
using MessagePack;
using Manager;

namespace MakerBuffering.Buffers
{
    public class FacePresetBuffer : BufferBase, IBuffer
    {
        private FacePresetInfo prev;
        private FacePresetInfo next;

        public FacePresetBuffer(FacePresetInfo prev, FacePresetInfo next)
        {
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

        public void Load(FacePresetInfo info)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;
                ChangeMenu();

                var customBase = CustomBase.Instance;
                var chaControl = customBase.chaCtrl;
                var data = MessagePackSerializer.Deserialize<ChaFileFace>(info.bytes);
                // ComplementWithVersion runs on the deserialized face before it replaces
                // chaFile.custom.face, so the reload below works on the completed data.
                data.ComplementWithVersion();
                chaControl.chaFile.custom.face = data;
                var character = Character.Instance;
                character.customLoadGCClear = false;
                // customLoadGCClear stays lowered across both this reload and the material-editor
                // reapply, and is raised again only after both.
                chaControl.Reload(true, false, true, true, true);
                var pluginData = MessagePackSerializer.Deserialize<PluginData>(info.extendedData);
                // Order matters here: the face reload runs first, then the restored extended data
                // is stored under the material editor's id, and only then is OnReload called in
                // maker mode.
                ExtendedSave.SetExtendedDataById(chaControl.chaFile, "com.deathweasel.bepinex.materialeditor", pluginData);
                MaterialEditorHelper.OnReload(chaControl, MaterialEditorHelper.GameModeMaker, false);
                character.customLoadGCClear = true;

                // Each flag marks one face panel for a refresh; SetUpdateToggleSetting follows
                // once all of them are set.
                customBase.updateCvsFaceType = true;
                customBase.updateCvsFaceShapeWhole = true;
                customBase.updateCvsFaceShapeChin = true;
                customBase.updateCvsFaceShapeCheek = true;
                customBase.updateCvsFaceShapeEyebrow = true;
                customBase.updateCvsFaceShapeEyes = true;
                customBase.updateCvsFaceShapeNose = true;
                customBase.updateCvsFaceShapeMouth = true;
                customBase.updateCvsFaceShapeEar = true;
                customBase.updateCvsMole = true;
                customBase.updateCvsEyeLR = true;
                customBase.updateCvsEyeEtc = true;
                customBase.updateCvsEyeHL = true;
                customBase.updateCvsEyebrow = true;
                customBase.updateCvsEyelashes = true;
                customBase.updateCvsEyeshadow = true;
                customBase.updateCvsCheek = true;
                customBase.updateCvsLip = true;
                customBase.updateCvsFacePaint = true;

                customBase.SetUpdateToggleSetting();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
