using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's game in a fresh working folder (so PlayerPrefs start empty) and
/// drives it with the example's own commands. Fails a test whose scripts threw.</summary>
public abstract class Game : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "girafes-" + Guid.NewGuid().ToString("N"));
	readonly string oldFolder = Directory.GetCurrentDirectory();

	protected Game()
	{
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		Engine.Log = _ => { };
		UnityEngine.Random.InitState(1);
	}

	protected void Start(string scene) => Program.Start(scene);

	protected void Do(params string[] commands)
	{
		foreach (var c in commands) Program.Command(c);
	}

	protected static GameObject Obj(string name) => UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).First(g => g.name == name);
	protected static T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();
	protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
	protected static string Selected => EventSystem.current.currentSelectedGameObject?.name;

	public void Dispose()
	{
		Directory.SetCurrentDirectory(oldFolder);
		Directory.Delete(folder, true);
		Assert.Empty(Engine.Errors);
	}
}
