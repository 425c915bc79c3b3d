/*
 * Checks that Settings survive a BinaryFormatter round trip through a temp file, and that
 * Constants turns a hit tag into its rage and chase-bar changes, with zero for an unknown tag. The
 * assembly attribute runs the test classes one at a time, because they share static EngineHost
 * state and environment variables.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using DinoRunner;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DinoRunner.Tests
{
	public class BuildTests
	{
		[Fact]
		public void SettingsKeepTheirValuesThroughASaveFile()
		{
			var settings = new Settings { MusicVolume = 0.25f, EffectsVolume = 0.75f, VibrationsEnabled = true, CameraShakeEnabled = false, isAdsButtonTutorialShow = true };
			// Trimming any leading slash joins the name straight onto the Guid, so the file sits
			// in the temp folder rather than in a subfolder that does not exist.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + Constants.settingsFileName.TrimStart('/'));
			using (var stream = File.Create(file)) new BinaryFormatter().Serialize(stream, settings);
			Settings loaded;
			using (var stream = File.OpenRead(file)) loaded = (Settings)new BinaryFormatter().Deserialize(stream);
			File.Delete(file);
			Assert.Equal(0.25f, loaded.MusicVolume);
			Assert.Equal(0.75f, loaded.EffectsVolume);
			Assert.True(loaded.VibrationsEnabled);
			Assert.False(loaded.CameraShakeEnabled);
			Assert.True(loaded.isAdsButtonTutorialShow);
		}

		[Theory]
		[InlineData("Geiser", -2f, -5f)]
		[InlineData("Swamp", 0f, -2f)]
		[InlineData("NoSuchTag", 0f, 0f)]
		public void RageAndChaseBarsChangeByTheTagThatWasHit(string tag, float rage, float chase)
		{
			Assert.Equal(rage, Constants.getRageChangeValue(tag));
			Assert.Equal(chase, Constants.getChaseBarChangeValue(tag));
		}
	}
}
