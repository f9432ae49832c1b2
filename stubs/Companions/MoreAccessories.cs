// Stand-in for the accessory-slot plug-in: slots from 20 on, kept per character file beside the
// game's twenty and saved in its extended data, the maker's AddOne and AddTen buttons and a slot
// button per added slot under CategoryTop, and patches that point the game's slot access at its
// slots, as the real plug-in makes the game do.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using AIChara;
using BepInEx;
using CharaCustom;
using ExtensibleSaveFormat;
using HarmonyLib;
using MessagePack;
using UnityEngine;
using UnityEngine.UI;

namespace MoreAccessoriesAI
{
    [BepInPlugin(GUID, "More Accessories", "1.0.0")]
    public class MoreAccessories : BaseUnityPlugin
    {
        public const string GUID = "com.pluginauthor1.illusionplugins.moreaccessories";
        private const string CategoryTop = "CharaCustom/CustomControl/CanvasMain/SubMenu/SubMenuAccessory/Scroll View/Viewport/Content/Category/CategoryTop";

        internal static MoreAccessories Instance;
        private readonly ConditionalWeakTable<ChaFile, AdditionalData> data = new ConditionalWeakTable<ChaFile, AdditionalData>();
        private readonly List<UI_ButtonEx> slotButtons = new List<UI_ButtonEx>();

        public class AdditionalData
        {
            public List<ChaFileAccessory.PartsInfo> parts = new List<ChaFileAccessory.PartsInfo>();
            public List<AccessoryObject> objects = new List<AccessoryObject>();

            public class AccessoryObject
            {
                public GameObject obj;
                public CmpAccessory cmp;
            }
        }

        private void Awake()
        {
            Instance = this;
            ExtendedSave.CardBeingSaved += file => ExtendedSave.SetExtendedDataById(file, GUID, new PluginData { data = { ["parts"] = MessagePackSerializer.Serialize(GetAdditionalDataByCharacter(file).parts) } });
            ExtendedSave.CardBeingLoaded += OnCardBeingLoaded;
            Harmony.CreateAndPatchAll(typeof(Patches.ChaControl_Patches), GUID).PatchAll(typeof(Patches.Maker_Patches));
        }

        private void OnCardBeingLoaded(ChaFile file)
        {
            var loaded = ExtendedSave.GetExtendedDataById(file, GUID);
            if (loaded == null || !loaded.data.TryGetValue("parts", out var bytes))
                return;
            var additional = GetAdditionalDataByCharacter(file);
            additional.parts.Clear();
            additional.parts.AddRange(MessagePackSerializer.Deserialize<List<ChaFileAccessory.PartsInfo>>((byte[])bytes));
            UpdateObjects(file);
        }

        public AdditionalData GetAdditionalDataByCharacter(ChaFile file) => data.GetValue(file, _ => new AdditionalData());

        /// <summary>Whether the maker is open with a character whose added slots can change.</summary>
        public bool CheckMakerAdditionalData() => Singleton<CustomBase>.Instance;

        public void AddOneSlot() => AddSlots(1);

        public void AddTenSlots() => AddSlots(10);

        private void AddSlots(int count)
        {
            var additional = GetAdditionalDataByCharacter(Singleton<CustomBase>.Instance.chaCtrl.chaFile);
            for (int i = 0; i < count; i++)
                additional.parts.Add(new ChaFileAccessory.PartsInfo());
            UpdateMakerUI();
        }

        /// <summary>Makes the AddOne and AddTen buttons, as the maker opens.</summary>
        internal void OnMakerOpened()
        {
            var top = GameObject.Find(CategoryTop).transform;
            var buttons = new GameObject("AddButtons", top);
            new GameObject("AddOne", buttons.transform).AddComponent<UI_ButtonEx>().onClick.AddListener(AddOneSlot);
            new GameObject("AddTen", buttons.transform).AddComponent<UI_ButtonEx>().onClick.AddListener(AddTenSlots);
            slotButtons.Clear();
            UpdateMakerUI();
        }

        /// <summary>Makes a slot button per added slot, before the add buttons, and the slots' objects.</summary>
        public void UpdateMakerUI()
        {
            var customBase = Singleton<CustomBase>.Instance;
            var top = GameObject.Find(CategoryTop).transform;
            var additional = GetAdditionalDataByCharacter(customBase.chaCtrl.chaFile);
            slotButtons.RemoveAll(x => !x);
            while (slotButtons.Count > additional.parts.Count)
            {
                Destroy(slotButtons.Last().gameObject);
                slotButtons.RemoveAt(slotButtons.Count - 1);
            }
            var window = GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu/SubMenuAccessory").GetComponent<CvsSelectWindow>();
            var cvsA_Slot = customBase.customCtrl.cvsA_Slot;
            for (int slotNo = 20 + slotButtons.Count; slotNo < 20 + additional.parts.Count; slotNo++)
            {
                int slot = slotNo;
                var button = new GameObject("AddSlot" + slot, top).AddComponent<UI_ButtonEx>();
                button.onClick.AddListener(() =>
                {
                    window.backSelect = slot;
                    cvsA_Slot.SNo = slot;
                    MakerScene.OpenScreen(cvsA_Slot);
                });
                slotButtons.Add(button);
            }
            top.Find("AddButtons").SetAsLastSibling();
            UpdateObjects(customBase.chaCtrl.chaFile);
        }

        /// <summary>Keeps an object per added slot, holding the component of its accessory.</summary>
        private void UpdateObjects(ChaFile file)
        {
            var additional = GetAdditionalDataByCharacter(file);
            while (additional.objects.Count < additional.parts.Count)
                additional.objects.Add(new AdditionalData.AccessoryObject());
            for (int i = 0; i < additional.parts.Count; i++)
            {
                var obj = additional.objects[i];
                bool wanted = additional.parts[i].type != ChaControl.AccessoryNone;
                if (obj.obj && !wanted)
                    Destroy(obj.obj);
                else if (!obj.obj && wanted)
                {
                    obj.obj = new GameObject("ca_slot" + (20 + i));
                    obj.cmp = obj.obj.AddComponent<CmpAccessory>();
                }
                if (obj.cmp)
                    obj.cmp.typeHair = additional.parts[i].type == ChaControl.AccessoryHair;
            }
        }
    }
}

namespace MoreAccessoriesAI.Patches
{
    public static class Maker_Patches
    {
        [HarmonyPostfix, HarmonyPatch(typeof(CustomControl), nameof(CustomControl.Initialize))]
        private static void Initialize() => MoreAccessories.Instance.OnMakerOpened();
    }

    public static class ChaControl_Patches
    {
        private static MoreAccessories.AdditionalData Data(ChaControl chaCtrl) => MoreAccessories.Instance.GetAdditionalDataByCharacter(chaCtrl.chaFile);

        public static CmpAccessory GetCmpAccessory(ChaControl chaCtrl, int slotNo)
        {
            var objects = Data(chaCtrl).objects;
            return slotNo - 20 < objects.Count && objects[slotNo - 20].obj ? objects[slotNo - 20].cmp : null;
        }

        [HarmonyPrefix, HarmonyPatch(typeof(ChaControl), nameof(ChaControl.GetNowAccessory))]
        private static bool GetNowAccessory(ChaControl __instance, int slotNo, ref ChaFileAccessory.PartsInfo __result)
        {
            if (slotNo < 20)
                return true;
            __result = Data(__instance).parts[slotNo - 20];
            return false;
        }

        /// <summary>An added slot is one list for the file and for what is worn: nothing to store.</summary>
        [HarmonyPrefix, HarmonyPatch(typeof(ChaControl), nameof(ChaControl.AssignAccessory))]
        private static bool AssignAccessory(int slotNo) => slotNo < 20;

        [HarmonyPrefix, HarmonyPatch(typeof(ChaControl), nameof(ChaControl.GetAccessoryComponent))]
        private static bool GetAccessoryComponent(ChaControl __instance, int slotNo, ref CmpAccessory __result)
        {
            if (slotNo < 20)
                return true;
            __result = GetCmpAccessory(__instance, slotNo);
            return false;
        }

        [HarmonyPrefix, HarmonyPatch(typeof(ChaControl), nameof(ChaControl.SetAccessoryComponent))]
        private static bool SetAccessoryComponent(ChaControl __instance, int slotNo, CmpAccessory cmp)
        {
            if (slotNo < 20)
                return true;
            var obj = Data(__instance).objects[slotNo - 20];
            obj.cmp = cmp;
            obj.obj = cmp ? cmp.gameObject : null;
            return false;
        }
    }
}
