// The library parts that the scenes do not place: cooldowns, Version, DateTimeUtil, MathUtil, ItemSpawn and ItemPool, DelayInvoke, Text localization, CollectionView.
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Selection = CollectionView<GameSkinItemBase>.ItemSelection;

namespace Rules
{
	// The processor a game would hand in: counts the manager's calls.
	public class TestCooldown : ItemCDProcessor
	{
		/// <summary>
		/// Counts the manager's callbacks; NonSerialized keeps them out of Unity's serialization.
		/// </summary>
		[NonSerialized] public int ticking, finished;

		public override string GetProcessorId()
		{
			return "TestCooldown";
		}

		public override void OnProcessTicking()
		{
			ticking++;
		}

		public override void OnProcessFinished()
		{
			finished++;
		}
	}

	/// <summary>
	/// The test class itself serves as the spawn priority source and the pool availability check,
	/// and is handed to both as this.
	/// </summary>
	public class LibraryTests : ItemSpawn<int>.ItemSpawnPriority, ItemPool<string>.IsItemAvailable
	{
		/// <summary>
		/// Builds one ItemCDManager whose only processor is a TestCooldown and returns that
		/// processor; calling it again after Host.Reset stands for a relaunch.
		/// </summary>
		static TestCooldown Cooldowns()
		{
			TestCooldown cd = null;
			Fx.Scene(() =>
			{
				var g = new GameObject("ItemCD");
				cd = g.AddComponent<TestCooldown>();
				g.AddComponent<ItemCDManager>().processorList = new ItemCDProcessor[] { cd };
			});
			return cd;
		}

		[Fact]
		public void CooldownTicksUntilItsEndThenFinishesOnce()
		{
			Fx.Fresh();
			var cd = Cooldowns();
			var m = ItemCDManager.Instance;
			Assert.True(m.StartItemCD<TestCooldown>(TimeSpan.FromHours(1)));
			// A second start while the cooldown is still running is refused.
			Assert.False(m.StartItemCD<TestCooldown>(TimeSpan.FromHours(1)));
			Host.RunSeconds(0.5f);
			Assert.True(cd.ticking > 0);
			Assert.True(m.IsItemOnCDTicking<TestCooldown>());
			Assert.True(m.ResetCDFinishedTime<TestCooldown>(TimeSpan.Zero));
			// Moving the end fails for a type that is not a registered processor.
			Assert.False(m.ResetCDFinishedTime<ItemCDManager>(TimeSpan.Zero));
			Host.RunSeconds(0.5f);
			int ticks = cd.ticking;
			Host.RunSeconds(0.5f);
			// Once the end has passed, ticking stops and finish is reported exactly once, after
			// which the cooldown can start again.
			Assert.Equal(ticks, cd.ticking);
			Assert.Equal(1, cd.finished);
			Assert.False(m.IsItemOnCDTicking<TestCooldown>());
			Assert.True(m.StartItemCD<TestCooldown>(TimeSpan.FromHours(1)));
		}

		[Fact]
		public void RunningCooldownWithItsMovedEndIsRestoredOnNextLaunch()
		{
			var dir = Fx.Fresh();
			Cooldowns();
			ItemCDManager.Instance.StartItemCD<TestCooldown>(TimeSpan.FromHours(1));
			// The sleep makes the current time differ from the start, so the check below can tell
			// that the new end is measured from the start.
			System.Threading.Thread.Sleep(5);
			ItemCDManager.Instance.ResetCDFinishedTime<TestCooldown>(TimeSpan.FromHours(2));
			Host.Reset();
			// Reusing the folder from Fx.Fresh lets the second manager read the saved cooldown.
			Host.PersistentDataPath = dir;
			var cd = Cooldowns();
			Assert.True(ItemCDManager.Instance.IsItemOnCDTicking<TestCooldown>());
			Assert.Equal(TimeSpan.FromHours(2).Ticks, cd.EndTicks - cd.StartTicks);
		}

		/// <summary>
		/// Parts compare as numbers: 10 beats 9, 1.2.3 is below 1.3, and a trailing .0 counts as
		/// greater than no part at all.
		/// </summary>
		[Theory]
		[InlineData("1.10", "1.9", true)]
		[InlineData("1.2.3", "1.3", false)]
		[InlineData("1.2.0", "1.2", true)]
		public void VersionGreaterThan(string a, string b, bool greater)
		{
			Assert.Equal(greater, Version.Parse(a).GT(Version.Parse(b)));
		}

		[Fact]
		public void VersionEqualityIsByText()
		{
			Assert.True(Version.Parse("1.2").GE(Version.Parse("1.2")));
			// Equality is by text, so 1.02 is not equal to 1.2 and is not greater either.
			Assert.False(Version.Parse("1.02").GE(Version.Parse("1.2")));
			Assert.False(Version.Parse("1.2").GE(Version.Parse("1.3")));
			Assert.Throws<FormatException>(() => Version.Parse("1.x"));
		}

		/// <summary>
		/// s, m, h and d scale the number to TimeSpan ticks (30 s = 30 x 10,000,000); t takes the
		/// number as raw ticks; an unknown suffix gives zero.
		/// </summary>
		[Theory]
		[InlineData("30s", 300000000L)]
		[InlineData("5m", 3000000000L)]
		[InlineData("2h", 72000000000L)]
		[InlineData("1d", 864000000000L)]
		[InlineData("7t", 7L)]
		[InlineData("5x", 0L)]
		public void TimeSpanSuffixes(string text, long ticks)
		{
			Assert.Equal(ticks, DateTimeUtil.GetTimeSpanFromString(text).Ticks);
		}

		[Fact]
		public void TimeSpanWithABadNumberThrowsAndUnixTimeIsNow()
		{
			Assert.Throws<FormatException>(() => DateTimeUtil.GetTimeSpanFromString("xs"));
			// UnixTimeSpan is in seconds and must lie within one second of now.
			Assert.InRange(DateTimeUtil.UnixTimeSpan - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0, -1, 1);
		}

		/// <summary>
		/// Both values cut to 1.00 and count as equal; 0.999 cuts to 0.99, so it differs from 1.00
		/// although it is closer.
		/// </summary>
		[Theory]
		[InlineData(1.009f, 1.001f, true)]
		[InlineData(0.999f, 1.0f, false)]
		public void FloatEqualTruncatesToHundredths(float a, float b, bool equal)
		{
			Assert.Equal(equal, MathUtil.FloatEqual(a, b));
		}

		public int GetPriority(int item)
		{
			return item;
		}

		public bool IsItemAvailable(string item)
		{
			return item.EndsWith("+");
		}

		[Fact]
		public void SpawnNeverPicksAZeroPriorityItem()
		{
			// GetPrefab returns an index. The priorities 2, 0 and 3 sum to 5, so index 1, with
			// priority 0, is never picked, and all-zero priorities give -1.
			var spawn = new ItemSpawn<int>(new[] { 2, 0, 3 }, this);
			var picked = new HashSet<int>();
			for (int i = 0; i < 300; i++)
			{
				picked.Add(spawn.GetPrefab());
			}
			Assert.Equal(5, spawn.SumPriority);
			Assert.Equal(new HashSet<int> { 0, 2 }, picked);
			Assert.Equal(-1, new ItemSpawn<int>(new[] { 0, 0 }, this).GetPrefab());
		}

		[Fact]
		public void PoolGivesTheFirstAvailableItemOfThatPrefab()
		{
			var pool = new ItemPool<string>(2, 4, this);
			pool.PushNewItemInstance(0, "busy");
			pool.PushNewItemInstance(0, "a+");
			pool.PushNewItemInstance(0, "b+");
			pool.PushNewItemInstance(1, "busy");
			// Returns the first available item pushed for prefab 0, skipping busy; prefab 1 has no
			// available item, so it gives null.
			Assert.Equal("a+", pool.GetAvailableItem(0));
			Assert.Null(pool.GetAvailableItem(1));
		}

		[Fact]
		public void DelayInvokeRunsOnceAfterTheDelayUnlessCancelledOrRunNow()
		{
			Fx.Fresh();
			var g = new GameObject("Host", typeof(Text));
			int runs = 0;
			// The Text component gives the object a behaviour to run on. At 0.4 s nothing has run;
			// by 0.6 s it has run once.
			g.DelayInvoke(0.5f, () => runs++);
			Host.RunSeconds(0.4f);
			Assert.Equal(0, runs);
			Host.RunSeconds(0.2f);
			Assert.Equal(1, runs);
			g.DelayInvoke(0.5f, () => runs += 10).CanelInvoke();
			// The cancelled call never runs; InvokeNow runs at once and not again later, so the
			// count stays at 101.
			g.DelayInvoke(0.5f, () => runs += 100).InvokeNow();
			Assert.Equal(101, runs);
			Host.RunSeconds(1f);
			Assert.Equal(101, runs);
		}

		[Fact]
		public void DelayInvokeOnABareObjectUsesATemporaryHostRemovedEvenIfTheActionThrows()
		{
			Fx.Fresh();
			int runs = 0;
			new GameObject("Bare").DelayInvoke(0.1f, () =>
			{
				runs++;
				throw new InvalidOperationException();
			});
			// An object with no behaviour gets a temporary DelayInvoke object, which must be gone
			// after the call even though the action throws.
			Assert.NotNull(Host.FindPath("DelayInvoke"));
			Host.RunSeconds(0.3f);
			Assert.Equal(1, runs);
			Assert.Null(Host.FindPath("DelayInvoke"));
		}

		[Fact]
		public void TextLocalizationNeedsItsComponents()
		{
			Fx.Fresh();
			// A one-language term table; {[SCORE]} marks the parameter filled in below.
			Host.RegisterAsset("I2Languages", new TextAsset("Key,Type,Desc,English\nScoreIs,Text,,Score: {[SCORE]}\nTitle,Text,,Best\n"));
			var full = new GameObject("Full", typeof(Text), typeof(Localize), typeof(LocalizationParamsManager)).GetComponent<Text>();
			var plain = new GameObject("Plain", typeof(Text), typeof(Localize)).GetComponent<Text>();
			Assert.True(full.SetLocalizedTerm("ScoreIs", "SCORE", 42));
			Assert.Equal("Score: 42", full.text);
			Assert.True(full.SetLocalizedParameter("SCORE", 7));
			Assert.Equal("Score: 7", full.text);
			Assert.Throws<NullReferenceException>(() => full.SetLocalizedParameter("SCORE", null));
			// Without LocalizationParamsManager, calls that take a parameter return false and
			// leave the text empty, while a term with no parameter still works.
			Assert.False(plain.SetLocalizedTerm("ScoreIs", "SCORE", 42));
			Assert.False(plain.SetLocalizedParameter("SCORE", 42));
			Assert.Equal("", plain.text);
			Assert.True(plain.SetLocalizedTerm("Title"));
			Assert.Equal("Best", plain.text);
			Assert.Equal("Best", "Title".GetLocalizedString());
		}

		[Theory]
		[InlineData(Selection.Single, false)]
		[InlineData(Selection.Multiple, true)]
		public void SingleSelectionClearsTheOtherItem(Selection mode, bool firstStays)
		{
			Fx.Fresh();
			var items = new GameSkinItemBase[2];
			var changes = new List<string>();
			Fx.Scene(() =>
			{
				var content = new GameObject("Content");
				for (int i = 0; i < 2; i++)
				{
					var g = new GameObject("Item" + i, typeof(Button));
					g.transform.SetParent(content.transform);
					items[i] = g.AddComponent<GameSkinItemBase>();
					items[i].lockMark = new GameObject("Lock");
					items[i].selectedMark = new GameObject("Mark");
				}
				var view = content.AddComponent<CollectionView<GameSkinItemBase>>();
				view.contentView = content;
				view.itemSelection = mode;
				// Records each change as the item name plus + or -, in the order events fire.
				view.onItemSelectionChanged += (item, selected) => changes.Add(item.name + (selected ? "+" : "-"));
			});
			Host.RunFrames(1);
			Assert.True(Host.Click("Content/Item0"));
			Assert.True(Host.Click("Content/Item1"));
			Assert.Equal(firstStays, items[0].Selected);
			Assert.Equal(firstStays, items[0].selectedMark.activeSelf);
			Assert.True(items[1].Selected);
			// In Single mode the second click first clears Item0 and then selects Item1; in
			// Multiple mode both stay selected.
			Assert.Equal(firstStays ? "Item0+ Item1+" : "Item0+ Item0- Item1+", string.Join(" ", changes));
		}
	}
}
