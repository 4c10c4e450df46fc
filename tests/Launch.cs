using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A launch of the start's scene in a data folder of its own, its printed lines kept.
public class Launch : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "tunnel-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string scene;

	public Launch(string scene = "game")
	{
		this.scene = scene;
		Application.persistentDataPath = Data;
		Console.SetOut(output);
		Scene.Build(scene);
	}

	public void Relaunch() { Scene.Build(scene); }

	public string Output { get { return output.ToString(); } }

	public int Count(string text) { return Output.Split('\n').Count(l => l.Contains(text)); }

	public void Do(params string[] lines) { foreach (string line in lines) Scene.Do(line); }

	// Any scene object by name, shown or not.
	public GameObject Obj(string name) { return Engine.objects.First(o => o.name == name); }

	public T Get<T>(string name) { return Obj(name).GetComponent<T>(); }

	public SpawnManager Spawn { get { return Get<SpawnManager>("GamePlay"); } }
	public PlayerScript Player { get { return Get<PlayerScript>("Player"); } }

	// A run of the mode, past its countdown.
	public void Fly(string mode = "SurvivalMode") { Do("GamePlay " + mode, "wait 3.1"); }

	public void Crash(int score)
	{
		SpawnManager.currScoreInt = score;
		Do("hit 8");
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (Directory.Exists(Data)) Directory.Delete(Data, true);
		Assert.Empty(Engine.errors);
	}
}
