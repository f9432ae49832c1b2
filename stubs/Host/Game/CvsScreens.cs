// Stand-in for the maker's hair, clothes, accessory and other screens (CharaCustom.Cvs*), and the
// extra panels that the body, hair and other menus show.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using AIChara;
using MessagePack;
using UnityEngine;
using UnityEngine.UI;

namespace CharaCustom
{
    public class CvsH_Hair : CvsBase
    {
        public CustomSelectScrollController sscHairType;
        public CustomHairColorPreset hcPreset;
        public Button btnCorrectAllReset;
        public List<CustomHairBundleSet> lstHairBundleSet = new List<CustomHairBundleSet>();

        private static readonly ChaListDefine.CategoryNo[] Categories = { ChaListDefine.CategoryNo.so_hair_b, ChaListDefine.CategoryNo.so_hair_f, ChaListDefine.CategoryNo.so_hair_s, ChaListDefine.CategoryNo.so_hair_o };

        public override void Build()
        {
            sscHairType = List("HairType", Categories[0], () => hair.parts[SNo].id, id =>
            {
                chaCtrl.ChangeHair(SNo, id);
                SetDrawSettingByHair();
            });
            hcPreset = new GameObject("Preset", transform).AddComponent<CustomHairColorPreset>();
            hcPreset.onClick = info =>
            {
                var parts = hair.parts[SNo];
                parts.baseColor = info.baseColor;
                parts.topColor = info.topColor;
                parts.underColor = info.underColor;
                parts.specular = info.specular;
                parts.metallic = info.metallic;
                parts.smoothness = info.smoothness;
            };
            hcPreset.items = Enumerable.Range(0, 3).Select(i =>
            {
                float v = 0.2f + i * 0.3f;
                var item = new CustomHairColorPreset.PresetItem
                {
                    button = Button("Preset" + i, () => { }),
                    info = new CustomHairColorPreset.HairColorInfo { baseColor = new Color(v, v / 2f, 0f), topColor = new Color(v, v, 0f), underColor = new Color(v / 2f, 0f, 0f), specular = Color.white, metallic = v, smoothness = 1f - v }
                };
                item.button.onClick.AddListener(() => hcPreset.onClick(item.info));
                return item;
            }).ToArray();
            btnCorrectAllReset = Button("CorrectAllReset", () =>
            {
                foreach (var bundle in hair.parts[SNo].dictBundle.Values)
                    bundle.moveRate = bundle.rotRate = Vector3.zero;
                UpdateAllBundleUI(-1);
            });
        }

        /// <summary>Rebuilds the hair list for the part shown.</summary>
        public void UpdateHairList() => sscHairType.CreateList(CreateSelectList(Categories[SNo]));

        /// <summary>Rebuilds the bundle controls for the hair shown: one set per bundle.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDrawSettingByHair()
        {
            foreach (var set in lstHairBundleSet)
                Destroy(set.gameObject);
            lstHairBundleSet.Clear();
            foreach (var kv in hair.parts[SNo].dictBundle.OrderBy(x => x.Key))
            {
                var bundle = kv.Value;
                var set = new GameObject("Bundle" + kv.Key, transform).AddComponent<CustomHairBundleSet>();
                set.idx = kv.Key;
                for (int axis = 0; axis < 3; axis++)
                {
                    int a = axis;
                    set.ssMove[a] = CustomSliderSet.Create("Move" + a, set.transform, v => { var r = bundle.moveRate; r[a] = v; bundle.moveRate = r; }, 0f);
                    set.ssRot[a] = CustomSliderSet.Create("Rot" + a, set.transform, v => { var r = bundle.rotRate; r[a] = v; bundle.rotRate = r; }, 0f);
                }
                set.tglNoShake = new GameObject("NoShake", set.transform).AddComponent<Toggle>();
                set.tglNoShake.onValueChanged.AddListener(v => bundle.noShake = v);
                lstHairBundleSet.Add(set);
            }
            UpdateAllBundleUI(-1);
        }

        /// <summary>Shows the bundle values; -1 means every bundle.</summary>
        public void UpdateAllBundleUI(int idx)
        {
            foreach (var set in lstHairBundleSet.Where(x => idx < 0 || x.idx == idx))
            {
                if (!hair.parts[SNo].dictBundle.TryGetValue(set.idx, out var bundle))
                    continue;
                for (int a = 0; a < 3; a++)
                {
                    set.ssMove[a].slider.Set(bundle.moveRate[a], false);
                    set.ssRot[a].slider.Set(bundle.rotRate[a], false);
                }
                set.tglNoShake.m_IsOn = bundle.noShake;
            }
        }
    }

    public class CvsC_Clothes : CvsBase
    {
        public CustomSelectScrollController sscClothesType;
        public Button btnColorAllReset;
        public CustomClothesColorSet[] ccsColorSet = new CustomClothesColorSet[0];

        private static readonly ChaListDefine.CategoryNo[] Categories =
        {
            ChaListDefine.CategoryNo.fo_top, ChaListDefine.CategoryNo.fo_bot, ChaListDefine.CategoryNo.fo_inner_t, ChaListDefine.CategoryNo.fo_inner_b,
            ChaListDefine.CategoryNo.fo_gloves, ChaListDefine.CategoryNo.fo_panst, ChaListDefine.CategoryNo.fo_socks, ChaListDefine.CategoryNo.fo_shoes
        };

        public override void Build()
        {
            sscClothesType = List("ClothesType", Categories[0], () => nowCoordinate.clothes.parts[SNo].id, id =>
            {
                nowCoordinate.clothes.parts[SNo].id = id;
                chaCtrl.ChangeCustomClothes(SNo, true, true, true, true);
            });
            ccsColorSet = Enumerable.Range(0, 3).Select(i =>
            {
                var set = new GameObject("ColorSet" + i, transform).AddComponent<CustomClothesColorSet>();
                set.idx = i;
                set.colorSet = ColorSet("Color" + i, () => nowCoordinate.clothes.parts[SNo].colorInfo[i].baseColor, c =>
                {
                    nowCoordinate.clothes.parts[SNo].colorInfo[i].baseColor = c;
                    chaCtrl.ChangeCustomClothes(SNo, true, false, false, false);
                });
                set.read = () => nowCoordinate.clothes.parts[SNo].colorInfo[i].baseColor;
                return set;
            }).ToArray();
            btnColorAllReset = Button("ColorAllReset", () =>
            {
                var parts = nowCoordinate.clothes.parts[SNo];
                for (int i = 0; i < parts.colorInfo.Length; i++)
                    parts.colorInfo[i] = new ChaFileClothes.PartsInfo.ColorInfo();
                chaCtrl.ChangeCustomClothes(SNo, true, true, true, true);
                foreach (var set in ccsColorSet)
                    set.UpdateCustomUI();
            });
        }

        /// <summary>Rebuilds the clothes list for the part shown.</summary>
        public void UpdateClothesList() => sscClothesType.CreateList(CreateSelectList(Categories[SNo]));
    }

    /// <summary>The outfit load screen: its button loads the chosen outfit file onto the character.</summary>
    public class CvsC_ClothesLoad : CvsBase
    {
        public string path;
        public Button btnLoad;

        public override void Build() => btnLoad = Button("Load", () =>
        {
            using (var st = System.IO.File.OpenRead(path))
                chaCtrl.nowCoordinate.LoadFile(st, (int)Singleton<Manager.GameSystem>.Instance.language);
            chaCtrl.Reload(false, true, true, true);
            chaCtrl.AssignCoordinate();
            CustomBase.Instance.updateCustomUI = true;
        });
    }

    /// <summary>The six main menus: face, body, hair, clothes, accessory, other.</summary>
    public class CvsMainMenu : MonoBehaviour
    {
        public class ItemInfo
        {
            public Toggle tglItem;
        }

        public ItemInfo[] items = new ItemInfo[0];
    }

    public class CvsA_Slot : CvsBase
    {
        /// <summary>The accessory types that the type toggles choose, the first meaning none.</summary>
        public static readonly int[] Types = { ChaControl.AccessoryNone, ChaControl.AccessoryHair, (int)ChaListDefine.CategoryNo.ao_head, (int)ChaListDefine.CategoryNo.ao_ear };

        public CvsMainMenu mainMenu;
        public CustomSelectScrollController sscAcs;
        public Toggle[] tglType = new Toggle[0];
        public Toggle[] tglParent = new Toggle[0];
        public Toggle tglNoShake;
        public CustomAcsCorrectSet[] acCorrect = new CustomAcsCorrectSet[0];
        public Button btnDefaultColor;
        public Button[] btnGetHairColor = new Button[0];
        public Button btnDefaultParent;
        public CustomColorSet csColor;
        public CustomColorSet csHairBaseColor, csHairTopColor, csHairUnderColor, csHairSpecular;
        public CustomSliderSet ssHairSmoothness, ssHairMetallic;
        public ToggleGroup selectMenu;
        private int listType;

        /// <summary>The slot shown, as worn.</summary>
        private ChaFileAccessory.PartsInfo Slot => chaCtrl.GetNowAccessory(SNo);

        public override void Build()
        {
            sscAcs = NewAcsList(ChaControl.AccessoryNone);
            var types = new GameObject("TypeGroup", transform).AddComponent<ToggleGroup>();
            tglType = Types.Select(type => Toggle("Type" + type, () => Slot.type == type, on =>
            {
                if (!on || Slot.type == type)
                    return;
                chaCtrl.ChangeAccessory(SNo, type, 0, DefaultParent(type), true);
                AssignSlot();
                CustomBase.Instance.ChangeAcsSlotName(SNo);
                UpdateCustomUI();
            }, types)).ToArray();
            tglNoShake = Toggle("NoShake", () => Slot.noShake, v => { Slot.noShake = v; AssignSlot(); });
            csColor = ColorSet("Color", () => Slot.colorInfo[0].color, c =>
            {
                Slot.colorInfo[0].color = c;
                chaCtrl.ChangeAccessoryColor(SNo);
                AssignSlot();
            });
            btnDefaultColor = Button("DefaultColor", () =>
            {
                Slot.colorInfo = new ChaFileAccessory.PartsInfo().colorInfo;
                chaCtrl.ChangeAccessoryColor(SNo);
                AssignSlot();
                UpdateCustomUI();
            });
            btnGetHairColor = Enumerable.Range(0, 2).Select(kind => Button("GetHairColor" + kind, () =>
            {
                var hairParts = hair.parts[kind];
                var colors = Slot.colorInfo;
                colors[0].color = hairParts.baseColor;
                colors[1].color = hairParts.topColor;
                colors[2].color = hairParts.underColor;
                colors[3].color = hairParts.specular;
                colors[0].smoothnessPower = hairParts.smoothness;
                colors[0].metallicPower = hairParts.metallic;
                chaCtrl.ChangeHairTypeAccessoryColor(SNo);
                AssignSlot();
                UpdateCustomUI();
            })).ToArray();
            btnDefaultParent = Button("DefaultParent", () =>
            {
                chaCtrl.ChangeAccessoryParent(SNo, DefaultParent(Slot.type));
                AssignSlot();
                UpdateCustomUI();
            });
            var parent = new GameObject("ParentGroup", transform).AddComponent<ToggleGroup>();
            tglParent = new[] { "N_Head", "N_Hand_L" }.Select(key => Toggle("Parent " + key, () => Slot.parentKey == key, on =>
            {
                if (!on)
                    return;
                chaCtrl.ChangeAccessoryParent(SNo, key);
                AssignSlot();
            }, parent)).ToArray();
            csHairBaseColor = HairColor("HairBaseColor", 0);
            csHairTopColor = HairColor("HairTopColor", 1);
            csHairUnderColor = HairColor("HairUnderColor", 2);
            csHairSpecular = HairColor("HairSpecular", 3);
            ssHairSmoothness = SliderSet("HairSmoothness", () => Slot.colorInfo[0].smoothnessPower, v => { Slot.colorInfo[0].smoothnessPower = v; AssignSlot(); });
            ssHairMetallic = SliderSet("HairMetallic", () => Slot.colorInfo[0].metallicPower, v => { Slot.colorInfo[0].metallicPower = v; AssignSlot(); }, 0f);
            acCorrect = Enumerable.Range(0, 2).Select(CorrectSet).ToArray();
            var menu = new GameObject("SelectMenu", transform);
            selectMenu = menu.AddComponent<ToggleGroup>();
            foreach (var name in new[] { "Type", "Correct" })
            {
                var toggle = new GameObject(name, menu.transform).AddComponent<Toggle>();
                toggle.group = selectMenu;
            }
            selectMenu.m_Toggles[0].m_IsOn = true;
        }

        /// <summary>One correction: a field per axis of position, rotation and scale, with a step
        /// down and a step up button and a reset button per axis, and a reset-all button.</summary>
        private CustomAcsCorrectSet CorrectSet(int correctNo)
        {
            var set = new GameObject("Correct" + correctNo, transform).AddComponent<CustomAcsCorrectSet>();
            set.correctNo = correctNo;
            var fields = new[] { set.inpPos, set.inpRot, set.inpScl };
            var steps = new[] { set.btnPos, set.btnRot, set.btnScl };
            var resets = new[] { set.btnPosReset, set.btnRotReset, set.btnSclReset };
            for (int row = 0; row < 3; row++)
                for (int axis = 0; axis < 3; axis++)
                {
                    int r = row, a = axis;
                    var field = fields[r][a] = new GameObject($"inp{r}{a}", set.transform).AddComponent<InputField>();
                    field.onEndEdit.AddListener(text =>
                    {
                        if (float.TryParse(text, out float v))
                            SetCorrect(set, r, a, v, false);
                    });
                    for (int sign = 0; sign < 2; sign++)
                    {
                        float step = sign == 0 ? -Step : Step;
                        steps[r][2 * a + sign] = new GameObject($"btn{r}{a}{sign}", set.transform).AddComponent<Button>();
                        steps[r][2 * a + sign].onClick.AddListener(() => SetCorrect(set, r, a, step, true));
                    }
                    resets[r][a] = new GameObject($"btnReset{r}{a}", set.transform).AddComponent<Button>();
                    resets[r][a].onClick.AddListener(() => SetCorrect(set, r, a, r == 2 ? 1f : 0f, false));
                }
            set.btnAllReset = new GameObject("btnAllReset", set.transform).AddComponent<Button>();
            set.btnAllReset.onClick.AddListener(() =>
            {
                for (int r = 0; r < 3; r++)
                    SetCorrect(set, r, -1, r == 2 ? 1f : 0f, false);
            });
            return set;
        }

        private const float Step = 0.1f;

        /// <summary>Sets (or steps) one axis, or every axis for -1, of a correction row and shows it.</summary>
        private void SetCorrect(CustomAcsCorrectSet set, int row, int axis, float value, bool add)
        {
            int flags = axis < 0 ? 7 : 1 << axis;
            if (row == 0)
                chaCtrl.SetAccessoryPos(set.slotNo, set.correctNo, value, add, flags);
            else if (row == 1)
                chaCtrl.SetAccessoryRot(set.slotNo, set.correctNo, value, add, flags);
            else
                chaCtrl.SetAccessoryScl(set.slotNo, set.correctNo, value, add, flags);
            chaCtrl.AssignAccessory(set.slotNo);
            ShowCorrect(set);
        }

        private void ShowCorrect(CustomAcsCorrectSet set)
        {
            var addMove = chaCtrl.GetNowAccessory(set.slotNo).addMove;
            for (int a = 0; a < 3; a++)
            {
                set.inpPos[a].m_Text = addMove[set.correctNo, 0][a].ToString();
                set.inpRot[a].m_Text = addMove[set.correctNo, 1][a].ToString();
                set.inpScl[a].m_Text = addMove[set.correctNo, 2][a].ToString();
            }
        }

        private CustomColorSet HairColor(string name, int index) => ColorSet(name, () => Slot.colorInfo[index].color, c =>
        {
            Slot.colorInfo[index].color = c;
            chaCtrl.ChangeHairTypeAccessoryColor(SNo);
            AssignSlot();
        });

        /// <summary>The list of one accessory type; a pick puts the accessory into the slot shown.</summary>
        private CustomSelectScrollController NewAcsList(int type)
        {
            listType = type;
            var ssc = CustomSelectScrollController.Create("Accessory", transform);
            ssc.CreateList(CreateSelectList((ChaListDefine.CategoryNo)type));
            ssc.onSelect = info =>
            {
                chaCtrl.ChangeAccessory(SNo, info.category, info.id, DefaultParent(info.category), true);
                AssignSlot();
                CustomBase.Instance.ChangeAcsSlotName(SNo);
            };
            return ssc;
        }

        public static string DefaultParent(int type) => type == ChaControl.AccessoryNone ? "" : type % 2 == 0 ? "N_Head" : "N_Hand_L";

        /// <summary>Stores the slot shown, as worn, into the file's coordinate, as the maker does after an edit.</summary>
        public void AssignSlot() => chaCtrl.AssignAccessory(SNo);

        /// <summary>Shows the slot; a slot of another type gets a new list in place of the old one.</summary>
        public override void UpdateCustomUI()
        {
            base.UpdateCustomUI();
            var parts = Slot;
            if (parts.type != listType)
            {
                Destroy(sscAcs.gameObject);
                sscAcs = NewAcsList(parts.type);
            }
            sscAcs.SetToggleID(parts.id);
            foreach (var set in acCorrect)
            {
                set.slotNo = SNo;
                ShowCorrect(set);
            }
        }

        /// <summary>The index of the select menu's toggle that is on, or -1.</summary>
        public int GetSelectTab() => selectMenu.m_Toggles.FindIndex(x => x.isOn);

        /// <summary>Rebuilds the accessory list, all of its type's items shown.</summary>
        public void UpdateAcsList(int ID = -1) => sscAcs.CreateList(CreateSelectList((ChaListDefine.CategoryNo)listType));
    }

    /// <summary>The accessory copy screen: its copy button copies the source slot to the
    /// destination; the correction buttons copy or mirror one correction.</summary>
    public class CvsA_Copy : CvsBase
    {
        public static CvsA_Copy Instance => Singleton<CvsA_Copy>.Instance;

        public int selSrc;
        public int selDst;
        public Button btnCopy01, btnCopy02, btnRevLR01, btnRevLR02, btnRevTB01, btnRevTB02;
        public Button btnCopy;

        public override void Build()
        {
            btnCopy = Button("Copy", CopyAccessory);
            btnCopy01 = Button("Copy01", () => CopyCorrect(0, 1, 1, 1, 1));
            btnCopy02 = Button("Copy02", () => CopyCorrect(1, 1, 1, 1, 1));
            btnRevLR01 = Button("RevLR01", () => CopyCorrect(0, -1, 1, -1, -1));
            btnRevLR02 = Button("RevLR02", () => CopyCorrect(1, -1, 1, -1, -1));
            btnRevTB01 = Button("RevTB01", () => CopyCorrect(0, 1, -1, -1, 1));
            btnRevTB02 = Button("RevTB02", () => CopyCorrect(1, 1, -1, -1, 1));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyAccessory()
        {
            var src = chaCtrl.GetNowAccessory(selSrc);
            var dst = chaCtrl.GetNowAccessory(selDst);
            var copy = MessagePackSerializer.Deserialize<ChaFileAccessory.PartsInfo>(MessagePackSerializer.Serialize(src));
            dst.id = copy.id;
            dst.addMove = copy.addMove;
            dst.colorInfo = copy.colorInfo;
            dst.hideCategory = copy.hideCategory;
            dst.noShake = copy.noShake;
            chaCtrl.ChangeAccessory(selDst, copy.type, copy.id, copy.parentKey, true);
            chaCtrl.AssignAccessory(selDst);
            CustomBase.Instance.ChangeAcsSlotName(selDst);
        }

        /// <summary>Copies one correction of the source to the destination, the position's x and y
        /// and the rotation's y and z scaled by the signs (-1 mirrors).</summary>
        private void CopyCorrect(int correctNo, float posX, float posY, float rotY, float rotZ)
        {
            var from = chaCtrl.GetNowAccessory(selSrc).addMove;
            var to = chaCtrl.GetNowAccessory(selDst).addMove;
            var pos = from[correctNo, 0];
            var rot = from[correctNo, 1];
            to[correctNo, 0] = new Vector3(pos.x * posX, pos.y * posY, pos.z);
            to[correctNo, 1] = new Vector3(rot.x, rot.y * rotY, rot.z * rotZ);
            to[correctNo, 2] = from[correctNo, 2];
            chaCtrl.AssignAccessory(selDst);
        }
    }

    public class CvsO_Chara : CvsBase
    {
        public static CvsO_Chara Instance => Singleton<CvsO_Chara>.Instance;

        public InputField inpName;
        public Button btnRandom;
        public Dropdown ddBirthMonth;
        public Dropdown ddBirthDay;

        public override void Build()
        {
            inpName = new GameObject("InputName", transform).AddComponent<InputField>();
            inpName.onEndEdit.AddListener(text => parameter.fullname = text);
            btnRandom = Button("Random", () =>
            {
                inpName.text = Names[(System.Array.IndexOf(Names, parameter.fullname) + 1) % Names.Length];
                parameter.fullname = inpName.text;
            });
            ddBirthMonth = Dropdown("BirthMonth", 12, () => parameter.birthMonth, v => parameter.birthMonth = v);
            ddBirthDay = Dropdown("BirthDay", 31, () => parameter.birthDay, v => parameter.birthDay = v);
        }

        private static readonly string[] Names = { "Aoi", "Hana", "Mio", "Rin", "Sora", "Yui" };

        /// <summary>A dropdown of the numbers 1 to count.</summary>
        private Dropdown Dropdown(string name, int count, System.Func<int> read, System.Action<int> write)
        {
            var dropdown = new GameObject(name, transform).AddComponent<Dropdown>();
            dropdown.options = Enumerable.Range(1, count).Select(i => new Dropdown.OptionData(i.ToString())).ToList();
            dropdown.onValueChanged.AddListener(v => write(v + 1));
            dropdowns.Add((dropdown, read));
            return dropdown;
        }

        private readonly List<(Dropdown dropdown, System.Func<int> read)> dropdowns = new List<(Dropdown, System.Func<int>)>();

        public override void UpdateCustomUI()
        {
            base.UpdateCustomUI();
            inpName.m_Text = parameter.fullname;
            foreach (var (dropdown, read) in dropdowns)
                dropdown.m_Value = read() - 1;
        }
    }

    public class CvsO_Type : CvsBase
    {
        public static CvsO_Type Instance => Singleton<CvsO_Type>.Instance;

        public Toggle[] tglType = new Toggle[0];

        public override void Build()
        {
            var group = new GameObject("TypeGroup", transform).AddComponent<ToggleGroup>();
            tglType = Enumerable.Range(0, 3).Select(i => Toggle("Type" + i, () => parameter.personality == i, v => { if (v) parameter.personality = i; }, group)).ToArray();
        }
    }

    public class CvsO_Status : CvsBase
    {
        public static CvsO_Status Instance => Singleton<CvsO_Status>.Instance;

        public Toggle[] tglType01 = new Toggle[0];
        public Toggle[] tglType02 = new Toggle[0];
        public Toggle[] tglType03 = new Toggle[0];

        public override void Build()
        {
            tglType01 = Status(0);
            tglType02 = Status(1);
            tglType03 = Status(2);
        }

        private Toggle[] Status(int no)
        {
            var group = new GameObject("StatusGroup" + no, transform).AddComponent<ToggleGroup>();
            return Enumerable.Range(0, 3).Select(i => Toggle($"Status{no}_{i}", () => parameter.status[no] == i, v => { if (v) parameter.status[no] = i; }, group)).ToArray();
        }
    }

    /// <summary>The fusion screen: its action mixes another made-up character's face in.</summary>
    public class CvsO_Fusion : CvsBase
    {
        public Button btnFusion;
        public Button btnExit;

        public override void Build()
        {
            btnFusion = Button("Fusion", Fuse);
            btnExit = Button("Exit", () => MakerScene.Show(this, false));
        }

        /// <summary>Mixes a made-up character's face into the character's.</summary>
        private void Fuse()
        {
            var other = new ChaFileFace { headId = 2, skinId = 21, moleId = 2, lipId = 1 };
            face.headId = (face.headId + other.headId + 1) / 2;
            face.moleId = (face.moleId + other.moleId + 1) / 2;
            face.lipId = (face.lipId + other.lipId + 1) / 2;
            for (int i = 0; i < face.shapeValueFace.Length; i++)
                face.shapeValueFace[i] = (face.shapeValueFace[i] + 0.8f) / 2f;
            chaCtrl.Reload(true, false, true, true);
            CustomBase.Instance.updateCustomUI = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Start() { }
    }

    /// <summary>The other menu's panel; its fusion button opens the fusion screen.</summary>
    public class CvsO_SubmenuEx : MonoBehaviour
    {
        public Button btnFusion;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Start() { }
    }

    /// <summary>The body menu's panel with the futanari toggle.</summary>
    public class CvsB_SubmenuEx : MonoBehaviour
    {
        public static CvsB_SubmenuEx Instance => Singleton<CvsB_SubmenuEx>.Instance;

        public Toggle tglFutanari;
    }

    /// <summary>The hair menu's panel with the shader type toggles.</summary>
    public class CvsH_SubmenuEx : MonoBehaviour
    {
        public static CvsH_SubmenuEx Instance => Singleton<CvsH_SubmenuEx>.Instance;

        public Toggle[] tglShaderType = new Toggle[0];
    }
}
