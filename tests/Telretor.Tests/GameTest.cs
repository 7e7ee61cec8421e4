// Shared steps of the tests: a fresh game in a data folder of its own, built by the host's scene builder
// and driven through the host's commands and the engine's player loop, as a player would.
using System;
using System.IO;
using Host;
using Telretor.Application;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telretor.Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly string data = Path.Combine(Path.GetTempPath(), "telretor-tests", Guid.NewGuid().ToString("N"));
		protected Controller controller;

		/// <summary>Builds the scene on the data folder; prepare runs before the first frame (e.g. to set stored values).</summary>
		protected Controller Launch(Action prepare = null)
		{
			controller = Scene.Build(data);
			prepare?.Invoke();
			// Each launch is a new run of the program: the settings it reads once a run are read again.
			Audio.Sound.state = (Audio.Sound.State)Storage.GetInt("states.sound");
			Audio.Music.state = (Audio.Music.State)Storage.GetInt("states.music");
			Vibration.state = (Vibration.State)Storage.GetInt("states.vibration");
			Platform.Ad.state = (Platform.Ad.State)Storage.GetInt("states.ad");
			Player.Frame();
			return controller;
		}

		/// <summary>Launches with the daily reward already taken today, so the game opens on the menu.</summary>
		protected Controller LaunchToMenu(Action prepare = null)
		{
			Launch(() =>
			{
				Storage.SetInt("promotion.time", Times.Now());
				prepare?.Invoke();
			});
			Wait(1);
			return controller;
		}

		protected static void Wait(double seconds) => Player.Run(seconds);

		protected static void Click(string name) => Assert.True(Commands.Click(name), "no active button " + name);

		public void Dispose()
		{
			try { Directory.Delete(data, true); } catch (IOException) { }
		}
	}
}
