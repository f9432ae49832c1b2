// Stand-in for the material editor plug-in: a chara controller on each character keeps its edits
// of material properties; OnCardBeingSaved writes them into the character's extended data and
// OnReload reads them back. Nothing is rendered.
using System.Collections.Generic;
using AIChara;
using BepInEx;
using ExtensibleSaveFormat;
using MessagePack;
using UnityEngine;

namespace KKAPI
{
    public enum GameMode { Unknown = 0, Maker = 1, Studio = 2, MainGame = 3 }
}

namespace KK_Plugins.MaterialEditor
{
    [BepInPlugin(GUID, "Material Editor", "1.0.0")]
    public class MaterialEditorPlugin : BaseUnityPlugin
    {
        public const string GUID = "com.pluginauthor2.bepinex.materialeditor";

        /// <summary>The id of its data in the character's extended data.</summary>
        public const string DataID = "com.deathweasel.bepinex.materialeditor";

        public static MaterialEditorCharaController GetCharaController(ChaControl chaControl)
            => chaControl.GetComponent<MaterialEditorCharaController>() ?? chaControl.gameObject.AddComponent<MaterialEditorCharaController>();
    }

    public class MaterialEditorCharaController : MonoBehaviour
    {
        /// <summary>Edited float properties by material and property name.</summary>
        public Dictionary<string, float> FloatProperties = new Dictionary<string, float>();

        public ChaControl ChaControl => GetComponent<ChaControl>();

        public void SetMaterialFloatProperty(string material, string property, float value) => FloatProperties[material + "/" + property] = value;

        public float? GetMaterialFloatProperty(string material, string property)
            => FloatProperties.TryGetValue(material + "/" + property, out float value) ? value : (float?)null;

        protected void OnCardBeingSaved(KKAPI.GameMode currentGameMode)
        {
            var data = new PluginData();
            data.data["FloatProperties"] = MessagePackSerializer.Serialize(FloatProperties);
            ExtendedSave.SetExtendedDataById(ChaControl.chaFile, MaterialEditorPlugin.DataID, data);
        }

        protected void OnReload(KKAPI.GameMode currentGameMode, bool maintainState)
        {
            var data = ExtendedSave.GetExtendedDataById(ChaControl.chaFile, MaterialEditorPlugin.DataID);
            FloatProperties = data != null && data.data.TryGetValue("FloatProperties", out var bytes)
                ? MessagePackSerializer.Deserialize<Dictionary<string, float>>((byte[])bytes)
                : new Dictionary<string, float>();
        }
    }
}
