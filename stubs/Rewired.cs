// Stand-in for Rewired, the input library: reads the input settings (actions, players, each
// player's keyboard map of category 0 in its own layout), evaluates a player's maps over the
// keyboard and the player's gamepads, assigns gamepads, polls them, edits maps, and keeps every
// player's maps in PlayerPrefs (userDataStore), read back on the next start.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
	public enum ControllerType { Keyboard, Mouse, Joystick, Custom }
	public enum Pole { Positive, Negative }
	public enum AxisRange { Full, Positive, Negative }
	public enum InputActionType { Axis, Button }
	public enum ElementAssignmentType { KeyboardKey, MouseButton, Button, Axis }
	public enum ControllerElementType { Axis, Button }

	public class InputAction
	{
		public int id { get; internal set; }
		public string name { get; internal set; }
		public InputActionType type { get; internal set; }
		public string descriptiveName { get; internal set; }
		public string positiveDescriptiveName { get; internal set; }
		public string negativeDescriptiveName { get; internal set; }
		public bool userAssignable { get; internal set; }
	}

	/// <summary>A gamepad. The host connects it and moves its axes and buttons.</summary>
	public class Joystick
	{
		readonly Dictionary<int, float> axes = new Dictionary<int, float>();
		internal readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>();
		public int id { get; private set; }
		public string name { get; private set; }

		/// <summary>
		/// Rewired finds gamepads by itself from the connected hardware, but in this stub the host
		/// calls Connect. The id is the number of gamepads connected before, so the first one is 0,
		/// and nothing here ever removes a gamepad from ReInput's list.
		/// </summary>
		public static Joystick Connect(string name)
		{
			var j = new Joystick { id = ReInput.joysticks.Count, name = name };
			ReInput.joysticks.Add(j);
			return j;
		}
		/// <summary>
		/// Rewired reads button states from the device, but here the host sets them. A press enters
		/// the down set only when the button was not already held, and it stays there until
		/// ReInput.EndFrame clears the down set of every gamepad.
		/// </summary>
		public void SetButton(int button, bool pressed)
		{
			if (!pressed) held.Remove(button);
			else if (held.Add(button)) down.Add(button);
		}
		public void SetAxis(int axis, float value) => axes[axis] = value;
		internal float Axis(int axis) => axes.TryGetValue(axis, out var v) ? v : 0;
		internal IEnumerable<int> MovedAxes => axes.Where(a => Math.Abs(a.Value) >= 0.5f).Select(a => a.Key);
		public bool GetAnyButtonDown() => down.Count > 0;
	}

	public class ActionElementMap
	{
		internal ControllerType controllerType;
		public int id { get; internal set; }
		public int actionId { get; internal set; }
		public ControllerElementType elementType { get; internal set; }
		public int elementIdentifierId { get; internal set; }
		public AxisRange axisRange { get; internal set; }
		public Pole axisContribution { get; internal set; }
		public string elementIdentifierName => controllerType == ControllerType.Keyboard ? ((KeyCode)elementIdentifierId).ToString() : elementType + " " + elementIdentifierId;
	}

	public struct ElementAssignment
	{
		public int actionId;
		public ElementAssignmentType type;
		public int elementIdentifierId;
		public AxisRange axisRange;
		public Pole axisContribution;
		public KeyCode keyboardKey;
		public int elementMapId;
	}

	public struct ControllerPollingInfo
	{
		public bool success;
		public int elementIdentifierId;
		public ControllerElementType elementType;
		public KeyCode keyboardKey;
	}

	public class ControllerMap
	{
		static int nextId;
		internal readonly List<ActionElementMap> elements = new List<ActionElementMap>();
		int nextElementId;
		public int id { get; } = nextId++;
		public ControllerType controllerType { get; internal set; }
		public int controllerId { get; internal set; }
		public int categoryId { get; internal set; }
		public int layoutId { get; internal set; }
		public Player player { get; internal set; }
		public int playerId => player.id;
		public int elementMapCount => elements.Count;
		public IList<ActionElementMap> GetElementMaps() => elements.ToList();

		public bool CreateElementMap(ElementAssignment a)
		{
			elements.Add(Element(a, nextElementId++));
			return true;
		}

		public bool ReplaceElementMap(ElementAssignment a)
		{
			int i = elements.FindIndex(e => e.id == a.elementMapId);
			if (i < 0) return false;
			elements[i] = Element(a, a.elementMapId);
			return true;
		}

		ActionElementMap Element(ElementAssignment a, int elementId) => new ActionElementMap
		{
			controllerType = controllerType, id = elementId, actionId = a.actionId, axisRange = a.axisRange, axisContribution = a.axisContribution,
			elementType = a.type == ElementAssignmentType.Axis ? ControllerElementType.Axis : ControllerElementType.Button,
			elementIdentifierId = a.type == ElementAssignmentType.KeyboardKey ? (int)a.keyboardKey : a.elementIdentifierId,
		};

		// The user data: "action,element type,element id,pole;" for each element map.
		internal string Save() => string.Concat(elements.Select(e => $"{e.actionId},{(int)e.elementType},{e.elementIdentifierId},{(int)e.axisContribution};"));
		internal void Load(string data)
		{
			elements.Clear();
			foreach (var e in data.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split(',').Select(int.Parse).ToArray()))
				CreateElementMap(new ElementAssignment { actionId = e[0], type = e[1] == 0 ? ElementAssignmentType.Axis : ElementAssignmentType.Button, elementIdentifierId = e[2], axisContribution = (Pole)e[3] });
		}
	}

	public class Player
	{
		public int id { get; internal set; }
		public ControllerHelper controllers { get; }
		internal readonly List<ControllerMap> maps = new List<ControllerMap>();

		internal Player() { controllers = new ControllerHelper(this); }

		float Value(ControllerMap m, ActionElementMap e)
		{
			float v;
			if (m.controllerType == ControllerType.Keyboard) v = UnityEngine.Input.GetKey((KeyCode)e.elementIdentifierId) ? 1 : 0;
			else
			{
				var j = controllers.joysticks.FirstOrDefault(x => x.id == m.controllerId);
				if (j == null) return 0;
				v = e.elementType == ControllerElementType.Axis ? j.Axis(e.elementIdentifierId) : j.held.Contains(e.elementIdentifierId) ? 1 : 0;
			}
			return e.axisContribution == Pole.Negative ? -v : v;
		}

		bool Down(ControllerMap m, ActionElementMap e)
		{
			if (e.elementType == ControllerElementType.Axis) return false;
			if (m.controllerType == ControllerType.Keyboard) return UnityEngine.Input.Down.Contains((KeyCode)e.elementIdentifierId);
			return controllers.joysticks.Any(j => j.id == m.controllerId && j.down.Contains(e.elementIdentifierId));
		}

		IEnumerable<(ControllerMap, ActionElementMap)> Elements(string actionName)
		{
			var action = ReInput.actions.First(a => a.name == actionName);
			return maps.SelectMany(m => m.elements.Where(e => e.actionId == action.id).Select(e => (m, e)));
		}

		public float GetAxis(string actionName) => Mathf.Clamp(Elements(actionName).Sum(p => Value(p.Item1, p.Item2)), -1, 1);
		public bool GetButton(string actionName) => Elements(actionName).Any(p => Math.Abs(Value(p.Item1, p.Item2)) >= 0.5f);
		public bool GetButtonDown(string actionName) => Elements(actionName).Any(p => Down(p.Item1, p.Item2));

		public sealed class ControllerHelper
		{
			readonly Player player;
			internal readonly List<Joystick> joysticks = new List<Joystick>();
			public MapHelper maps { get; }
			public PollingHelper polling { get; }
			internal ControllerHelper(Player player) { this.player = player; maps = new MapHelper(player); polling = new PollingHelper(player); }

			public IList<Joystick> Joysticks => joysticks.AsReadOnly();
			public int joystickCount => joysticks.Count;

			/// <summary>The gamepad gets a map of category 0: the saved one, or an empty one.</summary>
			public void AddController(Joystick joystick, bool removeFromOtherPlayers)
			{
				if (removeFromOtherPlayers) foreach (var p in ReInput.playerList) p.controllers.Remove(joystick);
				if (joysticks.Contains(joystick)) return;
				joysticks.Add(joystick);
				var map = new ControllerMap { controllerType = ControllerType.Joystick, controllerId = joystick.id, player = player };
				map.Load(PlayerPrefs.GetString(ReInput.Key(player, joystick)));
				player.maps.Add(map);
			}

			internal void Remove(Joystick joystick)
			{
				joysticks.Remove(joystick);
				player.maps.RemoveAll(m => m.controllerType == ControllerType.Joystick && m.controllerId == joystick.id);
			}

			/// <summary>Takes every gamepad from the player; the keyboard stays.</summary>
			public void ClearAllControllers()
			{
				foreach (var j in joysticks.ToList()) Remove(j);
			}

			public sealed class MapHelper
			{
				readonly Player player;
				internal MapHelper(Player player) { this.player = player; }
				public ControllerMap GetMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId) =>
					player.maps.FirstOrDefault(m => m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == categoryId && m.layoutId == layoutId);
				public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, int categoryId) =>
					player.maps.FirstOrDefault(m => m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == categoryId);
			}

			/// <summary>Polls the keyboard or one of the player's gamepads.</summary>
			public sealed class PollingHelper
			{
				readonly Player player;
				internal PollingHelper(Player player) { this.player = player; }
				Joystick Pad(int id) => player.controllers.joysticks.FirstOrDefault(j => j.id == id);

				ControllerPollingInfo Button(ControllerType type, int controllerId, bool downOnly)
				{
					if (type == ControllerType.Keyboard)
					{
						var keys = (downOnly ? UnityEngine.Input.Down : UnityEngine.Input.Held).ToList();
						return keys.Count == 0 ? default : new ControllerPollingInfo { success = true, elementType = ControllerElementType.Button, elementIdentifierId = (int)keys[0], keyboardKey = keys[0] };
					}
					var pad = Pad(controllerId);
					var buttons = pad == null ? new List<int>() : (downOnly ? pad.down : pad.held).ToList();
					return buttons.Count == 0 ? default : new ControllerPollingInfo { success = true, elementType = ControllerElementType.Button, elementIdentifierId = buttons[0] };
				}

				public ControllerPollingInfo PollControllerForFirstButtonDown(ControllerType controllerType, int controllerId) => Button(controllerType, controllerId, true);
				public ControllerPollingInfo PollControllerForFirstButton(ControllerType controllerType, int controllerId) => Button(controllerType, controllerId, false);

				public ControllerPollingInfo PollControllerForFirstAxis(ControllerType controllerType, int controllerId)
				{
					var pad = controllerType == ControllerType.Joystick ? Pad(controllerId) : null;
					var axes = pad == null ? new List<int>() : pad.MovedAxes.ToList();
					return axes.Count == 0 ? default : new ControllerPollingInfo { success = true, elementType = ControllerElementType.Axis, elementIdentifierId = axes[0] };
				}
			}
		}
	}

	public static class ReInput
	{
		internal static List<InputAction> actions;
		internal static List<Player> playerList;
		internal static List<Joystick> joysticks = new List<Joystick>();
		public static PlayerHelper players { get; } = new PlayerHelper();
		public static ControllerHelper controllers { get; } = new ControllerHelper();
		public static MappingHelper mapping { get; } = new MappingHelper();
		public static UserDataStore userDataStore { get; } = new UserDataStore();

		internal static string Key(Player p, Joystick j) => "Rewired.Player" + p.id + (j == null ? ".Keyboard" : ".Joystick." + j.name);

		/// <summary>A new start: the settings' players with their keyboard maps, or the saved ones;
		/// no gamepad connected.</summary>
		internal static void Reset()
		{
			var settings = InputSettings.Current;
			joysticks.Clear();
			actions = settings.actions.Select(a => new InputAction
			{
				id = a.id, name = a.name, type = Enum.Parse<InputActionType>(a.type), descriptiveName = a.descriptiveName,
				positiveDescriptiveName = a.positiveDescriptiveName, negativeDescriptiveName = a.negativeDescriptiveName, userAssignable = a.userAssignable,
			}).ToList();
			playerList = settings.players.Select(s =>
			{
				var p = new Player { id = s.id };
				var map = new ControllerMap { controllerType = ControllerType.Keyboard, layoutId = s.keyboardLayout, player = p };
				foreach (var b in s.keyboard)
					map.CreateElementMap(new ElementAssignment { actionId = b.action, type = ElementAssignmentType.KeyboardKey, keyboardKey = UnityEngine.Input.Parse(b.key), axisContribution = Enum.Parse<Pole>(b.pole ?? "Positive") });
				if (PlayerPrefs.HasKey(Key(p, null))) map.Load(PlayerPrefs.GetString(Key(p, null)));
				p.maps.Add(map);
				return p;
			}).ToList();
		}

		internal static void EndFrame()
		{
			foreach (var j in joysticks) j.down.Clear();
		}

		public sealed class PlayerHelper
		{
			public Player GetPlayer(int playerId) => playerList.First(p => p.id == playerId);
		}

		public sealed class ControllerHelper
		{
			public IList<Joystick> Joysticks => joysticks.AsReadOnly();
			/// <summary>Any key or gamepad button held.</summary>
			public bool GetAnyButton() => UnityEngine.Input.Held.Any() || joysticks.Any(j => j.held.Count > 0);
			public bool IsJoystickAssigned(Joystick joystick) => playerList.Any(p => p.controllers.joysticks.Contains(joystick));
		}

		public sealed class MappingHelper
		{
			public InputAction GetAction(int actionId) => actions.FirstOrDefault(a => a.id == actionId);
		}

		public class UserDataStore
		{
			/// <summary>Writes every player's maps to PlayerPrefs.</summary>
			public void Save()
			{
				foreach (var p in playerList)
					foreach (var m in p.maps)
						PlayerPrefs.SetString(Key(p, m.controllerType == ControllerType.Keyboard ? null : joysticks.First(j => j.id == m.controllerId)), m.Save());
			}
		}
	}
}
