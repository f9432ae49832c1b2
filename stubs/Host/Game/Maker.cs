// Stand-in for the maker scene (CharaCustom): the root object CharaCustom with CustomBase, the
// CustomControl whose Initialize the plug-in patches, the six main menus and their sub-menu
// windows, the settings window with every screen, and the colour window. MakerScene.Open builds
// it for a character and calls CustomControl.Initialize; MakerScene.Close destroys it.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using AIChara;
using Illusion.Component.UI.ColorPicker;
using Manager;
using UnityEngine;
using UnityEngine.UI;

namespace CharaCustom
{
    public class CharaCustom : MonoBehaviour
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDestroy() { }
    }

    public class CustomBase : Singleton<CustomBase>
    {
        public ChaControl chaCtrl;
        public CustomControl customCtrl;
        public CustomColorCtrl customColorCtrl;
        public Toggle tglEyesSameSetting;
        public Toggle tglHairSameSetting;
        public Toggle tglHairAutoSetting;
        public Toggle tglHairControlTogether;

        public bool updateCustomUI;
        public bool forceUpdateAcsList;
        public bool updateCvsAccessory;
        public bool updateCvsAcsCopy;
        public bool showAcsControllerAll;
        public bool updateCvsFaceType, updateCvsFaceShapeWhole, updateCvsFaceShapeChin, updateCvsFaceShapeCheek,
            updateCvsFaceShapeEyebrow, updateCvsFaceShapeEyes, updateCvsFaceShapeNose, updateCvsFaceShapeMouth,
            updateCvsFaceShapeEar, updateCvsMole, updateCvsEyeLR, updateCvsEyeEtc, updateCvsEyeHL, updateCvsEyebrow,
            updateCvsEyelashes, updateCvsEyeshadow, updateCvsCheek, updateCvsLip, updateCvsFacePaint;

        /// <summary>Names each accessory slot button after its accessory; -1 means every slot.</summary>
        public void ChangeAcsSlotName(int slotNo = -1)
        {
            var buttons = customCtrl.slotButtons;
            for (int i = 0; i < buttons.Length; i++)
                if (slotNo < 0 || slotNo == i)
                    buttons[i].GetComponentInChildren<Text>().text = chaCtrl.nowCoordinate.accessory.parts[i].type == ChaControl.AccessoryNone ? "Slot " + (i + 1) : $"{(ChaListDefine.CategoryNo)chaCtrl.nowCoordinate.accessory.parts[i].type} {chaCtrl.nowCoordinate.accessory.parts[i].id}";
        }

        /// <summary>Shows the character's settings in the maker's own toggles.</summary>
        public void SetUpdateToggleSetting()
        {
            var hair = chaCtrl.chaFile.custom.hair;
            tglEyesSameSetting.m_IsOn = chaCtrl.chaFile.status.eyesSameSetting;
            tglHairSameSetting.m_IsOn = hair.sameSetting;
            tglHairAutoSetting.m_IsOn = hair.autoSetting;
            tglHairControlTogether.m_IsOn = hair.ctrlTogether;
        }

        /// <summary>Refreshes what the flags ask for, once a frame.</summary>
        private void Update()
        {
            bool any = updateCustomUI || updateCvsFaceType || updateCvsMole || updateCvsFacePaint;
            updateCustomUI = updateCvsFaceType = updateCvsFaceShapeWhole = updateCvsFaceShapeChin = updateCvsFaceShapeCheek =
                updateCvsFaceShapeEyebrow = updateCvsFaceShapeEyes = updateCvsFaceShapeNose = updateCvsFaceShapeMouth =
                updateCvsFaceShapeEar = updateCvsMole = updateCvsEyeLR = updateCvsEyeEtc = updateCvsEyeHL = updateCvsEyebrow =
                updateCvsEyelashes = updateCvsEyeshadow = updateCvsCheek = updateCvsLip = updateCvsFacePaint = false;
            if (any)
                foreach (var cvs in Resources.FindObjectsOfTypeAll<CvsBase>())
                    cvs.UpdateCustomUI();
            if (forceUpdateAcsList || updateCvsAccessory)
                customCtrl.cvsA_Slot.UpdateAcsList(-1);
            forceUpdateAcsList = updateCvsAccessory = updateCvsAcsCopy = false;
        }
    }

    /// <summary>A sub-menu window: its buttons open their screens and remember the last one.</summary>
    public class CvsSelectWindow : MonoBehaviour
    {
        public class ItemInfo
        {
            public UI_ButtonEx btnItem;
            public CvsBase cvsBase;
        }

        public int backSelect = -1;
        public ItemInfo[] items = new ItemInfo[0];
    }

    public class CustomControl : MonoBehaviour
    {
        public ChaControl chaCtrl;
        public CvsH_Hair cvsH_Hair;
        public CvsA_Slot cvsA_Slot;
        internal UI_ButtonEx[] slotButtons = new UI_ButtonEx[0];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize(byte _sex)
        {
            chaCtrl.ChangeNowCoordinate();
            chaCtrl.Reload();
            CustomBase.Instance.ChangeAcsSlotName(-1);
            CustomBase.Instance.SetUpdateToggleSetting();
            foreach (var cvs in Resources.FindObjectsOfTypeAll<CvsBase>())
                cvs.UpdateCustomUI();
        }
    }

    public static class MakerScene
    {
        private const string SubMenuPath = "CharaCustom/CustomControl/CanvasMain/SubMenu";

        /// <summary>Builds the maker for a character and calls CustomControl.Initialize.</summary>
        public static CustomBase Open(byte sex, ChaFileControl file = null)
        {
            if (!GameSystem.Instance)
                new GameObject("Manager", typeof(GameSystem), typeof(Character));
            var chara = new GameObject(sex == 0 ? "chaM_001" : "chaF_001").AddComponent<ChaControl>();
            chara.chaFile = file ?? new ChaFileControl();
            chara.sex = sex;
            var root = new GameObject("CharaCustom", typeof(CharaCustom));
            var customBase = root.AddComponent<CustomBase>();
            customBase.chaCtrl = chara;
            var ctrl = new GameObject("CustomControl", root.transform).AddComponent<CustomControl>();
            ctrl.chaCtrl = chara;
            customBase.customCtrl = ctrl;
            customBase.customColorCtrl = BuildColorWindow(ctrl.transform);

            var canvasMain = new GameObject("CanvasMain", ctrl.transform);
            var subMenu = new GameObject("SubMenu", canvasMain.transform);
            var settings = new GameObject("SettingWindow", new GameObject("CanvasSub", ctrl.transform).transform);

            var face = Window(subMenu, settings, "Face", typeof(CvsF_FaceType), typeof(CvsF_Mole), typeof(CvsF_Beard), typeof(CvsF_EyeLR), typeof(CvsF_EyeHL),
                typeof(CvsF_Eyebrow), typeof(CvsF_Eyelashes), typeof(CvsF_MakeupEyeshadow), typeof(CvsF_MakeupCheek), typeof(CvsF_MakeupLip), typeof(CvsF_MakeupPaint), typeof(CvsF_ShapeWhole));
            var body = Window(subMenu, settings, "Body", typeof(CvsB_Skin), typeof(CvsB_Sunburn), typeof(CvsB_Nip), typeof(CvsB_Underhair), typeof(CvsB_Paint), typeof(CvsB_ShapeWhole));
            var hair = Window(subMenu, settings, "Hair", Enumerable.Repeat(typeof(CvsH_Hair), 4).ToArray());
            var clothes = Window(subMenu, settings, "Clothes", Enumerable.Repeat(typeof(CvsC_Clothes), 8).Append(typeof(CvsC_ClothesLoad)).ToArray());
            var accessory = Window(subMenu, settings, "Accessory", Enumerable.Repeat(typeof(CvsA_Slot), 20).Append(typeof(CvsA_Copy)).ToArray());
            var other = Window(subMenu, settings, "Other", typeof(CvsO_Chara), typeof(CvsO_Type), typeof(CvsO_Status));

            ctrl.cvsH_Hair = (CvsH_Hair)hair.items[0].cvsBase;
            ctrl.cvsA_Slot = (CvsA_Slot)accessory.items[0].cvsBase;
            var eyes = (CvsF_EyeLR)face.items[3].cvsBase;
            customBase.tglEyesSameSetting = Toggle("EyesSameSetting", eyes.transform, v => chara.chaFile.status.eyesSameSetting = v);
            customBase.tglHairSameSetting = Toggle("HairSameSetting", ctrl.cvsH_Hair.transform, v => chara.chaFile.custom.hair.sameSetting = v);
            customBase.tglHairAutoSetting = Toggle("HairAutoSetting", ctrl.cvsH_Hair.transform, v => chara.chaFile.custom.hair.autoSetting = v);
            customBase.tglHairControlTogether = Toggle("HairControlTogether", ctrl.cvsH_Hair.transform, v => chara.chaFile.custom.hair.ctrlTogether = v);

            // The accessory slot buttons sit under CategoryTop, where BufferBase finds them.
            var categoryTop = subMenu.transform.Find("SubMenuAccessory/Scroll View/Viewport/Content/Category/CategoryTop");
            ctrl.slotButtons = accessory.items.Take(20).Select(x => x.btnItem).ToArray();
            foreach (var button in ctrl.slotButtons)
                button.transform.SetParent(categoryTop);

            var bodyEx = Panel<CvsB_SubmenuEx>(body);
            bodyEx.tglFutanari = Toggle("Futanari", bodyEx.transform, v => chara.chaFile.parameter.futanari = v);
            var hairEx = Panel<CvsH_SubmenuEx>(hair);
            var shaderGroup = new GameObject("ShaderGroup", hairEx.transform).AddComponent<ToggleGroup>();
            hairEx.tglShaderType = Enumerable.Range(0, 2).Select(i => Toggle("ShaderType" + i, hairEx.transform, on => { if (on) chara.chaFile.custom.hair.shaderType = i; }, shaderGroup)).ToArray();
            hairEx.tglShaderType[0].m_IsOn = true;
            var otherEx = Panel<CvsO_SubmenuEx>(other);
            var fusion = Screen(settings.transform.Find("WinOther").gameObject, typeof(CvsO_Fusion));
            otherEx.btnFusion = new GameObject("Fusion", otherEx.transform).AddComponent<Button>();
            otherEx.btnFusion.onClick.AddListener(() => OpenScreen(fusion));

            var mainMenu = new GameObject("MainMenu", canvasMain.transform).AddComponent<CvsMainMenu>();
            var windows = new[] { face, body, hair, clothes, accessory, other };
            var mainGroup = mainMenu.gameObject.AddComponent<ToggleGroup>();
            mainMenu.items = windows.Select((window, i) =>
            {
                var toggle = new GameObject("MainMenu" + i, mainMenu.transform).AddComponent<Toggle>();
                toggle.group = mainGroup;
                toggle.onValueChanged.AddListener(on => ShowMenu(window, on));
                return new CvsMainMenu.ItemInfo { tglItem = toggle };
            }).ToArray();
            ctrl.cvsA_Slot.mainMenu = mainMenu;
            mainMenu.items[0].tglItem.isOn = true;
            face.items[0].btnItem.Press();

            ctrl.Initialize(sex);
            return customBase;
        }

        /// <summary>Closes the maker: CharaCustom and the character are destroyed.</summary>
        public static void Close()
        {
            var root = GameObject.Find("CharaCustom");
            var chara = CustomBase.Instance?.chaCtrl;
            if (root)
                UnityEngine.Object.Destroy(root);
            if (chara)
                UnityEngine.Object.Destroy(chara.gameObject);
        }

        private static Toggle Toggle(string name, Transform parent, Action<bool> write, ToggleGroup group = null)
        {
            var toggle = new GameObject(name, parent).AddComponent<Toggle>();
            toggle.group = group;
            toggle.onValueChanged.AddListener(v => write(v));
            return toggle;
        }

        /// <summary>A screen of the settings window, named after its type without "Cvs".</summary>
        private static CvsBase Screen(GameObject win, Type type)
        {
            var cvs = (CvsBase)new GameObject(type.Name.Substring(3), win.transform).AddComponent(type);
            Show(cvs, false);
            var tabs = new GameObject("Tabs", cvs.transform).AddComponent<ToggleGroup>();
            if (type != typeof(CvsA_Slot))
                cvs.tglTab = new[] { Toggle("Tab0", tabs.transform, _ => { }, tabs), Toggle("Tab1", tabs.transform, _ => { }, tabs) };
            if (cvs.tglTab.Length > 0)
                cvs.tglTab[0].m_IsOn = true;
            cvs.Build();
            return cvs;
        }

        /// <summary>A sub-menu window with a button per screen; screens of one type share one object.</summary>
        private static CvsSelectWindow Window(GameObject subMenu, GameObject settings, string name, params Type[] screens)
        {
            var go = new GameObject("SubMenu" + name, subMenu.transform);
            var window = go.AddComponent<CvsSelectWindow>();
            var content = new GameObject("Category", new GameObject("Content", new GameObject("Viewport", new GameObject("Scroll View", go.transform).transform).transform).transform);
            new GameObject("CategoryTop", content.transform);
            var win = new GameObject("Win" + name, settings.transform);
            win.SetActive(false);
            var cvsByType = screens.Distinct().ToDictionary(t => t, t => Screen(win, t));
            window.items = screens.Select((t, i) =>
            {
                int sno = screens.Take(i).Count(x => x == t);
                var button = new GameObject($"{name}{i}", content.transform).AddComponent<UI_ButtonEx>();
                new GameObject("Text", button.transform).AddComponent<Text>();
                var item = new CvsSelectWindow.ItemInfo { btnItem = button, cvsBase = cvsByType[t] };
                button.onClick.AddListener(() =>
                {
                    window.backSelect = i;
                    item.cvsBase.SNo = sno;
                    OpenScreen(item.cvsBase);
                });
                return item;
            }).ToArray();
            return window;
        }

        /// <summary>The panel that a main menu shows while it is on; inactive until then.</summary>
        private static T Panel<T>(CvsSelectWindow window) where T : MonoBehaviour
        {
            var panel = new GameObject("SubmenuEx", window.transform);
            panel.SetActive(false);
            return panel.AddComponent<T>();
        }

        /// <summary>A main menu turned on shows its window, its panel and its last screen.</summary>
        private static void ShowMenu(CvsSelectWindow window, bool on)
        {
            window.transform.Find("SubmenuEx")?.gameObject.SetActive(on);
            GameObject.Find("CharaCustom/CustomControl/CanvasSub/SettingWindow").transform.Find("Win" + window.name.Substring("SubMenu".Length)).gameObject.SetActive(on);
            if (on && window.backSelect >= 0 && window.backSelect < window.items.Length)
                OpenScreen(window.items[window.backSelect].cvsBase);
        }

        /// <summary>Shows one screen of the settings window and hides the others.</summary>
        public static void OpenScreen(CvsBase cvs)
        {
            foreach (Transform screen in cvs.transform.parent)
                Show(screen.GetComponent<CvsBase>(), screen == cvs.transform);
            cvs.UpdateCustomUI();
            if (cvs is CvsH_Hair hair)
            {
                hair.UpdateHairList();
                hair.SetDrawSettingByHair();
            }
            else if (cvs is CvsC_Clothes clothes)
                clothes.UpdateClothesList();
            else if (cvs is CvsA_Slot slot)
                slot.UpdateAcsList(-1);
        }

        /// <summary>Shows or hides a screen of its window; hidden, it takes no clicks.</summary>
        public static void Show(CvsBase cvs, bool shown)
        {
            var group = cvs.GetComponent<CanvasGroup>() ?? cvs.gameObject.AddComponent<CanvasGroup>();
            group.alpha = shown ? 1f : 0f;
            group.interactable = shown;
        }

        private static CustomColorCtrl BuildColorWindow(Transform parent)
        {
            var window = new GameObject("CustomColorWindow", parent).AddComponent<CustomColorCtrl>();
            var rect = new GameObject("PickerRect", window.transform).AddComponent<PickerRect>();
            var input = new GameObject("PickerSlider", window.transform).AddComponent<PickerSliderInput>();
            window.cmpPickerRect = rect;
            window.cmpPickerSliderI = input;
            window.cmpPickerArea = new GameObject("Info", window.transform).AddComponent<Info>();
            window.sampleColor = new GameObject("SampleColor", window.transform).AddComponent<UI_SampleColor>();
            window.sampleColor.image = new GameObject("Image", window.sampleColor.transform).AddComponent<Image>();
            Slider Slider(string name, Transform t) => new GameObject(name, t).AddComponent<Slider>();
            rect.slider = Slider("Slider", rect.transform);
            rect.sliderA = Slider("SliderA", rect.transform);
            input.sliderR = Slider("SliderR", input.transform);
            input.sliderG = Slider("SliderG", input.transform);
            input.sliderB = Slider("SliderB", input.transform);
            input.sliderA = Slider("SliderA", input.transform);
            rect.Wire(window);
            input.Wire(window);
            return window;
        }
    }
}
