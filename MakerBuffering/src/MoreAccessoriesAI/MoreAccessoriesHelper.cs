/*
 * Wraps an accessory-slot plugin, located at static init by GUID, so maker code can read, write
 * and remove accessory slots beyond the base 20. Slot numbers 0–19 map to the game's own accessory
 * arrays, and higher numbers map into the plugin's per-character list of extra parts at index
 * slotNo − 20. All plugin members are reached by reflection and stay null when missing, so most
 * wrappers then do nothing. Loading the class also patches the plugin's UpdateMakerUI with a
 * transpiler that changes which buttons it shows. RemoveSlots trims extra parts and their spawned
 * objects from the end of the list, then refreshes the plugin's UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using BepInEx;
using BepInEx.Bootstrap;
using HarmonyLib;
using AIChara;
using UnityEngine;

namespace MoreAccessoriesAI
{
	internal static class MoreAccessoriesHelper
	{
		private const BindingFlags _FLAG_ = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Patching instance under its own id; used only to install the UpdateMakerUI transpiler in
		/// the static constructor.
		/// </summary>
		private static readonly Harmony harmony = new Harmony("SolmeRix.MakerBuffering.MoreAccessoriesHelper");

		public static BaseUnityPlugin Plugin { get; private set; }

		/// <summary>
		/// Parameterless plugin method whose bool result gates RemoveSlots.
		/// </summary>
		private static readonly MethodInfo MoreAccessories_CheckMakerAdditionalData;

		private static readonly MethodInfo MoreAccessories_UpdateMakerUI;
		private static readonly MethodInfo MoreAccessories_AddOneSlot;
		private static readonly MethodInfo MoreAccessories_AddTenSlots;
		private static readonly MethodInfo MoreAccessories_GetAdditionalDataByCharacter;

		// AdditionalData
		private static readonly FieldInfo AdditionalData_parts;
		/// <summary>
		/// Holds a List of the plugin's nested AccessoryObject type, which is only known at
		/// runtime; hence the reflected list members below.
		/// </summary>
		private static readonly FieldInfo AdditionalData_objects;
		// AccessoryObject
		private static readonly FieldInfo AccessoryObject_obj;
		// List<AccessoryObject>
		private static readonly PropertyInfo objects_Indexer;
		/// <summary>
		/// Count and RemoveRange of that list, fetched reflectively because the element type cannot
		/// be named here.
		/// </summary>
		private static readonly PropertyInfo objects_Count;
		private static readonly MethodInfo objects_RemoveRange;

		static MoreAccessoriesHelper()
		{
			// When the plugin is absent, every field below stays null.
			Plugin = Chainloader.PluginInfos.Values.FirstOrDefault(info => info.Metadata.GUID == "com.pluginauthor1.illusionplugins.moreaccessories")?.Instance;
			if (Plugin == null) return;

			var type = Plugin.GetType();

			MoreAccessories_CheckMakerAdditionalData = type.GetMethod("CheckMakerAdditionalData", _FLAG_, null, new Type[] { }, null);

			MoreAccessories_UpdateMakerUI = type.GetMethod("UpdateMakerUI", _FLAG_, null, new Type[] { }, null);
			// The patch is applied once, the first time this class is used; without it,
			// UpdateMakerUI runs unmodified.
			if (MoreAccessories_UpdateMakerUI != null)
			{
				harmony.Patch(
					original: MoreAccessories_UpdateMakerUI,
					transpiler: new HarmonyMethod(typeof(MoreAccessoriesHelper), nameof(MoreAccessories_UpdateMakerUI_Transpiler))
				);
			}

			// AddOneSlot()
			MoreAccessories_AddOneSlot = type.GetMethod("AddOneSlot", _FLAG_, null, new Type[] { }, null);
			// AddTenSlots()
			MoreAccessories_AddTenSlots = type.GetMethod("AddTenSlots", _FLAG_, null, new Type[] { }, null);
			// GetAdditionalDataByCharacter(ChaFile charFile)
			MoreAccessories_GetAdditionalDataByCharacter = type.GetMethod("GetAdditionalDataByCharacter", _FLAG_, null, new Type[] { typeof(ChaFile) }, null);

			var asm = type.Assembly;

			// MoreAccessories.AdditionalData
			type = asm.GetType("MoreAccessoriesAI.MoreAccessories+AdditionalData");
			// Nested types use "+" in reflection names; if AdditionalData is missing, the parts
			// and objects fields and the list members stay null.
			if (type != null)
			{
				AdditionalData_parts = type.GetField("parts", _FLAG_);
				AdditionalData_objects = type.GetField("objects", _FLAG_);

				// MoreAccessories.AdditionalData.AccessoryObject
				type = asm.GetType("MoreAccessoriesAI.MoreAccessories+AdditionalData+AccessoryObject");
				if (type != null)
				{
					AccessoryObject_obj = type.GetField("obj", _FLAG_);

					// List<MoreAccessories.AdditionalData.AccessoryObject>
					type = typeof(List<>).MakeGenericType(type);
					if (type != null)
					{
						// The indexer's property name is read from the list type's
						// DefaultMemberAttribute, then matched to the overload that takes an int.
						objects_Indexer = type.GetProperty(
							type.GetCustomAttribute<DefaultMemberAttribute>().MemberName,
							_FLAG_, null, null,
							new Type[] { typeof(int) },
							null
						);
						objects_Count = type.GetProperty("Count", _FLAG_, null, typeof(int), new Type[0], null);
						objects_RemoveRange = type.GetMethod("RemoveRange", _FLAG_, null, new Type[] { typeof(int), typeof(int) }, null);
					}
				}
			}

			// The plugin's patch class provides the lookup used by GetCmpAccessory for slots 20
			// and above.
			type = asm.GetType("MoreAccessoriesAI.Patches.ChaControl_Patches");
			if (type != null)
			{
				ChaControl_Patches_GetCmpAccessory = type.GetMethod("GetCmpAccessory", _FLAG_, null, new Type[] { typeof(ChaControl), typeof(int) }, null);
			}
		}

		/// <summary>
		/// Returns false when the method is missing or its result is not a bool.
		/// </summary>
		public static bool CheckMakerAdditionalData() => (MoreAccessories_CheckMakerAdditionalData?.Invoke(Plugin, null) as bool?) ?? false;

		public static void UpdateMakerUI()
		{
			MoreAccessories_UpdateMakerUI?.Invoke(Plugin, null);
		}

		// 追加アクセアリの取得

		/// <summary>
		/// 追加分のアクセサリMoreAccessories追加分を返す
		/// </summary>
		public static List<ChaFileAccessory.PartsInfo> GetAdditionalParts(this ChaControl chaCtrl) => GetAdditionalParts(chaCtrl.chaFile);

		/// <summary>
		/// Fetches the plugin's per-character data object, then reads its parts field; the "as"
		/// cast gives null if the value is not a List of PartsInfo.
		/// </summary>
		public static List<ChaFileAccessory.PartsInfo> GetAdditionalParts(this ChaFile chaFile) =>
			AdditionalData_parts?.GetValue(MoreAccessories_GetAdditionalDataByCharacter?.Invoke(Plugin, new object[] { chaFile })) as List<ChaFileAccessory.PartsInfo>;

		public static object GetAdditionalObjects(this ChaControl chaCtrl) => GetAdditionalObjects(chaCtrl.chaFile);

		/// <summary>
		/// Returned as object because the list's element type exists only in the plugin's assembly.
		/// </summary>
		public static object GetAdditionalObjects(this ChaFile chaFile) =>
			AdditionalData_objects?.GetValue(MoreAccessories_GetAdditionalDataByCharacter?.Invoke(Plugin, new object[] { chaFile }));


		// 追加アクセサリ込みの取得メソッド
		public static ChaFileAccessory.PartsInfo GetNowAcsParts(this ChaControl chaCtrl, int slotNo)
		{
			// Example: slot 5 reads nowCoordinate.accessory.parts[5], while slot 23 reads element
			// 3 of the extra parts list.
			return slotNo < 20 ? chaCtrl.nowCoordinate.accessory.parts[slotNo] : chaCtrl.GetAdditionalParts()[slotNo - 20];
		}

		public static void SetNowAcsParts(this ChaControl chaCtrl, int slotNo, ChaFileAccessory.PartsInfo part)
		{
			// The Now accessors work on nowCoordinate, while the Org accessors below work on
			// chaFile.coordinate, with the same 20-slot split.
			if (slotNo < 20)
				chaCtrl.nowCoordinate.accessory.parts[slotNo] = part;
			else
				chaCtrl.GetAdditionalParts()[slotNo - 20] = part;
		}

		public static ChaFileAccessory.PartsInfo GetOrgAcsParts(this ChaControl chaCtrl, int slotNo) => GetOrgAcsParts(chaCtrl.chaFile, slotNo);

		public static ChaFileAccessory.PartsInfo GetOrgAcsParts(this ChaFile chaFile, int slotNo)
		{
			// Same mapping as GetNowAcsParts, but on the file's stored coordinate; for example,
			// slot 20 reads extra parts[0].
			return slotNo < 20 ? chaFile.coordinate.accessory.parts[slotNo] : chaFile.GetAdditionalParts()[slotNo - 20];
		}

		public static void SetOrgAcsParts(this ChaControl chaCtrl, int slotNo, ChaFileAccessory.PartsInfo part) => SetOrgAcsParts(chaCtrl.chaFile, slotNo, part);

		public static void SetOrgAcsParts(this ChaFile chaFile, int slotNo, ChaFileAccessory.PartsInfo part)
		{
			if (slotNo < 20)
				chaFile.coordinate.accessory.parts[slotNo] = part;
			else
				chaFile.GetAdditionalParts()[slotNo - 20] = part;
		}

		#region "重複保険"
		private static readonly MethodInfo ChaControl_Patches_GetCmpAccessory;
		/// <summary>
		/// Slots below 20 come from the ChaControl's own cmpAccessory array; higher slots come from
		/// the plugin's static lookup, or null if that method was not found.
		/// </summary>
		public static CmpAccessory GetCmpAccessory(this ChaControl chaCtrl, int slotNo)
		{
			return slotNo < 20 ? chaCtrl.cmpAccessory[slotNo] : ChaControl_Patches_GetCmpAccessory?.Invoke(null, new object[] { chaCtrl, slotNo }) as CmpAccessory;
		}
		#endregion

		/// <summary>
		/// Slot adding is delegated entirely to the plugin; removal is done here by RemoveSlots.
		/// </summary>
		public static void AddOneSlot() => MoreAccessories_AddOneSlot?.Invoke(Plugin, null);
		public static void AddTenSlots() => MoreAccessories_AddTenSlots?.Invoke(Plugin, null);
		public static void RemoveOneSlot() => RemoveSlots(1);
		public static void RemoveTenSlots() => RemoveSlots(10);

		/// <summary>
		/// Removes up to count extra slots from the end of the maker character's additional data,
		/// along with their spawned GameObjects, then refreshes the plugin's UI.
		/// </summary>
		public static void RemoveSlots(int count)
		{
			if (count <= 0) return;

			// Every reflected member used below must be present, otherwise the whole removal is
			// skipped quietly.
			if (MoreAccessories_CheckMakerAdditionalData == null) return;
			if (MoreAccessories_GetAdditionalDataByCharacter == null) return;
			if (AdditionalData_parts == null) return;
			if (AdditionalData_objects == null) return;
			if (objects_Count == null) return;
			if (objects_Indexer == null) return;
			if (objects_RemoveRange == null) return;
			if (MoreAccessories_UpdateMakerUI == null) return;

			// Runs only when the plugin's check returns true.
			if (CheckMakerAdditionalData())
			{
				var charFile = Singleton<CharaCustom.CustomBase>.Instance.chaCtrl.chaFile;
				var accessory = MoreAccessories_GetAdditionalDataByCharacter?.Invoke(Plugin, new object[] { charFile });

				var parts = AdditionalData_parts.GetValue(accessory) as List<ChaFileAccessory.PartsInfo>;
				var partsCount = parts.Count;
				if (partsCount <= 0) return;

				// Clamps to the list size. With 25 parts and count 10, index is 15 and parts 15–24
				// are removed. With 5 parts and count 10, index is 0 and all 5 are removed.
				var index = Math.Max(partsCount - count, 0);
				count = Math.Min(count, partsCount);
				parts.RemoveRange(index, count);

				var objects = AdditionalData_objects.GetValue(accessory);
				var objectsCount = (int) objects_Count.GetValue(objects);

				// The objects list is trimmed from the same index to its end, even if its length
				// differs from parts. For example, 25 objects and index 15 give count 10; 12
				// objects and index 15 give index 12 and count 0.
				count = Math.Max(objectsCount - index, 0);
				index = Math.Min(index, objectsCount);
				// Walks backwards over the entries about to be removed and destroys any attached
				// GameObject before the list entries are dropped.
				for (var i = index + count - 1; i >= index; --i)
				{
					var obj = objects_Indexer.GetValue(objects, new object[] { i });
					if (AccessoryObject_obj.GetValue(obj) is GameObject gameObject) UnityEngine.Object.Destroy(gameObject);
				}
				objects_RemoveRange.Invoke(objects, new object[] { index, count });

				// Re-runs the plugin's maker UI refresh, which is also the method patched by the
				// transpiler below.
				MoreAccessories_UpdateMakerUI.Invoke(Plugin, null);
			}
		}

		/// <summary>
		/// Searches the IL of UpdateMakerUI for three consecutive field.gameObject.SetActive calls
		/// with false, true and true. In that sequence it rewrites both true constants to false, so
		/// all three objects end up hidden. It returns the instructions unchanged if no match is
		/// found or if the reflected getter or SetActive cannot be resolved.
		/// </summary>
		private static IEnumerable<CodeInstruction> MoreAccessories_UpdateMakerUI_Transpiler(IEnumerable<CodeInstruction> instructions)
		{
			var instructionList = instructions.ToArray();

			var gameObjectGetter = typeof(Component).GetProperty("gameObject", _FLAG_)?.GetGetMethod();
			var setActive = typeof(GameObject).GetMethod("SetActive", _FLAG_, null, new Type[] { typeof(bool) }, null);
			if (gameObjectGetter != null && setActive != null)
			{
				// Starting at Length − 14 keeps the 14-instruction window (i to i + 13) in bounds.
				// Scanning backwards means only the last matching sequence in the method is
				// changed, because the loop breaks after the first hit.
				for (int i = instructionList.Length - 14; i >= 0; --i)
				{
					// button.gameObject.SetActive(false);
					// a.gameObject.SetActive(true);
					// b.gameObject.SetActive(true);
					if (instructionList[i].opcode == OpCodes.Dup &&
						instructionList[i + 1].opcode == OpCodes.Ldfld &&
						instructionList[i + 2].opcode == OpCodes.Callvirt && instructionList[i + 2].operand as MethodBase == gameObjectGetter &&
						instructionList[i + 3].opcode == OpCodes.Ldc_I4_0 &&
						instructionList[i + 4].opcode == OpCodes.Callvirt && instructionList[i + 4].operand as MethodBase == setActive &&

						instructionList[i + 5].opcode == OpCodes.Dup &&
						instructionList[i + 6].opcode == OpCodes.Ldfld &&
						instructionList[i + 7].opcode == OpCodes.Callvirt && instructionList[i + 7].operand as MethodBase == gameObjectGetter &&
						instructionList[i + 8].opcode == OpCodes.Ldc_I4_1 &&
						instructionList[i + 9].opcode == OpCodes.Callvirt && instructionList[i + 9].operand as MethodBase == setActive &&

						instructionList[i + 10].opcode == OpCodes.Ldfld &&
						instructionList[i + 11].opcode == OpCodes.Callvirt && instructionList[i + 11].operand as MethodBase == gameObjectGetter &&
						instructionList[i + 12].opcode == OpCodes.Ldc_I4_1 &&
						instructionList[i + 13].opcode == OpCodes.Callvirt && instructionList[i + 13].operand as MethodBase == setActive
					)
					{
						// Only the pushed argument constants are replaced; the gameObject getter
						// and SetActive calls stay in place.
						instructionList[i + 8] = new CodeInstruction(OpCodes.Ldc_I4_0);
						instructionList[i + 12] = new CodeInstruction(OpCodes.Ldc_I4_0);
						break;
					}
				}
			}

			return instructionList;
		}
	}
}
