/*
 * Records a face preset application as MessagePack bytes of the face data plus the MaterialEditor
 * extended data, and restores either state on undo or redo. Load rebuilds the face object from the
 * bytes, swaps it into the character file and reloads the character. It then reapplies the
 * MaterialEditor data and flags the face-related maker panels for refresh. It holds no UI object
 * of its own, so no liveness check guards the replay.
 */
using AIChara;
using CharaCustom;
using ExtensibleSaveFormat;
using KK_Plugins.MaterialEditor;
using Manager;
using MakerBuffering.Buffer.Info;
using MessagePack;

namespace MakerBuffering.Buffer
{
    public class FacePresetBuffer : Base.BufferBase, Base.IBuffer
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

                var customBase = Singleton<CustomBase>.Instance;
                ChaControl chaCtrl = customBase.chaCtrl;

                ChaFileControl chaFile = chaCtrl.chaFile;
                var face = MessagePackSerializer.Deserialize<ChaFileFace>(info.bytes);
                // ComplementWithVersion is called on the freshly deserialized face before it
                // replaces the current one in custom.face.
                face.ComplementWithVersion();
                chaFile.custom.face = face;

                Character character = Singleton<Character>.Instance;
                character.customLoadGCClear = false;
                // Reload runs while customLoadGCClear is false; the MaterialEditor data is written
                // into the character file after Reload and before MaterialEditorHelper.OnReload,
                // which then runs with the restored data.
                chaCtrl.Reload(true, false, true, true, true);
                var pluginData = MessagePackSerializer.Deserialize<PluginData>(info.extendedData);
                ExtendedSave.SetExtendedDataById(chaCtrl.chaFile, MaterialEditorHelper.GUID, pluginData);
                MaterialEditorHelper.OnReload(chaCtrl, MaterialEditorHelper.GameModeMaker, false);
                character.customLoadGCClear = true;

                // Each flag marks one face canvas for a UI refresh, so its sliders and lists show
                // the restored face rather than the values from before the load.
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

                // eyes
                customBase.updateCvsEyeLR = true;
                customBase.updateCvsEyeEtc = true;
                customBase.updateCvsEyeHL = true;

                // eyebrow / lashes
                customBase.updateCvsEyebrow = true;
                customBase.updateCvsEyelashes = true;

                // makeup
                customBase.updateCvsEyeshadow = true;
                customBase.updateCvsCheek = true;
                customBase.updateCvsLip = true;
                customBase.updateCvsFacePaint = true;

                // toggles
                customBase.SetUpdateToggleSetting();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
