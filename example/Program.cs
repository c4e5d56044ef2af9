// The start: Unity's part. It loads the menu, then takes the player's input as commands, one a line
// (see README), and runs the frames.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Register has to run first: Load calls the builder at Host.scenes[0], and that array is empty
// until Register fills it.
Scenes.Register();
Host.Load(0);
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
	try
	{
		// An exception from any command, including one thrown inside a clicked method, is printed
		// below, and the loop goes on to the next line.
		Commands.Do(line);
	}
	catch (Exception e)
	{
		Console.WriteLine("Error: " + e.Message);
	}
}

public static class Commands
{
	public static void Do (string line)
	{
		// Empty words are dropped, so a blank line gives an empty array and takes the null case.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault())
		{
			case null:
				break;
			case "click":
				Click(w[1], w.Skip(2).FirstOrDefault());
				Host.Frame();
				break;
			case "key":
				// Host.Frame clears Input.keys at its end, so the key counts as down for this one
				// frame only.
				Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
				Host.Frame();
				break;
			case "press":
				Input.buttons.Add(w[1]);
				break;
			case "release":
				Input.buttons.Remove(w[1]);
				break;
			case "axis":
				// The axis name is every word between the first and the last, so "axis Mouse X 1"
				// sets "Mouse X" to 1.
				Input.axes[string.Join(" ", w[1..^1])] = Number(w[^1]);
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(w[1]), 0, 0);
				break;
			case "wait":
				// Frames last 1/30 s, so "wait 0.1" runs 3 frames and "wait 0.04" rounds 1.2 down
				// to one.
				for (int i = (int)Math.Round(Number(w[1]) * 30); i > 0 && !Host.quit; i--)
				{
					Host.Frame();
				}
				break;
			case "inspect":
				Inspect(Scenes.Find(w[1]));
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
		}
	}

	static float Number (string text) => float.Parse(text, CultureInfo.InvariantCulture);

	// As a UI button does: the public method of that name on the scene's behaviour that has it.
	static void Click (string name, string arg)
	{
		foreach (MonoBehaviour b in Host.Live<MonoBehaviour>())
		{
			// DeclaredOnly keeps inherited members such as MonoBehaviour.Invoke from matching; the
			// first active behaviour in Host.objects order that declares the name wins.
			MethodInfo method = b.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (method != null)
			{
				Type type = method.GetParameters().FirstOrDefault()?.ParameterType;
				// Only the first parameter is filled: a GameObject parameter gets the object of
				// that name from the whole scene, active or not, and any other type is converted
				// from the text, as "2" to int.
				object[] args = type == null ? null : new[] { type == typeof(GameObject) ? Scenes.Find(arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
				method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
				return;
			}
		}
		Console.WriteLine("No button calls " + name);
	}

	static void Inspect (GameObject o)
	{
		if (o == null)
		{
			Console.WriteLine("No such object");
			return;
		}
		Console.WriteLine($"{o.name}: active {o.activeSelf}, in hierarchy {o.activeInHierarchy}, position {o.transform.position}, rotation {o.transform.eulerAngles}");
		foreach (Component c in o.components)
		{
			Console.WriteLine("  " + c.GetType().Name + string.Concat(c.GetType().GetFields().Select(f => $" {f.Name}={Show(f.GetValue(c))}")));
		}
	}

	static string Show (object value) => value is UnityEngine.Object o ? o.name : value is ICollection list ? $"[{list.Count}]" : value?.ToString() ?? "null";
}
