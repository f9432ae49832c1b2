/*
 * Lets maker code trigger another plugin's character-controller hooks without a compile-time
 * reference to it. The static constructor finds the plugin instance by GUID among the loaded
 * BepInEx plugins, then finds its GetCharaController method and four hook methods on a controller
 * type in the same assembly. Each wrapper resolves a controller for the given ChaControl, or for
 * the maker's current character when none is given, and invokes the hook on it. If any lookup
 * fails, the matching wrappers do nothing.
 */
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using AIChara;
using UnityEngine;

namespace KK_Plugins.MaterialEditor
{
	internal static class MaterialEditorHelper
	{
		private const BindingFlags _FLAG_ = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Compared with each loaded plugin's metadata GUID to pick the instance that all reflected
		/// calls run against.
		/// </summary>
		public const string GUID = "com.pluginauthor2.bepinex.materialeditor";

		public static BaseUnityPlugin Plugin { get; private set; }

		/// <summary>
		/// Instance method on the plugin that maps a ChaControl to its controller; every hook
		/// wrapper depends on it.
		/// </summary>
		private static readonly MethodInfo GetCharaControllerMethod;

		private static readonly MethodInfo OnCardBeingSavedMethod;
		private static readonly MethodInfo OnReloadMethod;
		private static readonly MethodInfo OnCoordinateBeingSavedMethod;
		private static readonly MethodInfo OnCoordinateBeingLoadedMethod;

		/// <summary>
		/// Default game-mode value handed to the enum-typed game-mode parameter of the save and
		/// reload hooks.
		/// </summary>
		public const int GameModeMaker = 1;

		/// <summary>
		/// Each early return leaves the remaining MethodInfo fields null, so the wrappers that use
		/// them become no-ops instead of failing.
		/// </summary>
		static MaterialEditorHelper()
		{
			Plugin = Chainloader.PluginInfos.Values.FirstOrDefault(info => info.Metadata.GUID == GUID)?.Instance;
			if (Plugin == null) return;

			var type = Plugin.GetType();

			GetCharaControllerMethod = type.GetMethod("GetCharaController", _FLAG_, null, new Type[] { typeof(ChaControl) }, null);
			if (GetCharaControllerMethod == null) return;

			// The controller type is searched for in the plugin's own assembly, because it cannot
			// be referenced here.
			type = type.Assembly.GetType("KK_Plugins.MaterialEditor.MaterialEditorCharaController");
			if (type == null) return;

			// These methods are matched by name and parameter shape rather than exact types,
			// because the first parameter is an enum declared in the other assembly.
			OnCardBeingSavedMethod = type.GetMethods(_FLAG_).FirstOrDefault(
				m => m.Name == "OnCardBeingSaved" && (m.GetParameters() is ParameterInfo[] ps && ps.Length == 1 && typeof(Enum).IsAssignableFrom(ps[0].ParameterType))
			);
			OnReloadMethod = type.GetMethods(_FLAG_).FirstOrDefault(
				m => m.Name == "OnReload" && (m.GetParameters() is ParameterInfo[] ps && ps.Length == 2 && typeof(Enum).IsAssignableFrom(ps[0].ParameterType) && ps[1].ParameterType == typeof(bool))
			);
			OnCoordinateBeingSavedMethod = type.GetMethod("OnCoordinateBeingSaved", _FLAG_, null, new Type[] { typeof(ChaFileCoordinate) }, null);
			OnCoordinateBeingLoadedMethod = type.GetMethod("OnCoordinateBeingLoaded", _FLAG_, null, new Type[] { typeof(ChaFileCoordinate), typeof(bool) }, null);
		}

		/// <summary>
		/// Yields null when the lookup failed, or when the plugin returns something that is not a
		/// MonoBehaviour.
		/// </summary>
		public static MonoBehaviour GetCharaController(ChaControl chaControl)
			=> GetCharaControllerMethod?.Invoke(Plugin, new object[] { chaControl }) as MonoBehaviour;

		public static void OnCardBeingSaved(ChaControl chaCtrl = null, int currentGameMode = GameModeMaker)
		{
			// A null chaCtrl falls back to the character currently open in the character maker.
			var controller = GetCharaController(chaCtrl ?? Singleton<CharaCustom.CustomBase>.Instance.chaCtrl);
			// Without a controller for this character, the hook is skipped.
			if (controller != null) OnCardBeingSavedMethod?.Invoke(controller, new object[] { currentGameMode });
		}

		public static void OnReload(ChaControl chaCtrl = null, int currentGameMode = GameModeMaker, bool maintainState = false)
		{
			var controller = GetCharaController(chaCtrl ?? Singleton<CharaCustom.CustomBase>.Instance.chaCtrl);
			if (controller != null) OnReloadMethod?.Invoke(controller, new object[] { currentGameMode, maintainState });
		}

		public static void OnCoordinateBeingSaved(ChaFileCoordinate coordinate)
			=> OnCoordinateBeingSaved(null, coordinate);

		public static void OnCoordinateBeingSaved(ChaControl chaCtrl, ChaFileCoordinate coordinate)
		{
			var controller = GetCharaController(chaCtrl ?? Singleton<CharaCustom.CustomBase>.Instance.chaCtrl);
			if (controller != null) OnCoordinateBeingSavedMethod?.Invoke(controller, new object[] { coordinate });
		}

		public static void OnCoordinateBeingLoaded(ChaFileCoordinate coordinate, bool maintainState = false)
			=> OnCoordinateBeingLoaded(null, coordinate, maintainState);

		public static void OnCoordinateBeingLoaded(ChaControl chaCtrl, ChaFileCoordinate coordinate, bool maintainState = false)
		{
			var controller = GetCharaController(chaCtrl ?? Singleton<CharaCustom.CustomBase>.Instance.chaCtrl);
			// maintainState is passed through unchanged as the hook's second argument.
			if (controller != null) OnCoordinateBeingLoadedMethod?.Invoke(controller, new object[] { coordinate, maintainState });
		}
	}
}
