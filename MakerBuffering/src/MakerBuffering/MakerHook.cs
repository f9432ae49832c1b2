/*
 * Hooks the character maker's UI with Harmony so that each user edit is recorded through
 * MakerBufferingPlugin.AddBuffer as a buffer entry holding the value before and after the edit.
 * Most hooks come in prefix/postfix pairs: the prefix snapshots the current value into Harmony's
 * per-call __state (or into a static field when the edit spans several events, such as a drag or a
 * text edit), and the postfix reads the value again and adds a buffer only when the two differ.
 * PatchAll must run before any hook fires, because it gathers the controls that every hook matches
 * against and then applies the patches. UnpatchAll removes the patches and then drops that shared
 * state.
 */
using AIChara;
using CharaCustom;
using HarmonyLib;
using Illusion.Component.UI;
using Illusion.Component.UI.ColorPicker;
using MakerBuffering.Buffers;
using MakerBuffering.Buffers.Base;
using MakerBuffering.Buffers.Info;
using MakerBuffering.Buffers.Wrapper;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MakerBuffering
{
	public static class MakerHook
	{
		/// <summary>
		/// One Harmony instance applies every patch in this class and later removes only those
		/// patches through UnpatchSelf.
		/// </summary>
		private static readonly Harmony harmony = new Harmony("SolmeRix.MakerBuffering.MakerHook");

		/// <summary>
		/// Kept so that a press on a copy button can be routed to CvsA_Copy_Postfix with the same
		/// instance that CopyAccessory runs on.
		/// </summary>
		private static CvsA_Copy cvsA_Copy;
		/// <summary>
		/// Groups whose toggles are recorded as a switch from the previously active toggle to the
		/// newly chosen one. This covers the fixed groups plus every loaded group whose name ends
		/// in "(MakerAPI)".
		/// </summary>
		private static ToggleGroup[] toggleGroups;
		/// <summary>
		/// Accessory position, rotation and scale inputs, in acCorrect order, followed by the
		/// textbox inputs. Button_Press_Prefix indexes into this array by button index divided by
		/// three.
		/// </summary>
		private static InputField[] inputs;
		/// <summary>
		/// Accessory step and reset buttons, ordered so that each run of three lines up with one
		/// entry of inputs.
		/// </summary>
		private static Button[] buttons;
		/// <summary>
		/// Color picker sliders whose drags are recorded as a ColorBuffer of the sample color, not
		/// as a slider value.
		/// </summary>
		private static Slider[] sliders;
		private static Dropdown[] dropdowns;
		private static Button[] skinColorPresetButtons;
		private static Button[] hairColorPresetButtons;
		private static Button[] acsCopyButtons;
		/// <summary>
		/// Slider sets that do not depend on the hair bundles currently shown; sliderSets is
		/// rebuilt from this array each time the hair draw settings change.
		/// </summary>
		private static ISliderSet[] sliderSetsBase;
		/// <summary>
		/// Slider sets matched by the slider, button and input hooks; the hair hook recomputes this
		/// array on every call.
		/// </summary>
		private static ISliderSet[] sliderSets;
		/// <summary>
		/// Toggles that are recorded on their own on/off state; toggles adds the per-bundle
		/// no-shake toggles to these.
		/// </summary>
		private static Toggle[] togglesBase;
		private static Toggle[] toggles;
		private static Textbox[] textboxes;
		private static UI_ButtonEx addOne;
		private static UI_ButtonEx addTen;

		/// <summary>
		/// True only while an ObservableScrollTrigger is handling a wheel event. It lets
		/// Slider_Set_Prefix record changes made with the wheel, which no pointer-down/up pair
		/// surrounds.
		/// </summary>
		private static bool sliderControlWheel;
		/// <summary>
		/// Snapshot taken at pointer-down on a slider set's slider and consumed at pointer-up. At
		/// most one of this field and colorSliderInfo is set by a single pointer-down.
		/// </summary>
		private static SliderSetInfo sliderSetInfo;
		private static ColorSliderInfo colorSliderInfo;
		/// <summary>
		/// The last selection of each controller in SscInfo.ssc, by index. OnValueChange falls back
		/// to it when SelectInfoClear has already emptied a controller's selection.
		/// </summary>
		private static CustomSelectScrollController.ScrollData[] previousSelect;
		/// <summary>
		/// Sample color captured at pointer-down on an Info checker; stays non-null until the
		/// matching pointer-up records and clears it.
		/// </summary>
		private static Color? previousColor;
		/// <summary>
		/// Text of the input at the moment it first gained a caret. It stays set until SendOnSubmit
		/// clears it, so later caret changes do not overwrite the value from before the edit.
		/// </summary>
		private static string previousText;
		/// <summary>
		/// Whole-character snapshot taken when the fusion screen opens; it is compared with a new
		/// snapshot on exit.
		/// </summary>
		private static byte[] previousFusion;

		/// <summary>
		/// The index (0 to 5) of the main menu that is open, or -1 when none is.
		/// </summary>
		internal static int menuNo => Array.FindIndex(Singleton<CustomBase>.Instance.customCtrl.cvsA_Slot.mainMenu.items, x => x.tglItem.isOn);

		/// <summary>
		/// Must run before the patches are applied, because every hook reads the arrays filled
		/// here; the Harmony patching is therefore the last step.
		/// </summary>
		public static void PatchAll()
		{
			// These are initialized first because SscInfo's canvas references are read throughout
			// the collection below.
			BufferBase.Initialize();
			SscInfo.Initialize();

			var cvsB_SubmenuEx = CvsB_SubmenuEx.Instance;
			var cvsH_SubmenuEx = CvsH_SubmenuEx.Instance;
			cvsA_Copy = CvsA_Copy.Instance;
			var cvsO_Chara = CvsO_Chara.Instance;
			var cvsO_Type = CvsO_Type.Instance;
			var cvsO_Status = CvsO_Status.Instance;
			// The first element of each toggle array is used only to reach the shared ToggleGroup.
			// Objects found with FindObjectsOfTypeAll are filtered by scene.isLoaded so that
			// assets that are not placed in a loaded scene are skipped.
			toggleGroups = new ToggleGroup[] {
				cvsH_SubmenuEx.tglShaderType[0].group,
				SscInfo.cvsA_Slot.tglParent[0].group,
				cvsO_Type.tglType[0].group,
				cvsO_Status.tglType01[0].group,
				cvsO_Status.tglType02[0].group,
				cvsO_Status.tglType03[0].group
			}.Concat(from x in Resources.FindObjectsOfTypeAll<ToggleGroup>()
					 where x.gameObject.scene.isLoaded && x.name.EndsWith("(MakerAPI)")
					 select x).ToArray();

			// Layout elements whose names end in "(MakerAPI)" are searched once here and reused
			// below for textboxes, dropdowns and slider sets.
			var layouts = (from x in Resources.FindObjectsOfTypeAll<LayoutElement>()
						   where x.gameObject.scene.isLoaded && x.name.EndsWith("(MakerAPI)")
						   select x).ToArray();

			// The name field acts as both the textbox and its input, with the random button as the
			// trigger. Layouts that Textbox.Instantiate rejects with null are dropped.
			textboxes = new Textbox[] {
				new Textbox(cvsO_Chara.inpName, cvsO_Chara.inpName, cvsO_Chara.btnRandom)
			}.Concat(from x in layouts
					 select Textbox.Instantiate(x) into x
					 where x != null
					 select x).ToArray();

			var acCorrect = SscInfo.cvsA_Slot.acCorrect;
			// Inputs are flattened per accessory correction set as position, then rotation, then
			// scale. The textbox inputs follow, so indexes from the correction buttons come first.
			inputs = (from x in acCorrect
					  from xx in x.inpPos.Concat(x.inpRot).Concat(x.inpScl)
					  select xx).Concat(from x in textboxes
										select x.input).ToArray();
			// Step buttons get slots idx + idx/2 and reset buttons get slots idx*3 + 2, so sorting
			// interleaves them. For example, step buttons 0..5 take 0,1,3,4,6,7 and resets 0..2
			// take 2,5,8, giving step,step,reset per axis. The position, rotation and scale runs
			// are concatenated in that order.
			buttons = (from correct in acCorrect
					   from e in correct.btnPos.Select((btn, idx) => new { btn, idx = idx + idx / 2 })
								  .Concat(correct.btnPosReset.Select((btn, idx) => new { btn, idx = idx * 3 + 2 }))
								  .OrderBy(pair => pair.idx).Select(pair => pair.btn)
								  .Concat(correct.btnRot.Select((btn, idx) => new { btn, idx = idx + idx / 2 })
								  .Concat(correct.btnRotReset.Select((btn, idx) => new { btn, idx = idx * 3 + 2 }))
								  .OrderBy(pair => pair.idx).Select(pair => pair.btn))
								  .Concat(correct.btnScl.Select((btn, idx) => new { btn, idx = idx + idx / 2 })
								  .Concat(correct.btnSclReset.Select((btn, idx) => new { btn, idx = idx * 3 + 2 }))
								  .OrderBy(pair => pair.idx).Select(pair => pair.btn))
					   select e).ToArray();

			var customBase = CustomBase.Instance;
			var colorCtrl = customBase.customColorCtrl;
			var pickerRect = colorCtrl.cmpPickerRect;
			var pickerSlider = colorCtrl.cmpPickerSliderI;
			// Both the rectangle picker's sliders and the RGBA sliders are included; any of them
			// changes the shared sample color.
			sliders = new Slider[] {
				pickerRect.slider,
				pickerRect.sliderA,
				pickerSlider.sliderR,
				pickerSlider.sliderG,
				pickerSlider.sliderB,
				pickerSlider.sliderA
			};

			// Birth month and day, plus the first Dropdown found under each "(MakerAPI)" layout;
			// layouts without one are skipped.
			dropdowns = new Dropdown[] {
				cvsO_Chara.ddBirthMonth,
				cvsO_Chara.ddBirthDay,
			}.Concat(from x in layouts
					 select x.GetComponentInChildren<Dropdown>() into x
					 where x != null
					 select x).ToArray();

			skinColorPresetButtons = (from x in SscInfo.cvsB_Skin.hcPreset.items
									  select x.button).ToArray();
			hairColorPresetButtons = (from x in SscInfo.cvsH_Hair.hcPreset.items
									  select x.button).ToArray();

			acsCopyButtons = new Button[] {
				cvsA_Copy.btnCopy01,
				cvsA_Copy.btnCopy02,
				cvsA_Copy.btnRevLR01,
				cvsA_Copy.btnRevLR02,
				cvsA_Copy.btnRevTB01,
				cvsA_Copy.btnRevTB02,
			};

			// Fixed toggles whose own on/off value is recorded, plus every loaded "(MakerAPI)"
			// toggle.
			togglesBase = new Toggle[] {
				customBase.tglEyesSameSetting,
				cvsB_SubmenuEx.tglFutanari,
				customBase.tglHairSameSetting,
				customBase.tglHairAutoSetting,
				customBase.tglHairControlTogether,
				SscInfo.cvsA_Slot.tglNoShake,
			}.Concat(from x in Resources.FindObjectsOfTypeAll<Toggle>()
					 where x.gameObject.scene.isLoaded && x.name.EndsWith("(MakerAPI)")
					 select x).ToArray();

			// All loaded slider sets except the hair bundle move/rotate sets, each wrapped as an
			// ISliderSet, plus MakerAPI slider sets that can be built from the layouts. The bundle
			// sets are excluded here because the hair postfix appends the current ones.
			sliderSetsBase = (from x in Resources.FindObjectsOfTypeAll<CustomSliderSet>()
							  where x.gameObject.scene.isLoaded
							  select x).Except(
							  SscInfo.cvsH_Hair.lstHairBundleSet.SelectMany(x => new CustomSliderSet[][] {
								  x.ssMove,
								  x.ssRot
							  }).SelectMany(x => x))
							  .Select(x => (ISliderSet)new SliderSetWrapper(x))
							  .Concat(from x in layouts
									  select SliderSetMakerAPI.Instantiate(x) into x
									  where x != null
									  select x).ToArray();

			// Called once by hand so that sliderSets and toggles are non-null before the game
			// first calls SetDrawSettingByHair.
			CvsH_Hair_SetDrawSettingByHair_Postfix(SscInfo.cvsH_Hair);

			// One slot for each scroll controller, filled lazily by the SelectInfoClear and
			// OnValueChange prefixes.
			previousSelect = new CustomSelectScrollController.ScrollData[SscInfo.Length];

			// Find returns null if the path is missing, and the null-conditional keeps addOne and
			// addTen null. A null field never equals a pressed button, so no add buffer is
			// recorded for it.
			addOne = GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu/SubMenuAccessory/Scroll View/Viewport/Content/Category/CategoryTop/AddButtons/AddOne")?.GetComponent<UI_ButtonEx>();
			addTen = GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu/SubMenuAccessory/Scroll View/Viewport/Content/Category/CategoryTop/AddButtons/AddTen")?.GetComponent<UI_ButtonEx>();

			harmony.PatchAll(typeof(MakerHook));
		}

		/// <summary>
		/// Patches are removed before the shared state is cleared, so no hook can run against
		/// nulled arrays.
		/// </summary>
		public static void UnpatchAll()
		{
			harmony.UnpatchSelf();

			BufferBase.Free();
			SscInfo.Free();

			cvsA_Copy = null;
			toggleGroups = null;
			inputs = null;
			buttons = null;
			sliders = null;
			dropdowns = null;
			skinColorPresetButtons = null;
			hairColorPresetButtons = null;
			acsCopyButtons = null;
			sliderSetsBase = null;
			sliderSets = null;
			togglesBase = null;
			toggles = null;
			addOne = null;
			addTen = null;

			sliderControlWheel = false;
			sliderSetInfo = null;
			colorSliderInfo = null;
			previousSelect = null;
			previousColor = null;
			previousText = null;
			previousFusion = null;

			// The quick-save buffer belongs to this session's state, so it is dropped as well.
			MakerBufferingPlugin.QuickSaveBuffer = null;
		}

		/// <summary>
		/// After a character file is loaded through this overload, the recorded buffers no longer
		/// describe the loaded character and are cleared.
		/// </summary>
		[HarmonyPostfix]
		[HarmonyPatch(typeof(ChaFileControl), "LoadFileLimited", new Type[] {
			typeof(string),
			typeof(byte),
			typeof(bool),
			typeof(bool),
			typeof(bool),
			typeof(bool),
			typeof(bool)
		})]
		private static void ChaFileControl_LoadFileLimited() => MakerBufferingPlugin.ClearBuffer();

		/// <summary>
		/// Rebuilds sliderSets and toggles from the hair bundles that are shown now. The wrappers
		/// for the base sets are reused, and the bundle sets are wrapped anew on each call.
		/// </summary>
		[HarmonyPostfix]
		[HarmonyPatch(typeof(CvsH_Hair), "SetDrawSettingByHair")]
		private static void CvsH_Hair_SetDrawSettingByHair_Postfix(CvsH_Hair __instance)
		{
			sliderSets = sliderSetsBase.Concat(from x in __instance.lstHairBundleSet
											   from xx in x.ssMove.Concat(x.ssRot)
											   select new SliderSetWrapper(xx)).ToArray();
			toggles = togglesBase.Concat(from x in __instance.lstHairBundleSet
										 select x.tglNoShake).ToArray();
		}

		/// <summary>
		/// Runs before the selection is cleared, to keep the last real selection of a tracked
		/// controller in previousSelect. Controllers not found in SscInfo.ssc are ignored.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(CustomSelectScrollController), "SelectInfoClear", new Type[] { })]
		private static void CustomSelectScrollController_SelectInfoClear_Prefix(CustomSelectScrollController __instance)
		{
			void StoreSelectInfo()
			{
				var selectInfo = __instance.selectInfo;
				if (selectInfo != null)
				{
					var idx = Array.IndexOf(SscInfo.ssc, __instance);
					if (idx >= 0)
					{
						previousSelect[idx] = selectInfo;
					}
				}
			}

			StoreSelectInfo();
		}

		/// <summary>
		/// Captures the current selection only when buffering is allowed, an item is being turned
		/// on, and that item is not the one already selected. Deselect events and reselecting the
		/// same item therefore produce no state and no buffer.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(CustomSelectScrollController), "OnValueChange", new Type[] {
			typeof(CustomSelectScrollController.ScrollData),
			typeof(bool)
		})]
		private static void CustomSelectScrollController_OnValueChange_Prefix(
			CustomSelectScrollController __instance,
			CustomSelectScrollController.ScrollData _data, bool _isOn,
			ref object __state)
		{
			object state = null;

			bool Filter()
			{
				if (MakerBufferingPlugin.CanBuffering && _isOn)
				{
					if (!__instance.IsNowSelectInfo(_data?.info))
					{
						void StoreSelectInfo()
						{
							var selectInfo = __instance.selectInfo;
							if (selectInfo != null)
							{
								var idx = Array.IndexOf(SscInfo.ssc, __instance);
								if (idx >= 0)
								{
									previousSelect[idx] = selectInfo;
								}
							}
							else
							{
								// A null selectInfo means the controller was cleared earlier; the
								// selection saved by the SelectInfoClear prefix stands in as the
								// previous value, and with none saved nothing is recorded.
								var idx = Array.IndexOf(SscInfo.ssc, __instance);
								if (idx < 0)
								{
									return;
								}
								selectInfo = previousSelect[idx];
								if (selectInfo == null)
								{
									return;
								}
							}

							// The face type and accessory controllers need their own info types;
							// every other controller uses the generic SelectScrollInfo.
							if (__instance == SscInfo.cvsF_FaceType.sscFaceType)
							{
								state = new FaceTypeInfo(selectInfo);
							}
							else if (__instance == CustomBase.Instance.customCtrl.cvsA_Slot.sscAcs)
							{
								state = new AcsSelectInfo(selectInfo);
							}
							else
							{
								state = new SelectScrollInfo(selectInfo);
							}
						}

						StoreSelectInfo();
					}
				}
				return true;
			}

			Filter();

			// __state is assigned only when a snapshot was made, so the postfix's switch sees null
			// and does nothing otherwise.
			if (state != null)
			{
				__state = state;
			}
		}

		[HarmonyPostfix]
		[HarmonyPatch(typeof(CustomSelectScrollController), "OnValueChange", new Type[] {
			typeof(CustomSelectScrollController.ScrollData),
			typeof(bool)
		})]
		private static void CustomSelectScrollController_OnValueChange_Postfix(
			CustomSelectScrollController __instance,
			CustomSelectScrollController.ScrollData _data,
			object __state)
		{
			// A face type change is recorded only when the head id differs; other differences
			// between the two FaceTypeInfo values do not count.
			void AddFaceTypeBuffer(
				CustomSelectScrollController _,
				FaceTypeInfo faceType)
			{
				if (_data != null)
				{
					var faceTypeTo = new FaceTypeInfo(_data);
					if (faceType.headId != faceTypeTo.headId)
					{
						MakerBufferingPlugin.AddBuffer(new FaceTypeBuffer(
							SscInfo.cvsF_FaceType,
							faceType,
							faceTypeTo));
					}
				}
			}

			void AddAcsSelectBuffer(
				CustomSelectScrollController _,
				AcsSelectInfo acsSelect)
			{
				if (_data != null)
				{
					var acsSelectTo = new AcsSelectInfo(_data);
					if (!acsSelect.Equals(acsSelectTo))
					{
						MakerBufferingPlugin.AddBuffer(new AcsSelectBuffer(
							__instance,
							acsSelect,
							acsSelectTo));
					}
				}
			}

			// The type captured by the prefix selects the buffer kind. A null _data, meaning no
			// target item, records nothing in every branch.
			void Filter()
			{
				switch (__state)
				{
					case SelectScrollInfo selectScroll:
						if (_data != null)
						{
							var selectScrollTo = new SelectScrollInfo(_data);
							if (!selectScroll.Equals(selectScrollTo))
							{
								MakerBufferingPlugin.AddBuffer(new SelectScrollBuffer(
									__instance,
									selectScroll,
									selectScrollTo));
							}
						}
						break;

					case FaceTypeInfo faceType:
						AddFaceTypeBuffer(__instance, faceType);
						break;

					case AcsSelectInfo acsSelect:
						AddAcsSelectBuffer(__instance, acsSelect);
						break;
				}
			}

			Filter();
		}

		/// <summary>
		/// A left press on a slider starts a drag snapshot. Slider sets are checked first and take
		/// precedence; otherwise, if the slider is a color picker slider, the sample color is
		/// captured.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(Selectable), "OnPointerDown", new Type[] {
			typeof(PointerEventData)
		})]
		private static void Selectable_OnPointerDown(Selectable __instance, PointerEventData eventData)
		{
			void Filter()
			{
				if (MakerBufferingPlugin.CanBuffering && __instance is Slider slider &&
					eventData.button == PointerEventData.InputButton.Left)
				{
					var sliderSet = (from x in sliderSets
									 where x.slider == slider
									 select x).FirstOrDefault();
					if (sliderSet != null)
					{
						sliderSetInfo = new SliderSetInfo(sliderSet, slider.value);
					}
					else if (sliders.Contains(slider))
					{
						colorSliderInfo = new ColorSliderInfo(slider, CustomBase.Instance.customColorCtrl.sampleColor.image.color);
					}
				}
			}

			Filter();
		}

		/// <summary>
		/// Ends a drag begun in Selectable_OnPointerDown. The snapshot is cleared on any
		/// pointer-up, but a buffer is added only for a left release on the slider whose set was
		/// captured.
		/// </summary>
		[HarmonyPostfix]
		[HarmonyPatch(typeof(Selectable), "OnPointerUp", new Type[] {
			typeof(PointerEventData)
		})]
		private static void Selectable_OnPointerUp(Selectable __instance, PointerEventData eventData)
		{
			if (sliderSetInfo != null)
			{
				if (__instance is Slider && eventData.button == PointerEventData.InputButton.Left &&
					sliderSets.FirstOrDefault(x => x.slider == __instance) == sliderSetInfo.sliderSet)
				{
					Slider_Set_Postfix(sliderSetInfo);
				}
				// Returning here means a pending colorSliderInfo is not looked at in the same
				// pointer-up.
				sliderSetInfo = null;
				return;
			}

			if (colorSliderInfo != null)
			{
				// The color is compared as the sample color after the release, against the one at
				// press time; releasing without changing it adds nothing.
				void StoreColorInfo()
				{
					if (__instance is Slider slider &&
						eventData.button == PointerEventData.InputButton.Left &&
						slider == colorSliderInfo.slider)
					{
						var colorCtrl = CustomBase.Instance.customColorCtrl;
						var previous = colorSliderInfo.previousColor;
						var current = colorCtrl.sampleColor.image.color;
						if (previous != current)
						{
							MakerBufferingPlugin.AddBuffer(new ColorBuffer(
								colorCtrl.linkCustomColorSet,
								previous,
								current));
						}
					}
					colorSliderInfo = null;
				}
				StoreColorInfo();
			}
		}

		/// <summary>
		/// Set before the scroll handler runs and reset after it, so only Slider.Set calls made
		/// during the handler count as wheel changes.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(UniRx.Triggers.ObservableScrollTrigger), "UnityEngine.EventSystems.IScrollHandler.OnScroll", new Type[] {
			typeof(UnityEngine.EventSystems.PointerEventData)
		})]
		private static void ObservableScrollTrigger_OnScroll_Prefix() => sliderControlWheel = true;

		[HarmonyPostfix]
		[HarmonyPatch(typeof(UniRx.Triggers.ObservableScrollTrigger), "UnityEngine.EventSystems.IScrollHandler.OnScroll", new Type[] {
			typeof(UnityEngine.EventSystems.PointerEventData)
		})]
		private static void ObservableScrollTrigger_OnScroll_Postfix() => sliderControlWheel = false;

		/// <summary>
		/// Only wheel-driven changes are captured here; drags, button steps and typed input are
		/// captured by their own hooks. Calls that would not change the clamped value, such as
		/// setting 1.0 on a slider already at its maximum of 1.0, are skipped.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(Slider), "Set", new Type[] {
			typeof(float),
			typeof(bool)
		})]
		private static void Slider_Set_Prefix(Slider __instance, float input, ref SliderSetInfo __state)
		{
			if (sliderControlWheel && MakerBufferingPlugin.CanBuffering && __instance.ClampValue(input) != __instance.m_Value)
			{
				var sliderSet = (from x in sliderSets
								 where x.slider == __instance
								 select x).FirstOrDefault();
				if (sliderSet != null)
				{
					__state = new SliderSetInfo(sliderSet, __instance.value);
				}
			}
		}

		/// <summary>
		/// Shared by the wheel, drag, button and input paths: it compares the captured value with
		/// the slider's current value and adds a SliderSetBuffer only if they differ.
		/// </summary>
		[HarmonyPostfix]
		[HarmonyPatch(typeof(Slider), "Set", new Type[] {
			typeof(float),
			typeof(bool)
		})]
		private static void Slider_Set_Postfix(SliderSetInfo __state)
		{
			if (__state != null)
			{
				var previous = __state.previousValue;
				var current = __state.sliderSet.slider.value;
				if (previous != current)
				{
					MakerBufferingPlugin.AddBuffer(new SliderSetBuffer(__state.sliderSet, previous, current));
				}
			}
		}

		/// <summary>
		/// Tracked standalone toggles keep themselves as state. A grouped toggle is captured only
		/// when it is off and about to be turned on; the state is then the group's currently active
		/// toggle, or null if none is active, which records nothing.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(Toggle), "InternalToggle", new Type[] { })]
		private static void Toggle_InternalToggle_Prefix(Toggle __instance, ref object __state)
		{
			if (MakerBufferingPlugin.CanBuffering && __instance.IsActive() && __instance.IsInteractable())
			{
				if (toggles.Contains(__instance))
				{
					__state = __instance;
				}
				else if (!__instance.isOn)
				{
					var group = __instance.group;
					if (toggleGroups.Contains(group))
					{
						__state = group.ActiveToggles().FirstOrDefault();
					}
					else if (CustomBase.Instance.customCtrl.cvsA_Slot.tglType.Contains(__instance))
					{
						// Accessory type toggles store an AcsTypeInfo built from the currently
						// active toggle in their group, instead of the toggle itself.
						__state = new AcsTypeInfo(__instance.group.ActiveToggles().FirstOrDefault());
					}
				}
			}
		}

		[HarmonyPostfix]
		[HarmonyPatch(typeof(Toggle), "InternalToggle", new Type[] { })]
		private static void Toggle_InternalToggle_Postfix(Toggle __instance, object __state)
		{
			// A toggle equal to the one clicked is a standalone toggle and is recorded with its
			// new isOn. A different toggle is the previously active member of a group, so the
			// switch from it to the clicked one is recorded.
			switch (__state)
			{
				case Toggle toggle:
					MakerBufferingPlugin.AddBuffer(toggle != __instance ?
						(IBuffer)new ToggleGroupBuffer(toggle, __instance) :
						new ToggleBuffer(__instance, __instance.isOn));
					break;

				case AcsTypeInfo prevAcsType:
					MakerBufferingPlugin.AddBuffer(new AcsTypeBuffer(
						prevAcsType,
						new AcsTypeInfo(__instance)));
					break;
			}
		}

		/// <summary>
		/// Takes the snapshot when a tracked input first shows its caret. The previousText == null
		/// check keeps the text from before the edit while the caret blinks or is re-activated.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(InputField), "SetCaretActive", new Type[] { })]
		private static void InputField_SetCaretActive_Prefix(InputField __instance)
		{
			if (MakerBufferingPlugin.CanBuffering && previousText == null &&
				__instance.m_AllowInput && inputs.Contains(__instance))
			{
				previousText = __instance.m_Text;
			}
		}

		/// <summary>
		/// Inputs bound to a slider set are recorded as a slider change, not as text. For these,
		/// the slider value is captured before the submitted text is applied.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(InputField), "SendOnSubmit", new Type[] { })]
		private static void InputField_SendOnSubmit_Prefix(InputField __instance, ref SliderSetInfo __state)
		{
			if (MakerBufferingPlugin.CanBuffering)
			{
				var sliderSet = (from x in sliderSets
								 where x.input == __instance
								 select x).FirstOrDefault();
				if (sliderSet != null)
				{
					__state = new SliderSetInfo(sliderSet, sliderSet.slider.value);
				}
			}
		}

		[HarmonyPostfix]
		[HarmonyPatch(typeof(InputField), "SendOnSubmit", new Type[] { })]
		private static void InputField_SendOnSubmit_Postfix(InputField __instance, SliderSetInfo __state)
		{
			if (__state != null)
			{
				if (__state.sliderSet.slider.value != __state.previousValue)
				{
					Slider_Set_Postfix(__state);
				}
			}
			else
			{
				// For plain inputs, the text from caret time is compared with the submitted text.
				// previousText is cleared in this branch even when nothing is recorded, so the
				// next edit takes a new snapshot.
				if (MakerBufferingPlugin.CanBuffering)
				{
					var prev = previousText;
					if (prev != null)
					{
						var next = __instance.m_Text;
						if (next != null && prev != next)
						{
							MakerBufferingPlugin.AddBuffer(new InputBuffer(__instance, prev, next));
						}
					}
				}
				previousText = null;
			}
		}

		/// <summary>
		/// Each check returns after the first match, so the order decides which snapshot a button
		/// gets: slider set buttons, accessory correction buttons, skin presets, hair presets and
		/// reset, clothes color reset, accessory slot buttons, copy buttons, and textbox buttons.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(Button), "Press", new Type[] { })]
		private static void Button_Press_Prefix(Button __instance, ref object __state)
		{
			if (MakerBufferingPlugin.CanBuffering && __instance.IsActive() && __instance.IsInteractable())
			{
				var sliderSet = sliderSets.FirstOrDefault(set => set.button == __instance);
				if (sliderSet != null)
				{
					__state = new SliderSetInfo(sliderSet, sliderSet.slider.value);
					return;
				}

				switch (Array.IndexOf(buttons, __instance))
				{
					// The button's index divided by three selects its input. For example, button 4
					// (the first step button of the second axis) maps to inputs[1].
					case var i when i >= 0:
						__state = new InputInfo(inputs[i / 3], inputs[i / 3].text);
						return;

					case var _ when skinColorPresetButtons.Contains(__instance):
						__state = CustomBase.Instance.chaCtrl.fileBody.skinColor;
						return;
				}

				var customCtrl = CustomBase.Instance.customCtrl;
				// The switch only binds the hair canvas to a name for the guarded cases.
				switch (customCtrl.cvsH_Hair)
				{
					case var cvsH_Hair when hairColorPresetButtons.Contains(__instance):
						var partsInfo = cvsH_Hair.hair.parts[cvsH_Hair.SNo];
						__state = new CustomHairColorPreset.HairColorInfo()
						{
							topColor = partsInfo.topColor,
							baseColor = partsInfo.baseColor,
							underColor = partsInfo.underColor,
							specular = partsInfo.specular,
							metallic = partsInfo.metallic,
							smoothness = partsInfo.smoothness
						};
						return;

					case var cvsH_Hair when cvsH_Hair.btnCorrectAllReset == __instance:
						var hairCorrect = new HairCorrectInfo(cvsH_Hair);
						// A HairCorrectInfo without a bundle dictionary gives no state, so the
						// reset is not recorded.
						if (hairCorrect.dictBundle != null)
						{
							__state = hairCorrect;
						}
						return;
				}

				switch (SscInfo.cvsC_Clothes)
				{
					case var cvsC_Clothes when cvsC_Clothes.btnColorAllReset == __instance:
						__state = new ClothesColorInfo(cvsC_Clothes);
						return;
				}

				switch (customCtrl.cvsA_Slot)
				{
					case var cvsA_Slot when cvsA_Slot.btnDefaultColor == __instance:
						__state = new AcsColorInfo();
						return;

					case var cvsA_Slot when cvsA_Slot.btnGetHairColor.Contains(__instance):
						__state = new AcsHairColorInfo();
						return;

					case var cvsA_Slot when cvsA_Slot.btnDefaultParent == __instance:
						__state = new AcsParentInfo(cvsA_Slot);
						return;

					case var cvsA_Slot when cvsA_Slot.acCorrect.FirstOrDefault(x => x.btnAllReset == __instance) is CustomAcsCorrectSet cacs:
						__state = new AcsCorrectInfo(cacs);
						return;
				}

				if (acsCopyButtons.Contains(__instance))
				{
					__state = new AcsCopyInfo();
					return;
				}

				if (textboxes.FirstOrDefault(x => x.button == __instance) is Textbox textbox)
				{
					__state = new TextboxInfo(textbox);
				}
			}
		}

		/// <summary>
		/// Each branch rebuilds the same kind of snapshot after the press and adds a buffer only
		/// when it differs from the one taken by the prefix.
		/// </summary>
		[HarmonyPostfix]
		[HarmonyPatch(typeof(Button), "Press", new Type[] { })]
		private static void Button_Press_Postfix(Button __instance, object __state)
		{
			switch (__state)
			{
				case SliderSetInfo sliderSet:
					Slider_Set_Postfix(sliderSet);
					break;

				case InputInfo input:
					if (input.previousText != input.input.m_Text)
					{
						MakerBufferingPlugin.AddBuffer(new InputBuffer(
							input.input,
							input.previousText,
							input.input.m_Text));
					}
					break;

				case Color skinColor:
					var skinColorTo = CustomBase.Instance.chaCtrl.fileBody.skinColor;
					if (skinColor != skinColorTo)
					{
						MakerBufferingPlugin.AddBuffer(new SkinColorBuffer(
							SscInfo.cvsB_Skin.hcPreset.onClick,
							skinColor,
							skinColorTo));
					}
					break;

				case CustomHairColorPreset.HairColorInfo hairColor:
					var cvsH_Hair = CustomBase.Instance.customCtrl.cvsH_Hair;
					// The hair part is looked up again through SNo after the press, so the
					// comparison uses the part selected at that time.
					var partsInfo = cvsH_Hair.hair.parts[cvsH_Hair.SNo];
					var hairColorTo = new CustomHairColorPreset.HairColorInfo()
					{
						topColor = partsInfo.topColor,
						baseColor = partsInfo.baseColor,
						underColor = partsInfo.underColor,
						specular = partsInfo.specular,
						metallic = partsInfo.metallic,
						smoothness = partsInfo.smoothness
					};
					if (hairColor.topColor != hairColorTo.topColor ||
						hairColor.baseColor != hairColorTo.baseColor ||
						hairColor.underColor != hairColorTo.underColor ||
						hairColor.specular != hairColorTo.specular ||
						hairColor.metallic != hairColorTo.metallic ||
						hairColor.smoothness != hairColorTo.smoothness)
					{
						MakerBufferingPlugin.AddBuffer(new HairColorBuffer(
							cvsH_Hair.hcPreset.onClick,
							hairColor,
							hairColorTo));
					}
					break;

				case HairCorrectInfo hairCorrect:
					var hairCorrectTo = new HairCorrectInfo(CustomBase.Instance.customCtrl.cvsH_Hair);
					if (!hairCorrect.Equals(hairCorrectTo))
					{
						MakerBufferingPlugin.AddBuffer(new HairCorrectBuffer(hairCorrect, hairCorrectTo));
					}
					break;

				case ClothesColorInfo clothesColor:
					var clothesColorTo = new ClothesColorInfo(SscInfo.cvsC_Clothes);
					if (!clothesColor.Equals(clothesColorTo))
					{
						MakerBufferingPlugin.AddBuffer(new ClothesColorBuffer(
							SscInfo.cvsC_Clothes,
							clothesColor,
							clothesColorTo));
					}
					break;

				case AcsColorInfo acsColor:
					var acsColorTo = new AcsColorInfo();
					if (!acsColor.Equals(acsColorTo))
					{
						MakerBufferingPlugin.AddBuffer(new AcsColorBuffer(acsColor, acsColorTo));
					}
					break;

				case AcsHairColorInfo acsHairColor:
					var acsHairColorTo = new AcsHairColorInfo();
					if (!acsHairColor.Equals(acsHairColorTo))
					{
						MakerBufferingPlugin.AddBuffer(new AcsHairColorBuffer(acsHairColor, acsHairColorTo));
					}
					break;

				case AcsParentInfo acsParent:
					var acsParentTo = new AcsParentInfo(CustomBase.Instance.customCtrl.cvsA_Slot);
					if (!acsParent.Equals(acsParentTo))
					{
						MakerBufferingPlugin.AddBuffer(new AcsParentBuffer(acsParent, acsParentTo));
					}
					break;

				case AcsCorrectInfo acsCorrect:
					// The correction set is found again from the pressed button; if none matches,
					// nothing is recorded.
					if (CustomBase.Instance.customCtrl.cvsA_Slot.acCorrect.FirstOrDefault(x => x.btnAllReset == __instance) is CustomAcsCorrectSet cacs)
					{
						var acsCorrectTo = new AcsCorrectInfo(cacs);
						if (!acsCorrect.Equals(acsCorrectTo))
						{
							MakerBufferingPlugin.AddBuffer(new AcsCorrectBuffer(
								cacs,
								acsCorrect,
								acsCorrectTo));
						}
					}
					break;

				case AcsCopyInfo acsCopy:
					// Copy buttons reuse the CopyAccessory postfix with the stored canvas
					// instance, so both paths record an AcsCopyBuffer in the same way.
					CvsA_Copy_Postfix(cvsA_Copy, acsCopy);
					break;

				case TextboxInfo textbox:
					if (textbox.previousText != textbox.text)
					{
						MakerBufferingPlugin.AddBuffer(new InputBuffer(
							textbox.input,
							textbox.previousText,
							textbox.text));
					}
					break;

				// Buttons without captured state land here; the add-one and add-ten buttons are
				// recorded without a before/after comparison.
				default:
					if (__instance == addOne)
					{
						MakerBufferingPlugin.AddBuffer(new AcsAddOneBuffer());
					}
					else if (__instance == addTen)
					{
						MakerBufferingPlugin.AddBuffer(new AcsAddTenBuffer());
					}
					break;
			}
		}

		/// <summary>
		/// The previous index is captured only for tracked dropdowns; a null int? tells the postfix
		/// to do nothing.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(Dropdown), "OnSelectItem", new Type[] {
			typeof(Toggle)
		})]
		private static void Dropdown_OnSelectItem_Prefix(Dropdown __instance, ref int? __state)
		{
			if (MakerBufferingPlugin.CanBuffering && dropdowns.Contains(__instance))
			{
				__state = __instance.value;
			}
		}

		[HarmonyPostfix]
		[HarmonyPatch(typeof(Dropdown), "OnSelectItem", new Type[] {
			typeof(Toggle)
		})]
		private static void Dropdown_OnSelectItem_Postfix(Dropdown __instance, int? __state)
		{
			if (__state is int prev)
			{
				if (prev != __instance.value)
				{
					MakerBufferingPlugin.AddBuffer(new DropdownBuffer(__instance, prev, __instance.value));
				}
			}
		}

		/// <summary>
		/// When buffering is not allowed, __state is null and the postfix's pattern match fails, so
		/// nothing is recorded.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(UI_SampleColor), "UpdatePresetsColor", new Type[] {
			typeof(Color)
		})]
		private static void UI_SampleColor_UpdatePresetsColor_Prefix(UI_SampleColor __instance, ref Color? __state) =>
			__state = MakerBufferingPlugin.CanBuffering ? __instance.image.color : null as Color?;

		[HarmonyPostfix]
		[HarmonyPatch(typeof(UI_SampleColor), "UpdatePresetsColor", new Type[] {
			typeof(Color)
		})]
		private static void UI_SampleColor_UpdatePresetsColor_Postfix(UI_SampleColor __instance, Color? __state)
		{
			if (__state is Color prev)
			{
				var next = __instance.image.color;
				if (prev != next)
				{
					MakerBufferingPlugin.AddBuffer(new ColorBuffer(
						CustomBase.Instance.customColorCtrl.linkCustomColorSet,
						prev,
						next));
				}
			}
		}

		/// <summary>
		/// Only the first pointer-down on an Info checker is captured; previousColor stays set
		/// until the matching pointer-up.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(MouseButtonCheck), "OnPointerDown", new Type[] {
			typeof(PointerEventData)
		})]
		private static void MouseButtonCheck_OnPointerDown(MouseButtonCheck __instance)
		{
			if (MakerBufferingPlugin.CanBuffering)
			{
				if (previousColor == null)
				{
					if (__instance is Info && __instance.isOnPointerDown)
					{
						previousColor = CustomBase.Instance.customColorCtrl.sampleColor.image.color;
					}
				}
			}
		}

		/// <summary>
		/// A pending snapshot is cleared on any pointer-up of an Info checker. A ColorBuffer is
		/// added only when isOnPointerUp is set and the color has changed.
		/// </summary>
		[HarmonyPostfix]
		[HarmonyPatch(typeof(MouseButtonCheck), "OnPointerUp", new Type[] {
			typeof(PointerEventData)
		})]
		private static void MouseButtonCheck_OnPointerUp(MouseButtonCheck __instance)
		{
			if (__instance is Info)
			{
				if (previousColor is Color prev)
				{
					if (__instance.isOnPointerUp)
					{
						var customColorCtrl = CustomBase.Instance.customColorCtrl;
						var next = customColorCtrl.sampleColor.image.color;
						if (prev != next)
						{
							MakerBufferingPlugin.AddBuffer(new ColorBuffer(
								customColorCtrl.linkCustomColorSet,
								prev,
								next));
						}
					}
					previousColor = null;
				}
			}
		}

		/// <summary>
		/// The face preset and the mole and paint layout controllers each get their own snapshot;
		/// clicks on other push-scroll controllers capture nothing.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(CustomPushScrollController), "OnClick", new Type[] {
			typeof(CustomPushScrollController.ScrollData)
		})]
		private static void CustomPushScrollController_OnClick_Prefix(CustomPushScrollController __instance, ref object __state)
		{
			if (MakerBufferingPlugin.CanBuffering)
			{
				if (__instance == SscInfo.cvsF_FaceType.pscFacePreset)
				{
					__state = new FacePresetInfo();
				}
				else if (__instance == SscInfo.cvsF_Mole.pscMoleLayout)
				{
					// The four slider values are W, H, X and Y, and the postfix builds a Vector4
					// in the same order to compare against.
					__state = new MoleLayout(
						SscInfo.cvsF_Mole.ssMoleW.slider.value,
						SscInfo.cvsF_Mole.ssMoleH.slider.value,
						SscInfo.cvsF_Mole.ssMoleX.slider.value,
						SscInfo.cvsF_Mole.ssMoleY.slider.value);
				}
				else if (__instance == SscInfo.cvsF_MakeupPaint.pscPaintLayout)
				{
					__state = new PaintLayout(
						SscInfo.cvsF_MakeupPaint.ssPaintW.slider.value,
						SscInfo.cvsF_MakeupPaint.ssPaintH.slider.value,
						SscInfo.cvsF_MakeupPaint.ssPaintX.slider.value,
						SscInfo.cvsF_MakeupPaint.ssPaintY.slider.value);
				}
			}
		}

		[HarmonyPostfix]
		[HarmonyPatch(typeof(CustomPushScrollController), "OnClick", new Type[] {
			typeof(CustomPushScrollController.ScrollData)
		})]
		private static void CustomPushScrollController_OnClick_Postfix(CustomPushScrollController __instance, object __state)
		{
			switch (__state)
			{
				case FacePresetInfo facePreset:
					var facePresetTo = new FacePresetInfo();
					if (!facePreset.Equals(facePresetTo))
					{
						MakerBufferingPlugin.AddBuffer(new FacePresetBuffer(
							facePreset,
							facePresetTo));
					}
					break;

				case MoleLayout moleLayout:
					var moleLayoutTo = new Vector4(
						SscInfo.cvsF_Mole.ssMoleW.slider.value,
						SscInfo.cvsF_Mole.ssMoleH.slider.value,
						SscInfo.cvsF_Mole.ssMoleX.slider.value,
						SscInfo.cvsF_Mole.ssMoleY.slider.value);
					// Both layouts are compared as Vector4 values, with the captured one cast to
					// Vector4, in the same W, H, X, Y order.
					if ((Vector4)moleLayout != moleLayoutTo)
					{
						MakerBufferingPlugin.AddBuffer(new MoleLayoutBuffer(
							SscInfo.cvsF_Mole,
							(Vector4)moleLayout,
							moleLayoutTo));
					}
					break;

				case PaintLayout paintLayout:
					var paintLayoutTo = new Vector4(
						SscInfo.cvsF_MakeupPaint.ssPaintW.slider.value,
						SscInfo.cvsF_MakeupPaint.ssPaintH.slider.value,
						SscInfo.cvsF_MakeupPaint.ssPaintX.slider.value,
						SscInfo.cvsF_MakeupPaint.ssPaintY.slider.value);
					if ((Vector4)paintLayout != paintLayoutTo)
					{
						MakerBufferingPlugin.AddBuffer(new PaintLayoutBuffer(
							SscInfo.cvsF_MakeupPaint,
							(Vector4)paintLayout,
							paintLayoutTo));
					}
					break;
			}
		}

		/// <summary>
		/// A null state when buffering is not allowed makes the postfix skip the comparison.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(CvsA_Copy), "CopyAccessory", new Type[] { })]
		private static void CvsA_Copy_Prefix(ref AcsCopyInfo __state) =>
			__state = MakerBufferingPlugin.CanBuffering ? new AcsCopyInfo() : null;

		[HarmonyPostfix]
		[HarmonyPatch(typeof(CvsA_Copy), "CopyAccessory", new Type[] { })]
		private static void CvsA_Copy_Postfix(CvsA_Copy __instance, AcsCopyInfo __state)
		{
			if (__state != null)
			{
				var current = new AcsCopyInfo();
				if (!__state.Equals(current))
				{
					MakerBufferingPlugin.AddBuffer(new AcsCopyBuffer(__instance, __state, current));
				}
			}
		}

		/// <summary>
		/// The coordinate is serialized before loading, so the postfix has the previous bytes to
		/// restore from.
		/// </summary>
		[HarmonyPrefix]
		[HarmonyPatch(typeof(ChaFileCoordinate), "LoadFile", new Type[] {
			typeof(System.IO.Stream),
			typeof(int)
		})]
		private static void ChaFileCoordinate_LoadFile_Prefix(ChaFileCoordinate __instance, ref byte[] __state)
		{
			if (MakerBufferingPlugin.CanBuffering)
			{
				__state = CoordinateBuffer.GetBytes(__instance);
			}
		}

		[HarmonyPostfix]
		[HarmonyPatch(typeof(ChaFileCoordinate), "LoadFile", new Type[] {
			typeof(System.IO.Stream),
			typeof(int)
		})]
		private static void ChaFileCoordinate_LoadFile_Postfix(ChaFileCoordinate __instance, ref byte[] __state)
		{
			if (__state != null)
			{
				// The comparison is deferred to a coroutine instead of being done directly in the
				// postfix.
				MakerBufferingPlugin.StartCoroutine(ChaFileCoordinate_LoadFile_Coroutine(__instance, __state));
			}
		}

		private static IEnumerator ChaFileCoordinate_LoadFile_Coroutine(ChaFileCoordinate coordinate, byte[] prev)
		{
			// Waits until the end of the frame, so the new bytes are read after the rest of that
			// frame has run.
			yield return new WaitForEndOfFrame();
			var next = CoordinateBuffer.GetBytes(coordinate);
			if (!prev.SequenceEqual(next))
			{
				MakerBufferingPlugin.AddBuffer(new CoordinateBuffer(prev, next));
			}
		}

		/// <summary>
		/// The listener is attached when the submenu starts, so opening fusion is noticed through
		/// the button click and not through a patch.
		/// </summary>
		[HarmonyPostfix]
		[HarmonyPatch(typeof(CvsO_SubmenuEx), "Start")]
		private static void OnStartedSubmenu(CvsO_SubmenuEx __instance) =>
			__instance.btnFusion.onClick.AddListener(OnShowFusion);

		/// <summary>
		/// InsideFusion is set before the snapshot is taken; the snapshot is the base against which
		/// the state on exit is compared.
		/// </summary>
		private static void OnShowFusion()
		{
			MakerBufferingPlugin.InsideFusion = true;
			previousFusion = ChaFileBuffer.GetBytes();
		}

		[HarmonyPostfix]
		[HarmonyPatch(typeof(CvsO_Fusion), "Start")]
		private static void OnStartedFusion(CvsO_Fusion __instance) =>
			__instance.btnExit.onClick.AddListener(OnHideFusion);

		private static void OnHideFusion()
		{
			// Cleared first, so that CanBuffering no longer sees the fusion that is closing.
			MakerBufferingPlugin.InsideFusion = false;
			if (MakerBufferingPlugin.CanBuffering)
			{
				var fusion = ChaFileBuffer.GetBytes();
				// The whole character is recorded as one ChaFileBuffer only if fusion changed its
				// bytes.
				if (!previousFusion.SequenceEqual(fusion))
				{
					MakerBufferingPlugin.AddBuffer(new ChaFileBuffer(previousFusion, fusion));
				}
			}
			// Cleared in every case, so a later exit never compares against a stale snapshot.
			previousFusion = null;
		}
	}
}
