// More library parts that the scenes do not place.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Rules
{
	public class LibraryPartsTests
	{
		/// <summary>
		/// Passes when the two points lie within 0.01 of each other, and puts the actual point in
		/// the failure message.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).magnitude < 0.01f, "" + actual);
		}

		[Fact]
		public void PasteGivesTheCopiedText()
		{
			Fx.Fresh();
			TextHelper.CopyToPasteboard("score 42");
			Assert.Equal("score 42", TextHelper.GetTextFromPasteboard());
		}

		[Fact]
		public void ScreenshotIsTakenAtFrameEndAtScreenSizeAndLoadsBack()
		{
			Fx.Fresh();
			Host.SetScreenSize(320, 200);
			Texture2D shot = null;
			// The shot callback is expected only after the frame ends, so it is still null right
			// after the coroutine starts.
			new GameObject("Shot").AddComponent<CanvasScaler>().StartCoroutine(ImageUtil.CreateScreenshotTexture2D(t => shot = t));
			Assert.Null(shot);
			// One frame later the texture should match the 320 by 200 screen set above.
			Host.RunFrames(1);
			Assert.Equal((320, 200), (shot.width, shot.height));
			// Encoding to PNG and loading the bytes back must keep the same size.
			var back = ImageUtil.GetTextureFromBytes(shot.EncodeToPNG());
			Assert.Equal((320, 200), (back.width, back.height));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TipsPanelClosesOnAKeyOrTouchHiddenBeforeItsCallback(bool touch)
		{
			Fx.Fresh();
			var canvas = new GameObject("Canvas").AddComponent<Canvas>();
			var panel = TipsPanel.GetPanel(Host.MakePrefab(() => new GameObject("Tips", typeof(TipsPanel))), canvas);
			var seen = new List<bool>();
			// Records whether the panel is still active at the moment its callback runs.
			panel.ShowPanel(() => seen.Add(panel.gameObject.activeSelf));
			// With no input for two frames the panel stays open and the callback has not run.
			Host.RunFrames(2);
			Assert.Empty(seen);
			if (touch)
			{
				Host.SetTouches(new Touch { phase = TouchPhase.Began });
			}
			else
			{
				Host.KeyDown(KeyCode.Space);
			}
			Host.RunFrames(2);
			// The callback runs exactly once and already sees the panel inactive, so hiding comes
			// before the callback; the next line relies on Unity's overloaded == to report the
			// destroyed panel as null.
			Assert.Equal(new[] { false }, seen);
			Assert.True(panel == null);
		}

		[Fact]
		public void SceneLoaderSpinsThenOpensTheSceneOnlyAfterItsWait()
		{
			Fx.Fresh();
			Host.RegisterScene("Next", () => new GameObject("Next"));
			AnimationSceneLoader loader = null;
			GameObject spinner = null;
			Fx.Scene(() =>
			{
				loader = new GameObject("Loader").AddComponent<AnimationSceneLoader>();
				spinner = new GameObject("Indicator", typeof(Image));
				spinner.transform.SetParent(loader.transform);
				loader.openSceneAfterDone = 0.5f;
			});
			// The Image child is expected to stay hidden until loading starts and to be shown as
			// soon as StartLoadScene is called.
			Assert.False(spinner.activeSelf);
			var progress = new List<float>();
			var loaded = new List<string>();
			loader.onSceneLoading += (l, s, p) => progress.Add(p);
			loader.onSceneLoaded += (l, s) => loaded.Add(s);
			loader.StartLoadScene("Next");
			Assert.True(spinner.activeSelf);
			// At 0.5 s the scene must not be open yet and reported progress stays below 0.9; by
			// 0.6 s it is open and onSceneLoaded has fired once with its name.
			Host.RunSeconds(0.5f);
			Assert.Null(Host.FindPath("Next"));
			Assert.True(progress.Max() < 0.9f);
			Host.RunSeconds(0.1f);
			Assert.NotNull(Host.FindPath("Next"));
			Assert.Equal(new[] { "Next" }, loaded);
		}

		[Theory]
		[InlineData(LoadSceneMode.Single, false)]
		[InlineData(LoadSceneMode.Additive, true)]
		public void ClickLoadsItsSceneInItsMode(LoadSceneMode mode, bool oldStays)
		{
			Fx.Fresh();
			Host.RegisterScene("Next", () => new GameObject("Next"));
			var click = new GameObject("Button").AddComponent<ClickOnLoadScene>();
			click.scene = "Next";
			click.mode = mode;
			click.LoadScene();
			Host.RunFrames(1);
			Assert.NotNull(Host.FindPath("Next"));
			// Single mode replaces the current scene, so Button is gone; Additive keeps it.
			Assert.Equal(oldStays, Host.FindPath("Button") != null);
		}

		[Theory]
		[InlineData(UpdateType.Update)]
		[InlineData(UpdateType.FixedUpdate)]
		[InlineData(UpdateType.LateUpdate)]
		public void CameraKeepsItsOffsetOnTheFollowedAxes(UpdateType loop)
		{
			Fx.Fresh();
			Transform ball = null;
			CameraFollow cam = null;
			Fx.Scene(() =>
			{
				ball = new GameObject("Ball").transform;
				cam = new GameObject("Camera").AddComponent<CameraFollow>();
				cam.transform.position = new Vector3(1, 5, -10);
				cam.target = ball;
				cam.updateType = loop;
				cam.autoStartFollow = true;
				cam.followX = false;
			});
			// The offset at start is (1,5,-10) from a ball at the origin; with the ball at
			// (4,2,30) y becomes 2+5=7, z becomes 30-10=20, and x stays 1 because followX is off.
			// All three update loops must give this result.
			ball.position = new Vector3(4, 2, 30);
			Host.RunSeconds(1);
			Near(new Vector3(1, 7, 20), cam.transform.position);
		}

		[Fact]
		public void FollowStartsWhenAskedWithThatMomentsOffsetAndStops()
		{
			Fx.Fresh();
			var ball = new GameObject("Ball").transform;
			var cam = new GameObject("Camera").AddComponent<TargetFollow>();
			cam.target = ball;
			ball.position = new Vector3(0, 0, 10);
			// Before StartFollow the camera must not move.
			Host.RunSeconds(0.5f);
			Near(Vector3.zero, cam.transform.position);
			// The offset is taken at this moment: camera z 0 minus ball z 10 gives -10, so a ball
			// at 30 puts the camera at 20.
			cam.StartFollow();
			ball.position = new Vector3(0, 0, 30);
			Host.RunSeconds(1);
			Near(new Vector3(0, 0, 20), cam.transform.position);
			cam.StopFollow();
			// After StopFollow the camera keeps z 20 wherever the ball goes.
			ball.position = new Vector3(0, 0, 50);
			Host.RunSeconds(0.5f);
			Near(new Vector3(0, 0, 20), cam.transform.position);
			// StartFollow without a target is expected to throw UnityException.
			Assert.Throws<UnityException>(() => new GameObject("Lost").AddComponent<TargetFollow>().StartFollow());
		}

		[Theory]
		[InlineData(Floater.FloatType.world)]
		[InlineData(Floater.FloatType.local)]
		public void FloaterSwingsBetweenWhereItStandsAndItsOffset(Floater.FloatType type)
		{
			Fx.Fresh();
			Floater f = null;
			Fx.Scene(() =>
			{
				f = new GameObject("Coin").AddComponent<Floater>();
				f.transform.SetParent(new GameObject("Parent").transform);
				// The parent sits at x 10 with no rotation or scale, so a world or a local up
				// offset points the same way and both modes expect the same heights.
				f.transform.parent.position = new Vector3(10, 0, 0);
				f.floatType = type;
				f.endPositionOffset = Vector3.up;
				f.duration = 0.5f;
			});
			var ys = new List<float>();
			for (int i = 0; i < 70; i++)
			{
				Host.RunFrames(1);
				Assert.Equal(10f, f.transform.position.x, 3);
				ys.Add(f.transform.position.y);
			}
			// Over the first 40 frames y must reach the offset height of 1, and after that it must
			// come back to its start at 0.
			Assert.Equal(1f, ys.Take(40).Max(), 3);
			Assert.Equal(0f, ys.Skip(40).Min(), 3);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TweenEasesToItsEndThenMayDestroyItself(bool autoDestroy)
		{
			Fx.Fresh();
			var t = new GameObject("Score").AddComponent<TweenObject>();
			// The object starts inactive, and StartTween is still expected to move it.
			t.gameObject.SetActive(false);
			t.autoDestroy = autoDestroy;
			t.speed = 6;
			t.StartTween(new Vector3(0, 0, -5), new Vector3(0, 0, 10));
			Host.RunFrames(1);
			// Speed 6 covers a tenth of the 15-unit gap in the first frame: -5 + 1.5 = -3.5.
			Near(new Vector3(0, 0, -3.5f), t.transform.position);
			Host.RunSeconds(2);
			Assert.Equal(autoDestroy, t == null);
			if (!autoDestroy)
			{
				// The eased position ends close to 10 but below it.
				Assert.InRange(t.transform.position.z, 9f, 9.99f);
			}
		}

		[Fact]
		public void TweenAtItsDefaultSpeedReachesANearEnd()
		{
			Fx.Fresh();
			var t = new GameObject("Score").AddComponent<TweenObject>();
			t.autoDestroy = false;
			t.StartTween(Vector3.zero, new Vector3(0, 0, 3));
			Host.RunSeconds(5);
			Assert.InRange(t.transform.position.z, 2.9f, 3f);
		}

		[Theory]
		[InlineData("Player", false)]
		[InlineData("Wall", true)]
		public void RecycledWhenHitByATaggedCollider(string tag, bool stays)
		{
			Fx.Fresh();
			GameObject item = null;
			Fx.Scene(() =>
			{
				item = new GameObject("Item", typeof(BoxCollider));
				// Only Enemy and Player are listed, so a Wall hitter leaves the item active;
				// recycling shows as the object going inactive.
				item.AddComponent<AutoRecycleOnCollision>().collisonTags = new[] { "Enemy", "Player" };
				// Both colliders sit at the origin and overlap; the Rigidbody on the hitter is
				// what lets Unity raise the collision.
				new GameObject("Hitter", typeof(BoxCollider), typeof(Rigidbody)).tag = tag;
			});
			Host.RunFrames(2);
			Assert.Equal(stays, item.activeSelf);
		}

		[Theory]
		[InlineData(false, false, true, -6, -6, 16, true)]
		[InlineData(false, false, true, 0, 0, 14, false)]
		[InlineData(true, false, false, 0, -6, 14, true)]
		[InlineData(true, false, false, -6, 0, 20, false)]
		[InlineData(false, true, false, 0, -6, 20, false)]
		public void RecycledWhenFurtherBehindOnAWatchedAxis(bool x, bool y, bool z, float px, float py, float pz, bool stays)
		{
			Fx.Fresh();
			var ball = new GameObject("Ball").transform;
			ball.position = new Vector3(0, 0, 20);
			var view = new GameObject("View").AddComponent<AutoRecycleBehindGameObject>();
			view.transform.position = new Vector3(px, py, pz);
			view.x = x;
			view.y = y;
			view.z = z;
			// The ball is at (0,0,20) and each axis allows 5. On z, a view at 16 is 4 behind and
			// stays, while one at 14 is 6 behind and is recycled. On x or y, a gap of 6 recycles
			// it. Gaps on axes that are not watched, like y and z in the third row, are ignored.
			view.behindDistance = new Vector3(5, 5, 5);
			view.theObject = ball;
			Host.RunFrames(1);
			Assert.Equal(stays, view.gameObject.activeSelf);
		}

		[Theory]
		[InlineData(false, 10f)]
		[InlineData(true, 7f)]
		public void FogFadesFromItsHeightToItsTargetOnlyWhenStarted(bool onSelf, float to)
		{
			Fx.Fresh();
			FadeInFog fade = null;
			GlobalFog fog = null;
			Fx.Scene(() =>
			{
				var g = new GameObject("Camera", typeof(GlobalFog));
				g.transform.position = new Vector3(0, 7, 0);
				fog = g.GetComponent<GlobalFog>();
				fade = g.AddComponent<FadeInFog>();
				fade.initFogHight = 2;
				fade.targetFogHight = 10;
				fade.targetOnSelf = onSelf;
				fade.duration = 0.25f;
			});
			// Before StartFadeIn the height is held at initFogHight.
			Host.RunSeconds(0.5f);
			Assert.Equal(2f, fog.height);
			fade.StartFadeIn();
			Host.RunSeconds(3);
			// After the fade the height is targetFogHight 10, or the object's own y of 7 when
			// targetOnSelf is set; Reset brings it back to 2.
			Assert.Equal(to, fog.height, 2);
			fade.Reset();
			Host.RunSeconds(0.5f);
			Assert.Equal(2f, fog.height);
		}

		[Theory]
		[InlineData(720, 1280, 0f)]
		[InlineData(1920, 1080, 1f)]
		public void CanvasMatchesWidthOnlyOnANarrowerScreen(int width, int height, float match)
		{
			Fx.Fresh();
			Host.SetScreenSize(width, height);
			var scaler = new GameObject("Canvas", typeof(CanvasScaler), typeof(AutoScaleWithScreen)).GetComponent<CanvasScaler>();
			// Starts from 0.5 so the test shows the component overwriting the value: portrait
			// 720x1280 gives 0 and landscape 1920x1080 gives 1.
			scaler.matchWidthOrHeight = 0.5f;
			Host.RunFrames(1);
			Assert.Equal(match, scaler.matchWidthOrHeight);
		}

		[Theory]
		[InlineData(true, true, false, 5f, 3)]
		[InlineData(false, true, false, 5f, 0)]
		[InlineData(true, false, true, 5f, 3)]
		[InlineData(true, false, false, 5f, 0)]
		[InlineData(true, true, false, 20f, 0)]
		public void TraceLogsEachIntervalWhenOnInRangeAndAsked(bool enable, bool auto, bool key, float z, int logs)
		{
			Fx.Fresh();
			var stdout = Console.Out;
			var output = new StringWriter();
			try
			{
				// Console output is captured to count trace lines, and the finally block restores
				// it so a failing assert does not leave Console writing into the StringWriter.
				Console.SetOut(output);
				var trace = new GameObject("Ball").AddComponent<TraceRecorder>();
				trace.transform.position = new Vector3(0, 0, z);
				trace.recordRangeZ = new[] { 0f, 10f };
				trace.recordKeys = new[] { KeyCode.T };
				trace.autoStartRecord = auto;
				if (enable)
				{
					trace.enabled = true;
				}
				if (key)
				{
					Host.KeyDown(KeyCode.T);
				}
				Host.RunSeconds(2);
			}
			finally
			{
				Console.SetOut(stdout);
			}
			// Splitting on the marker gives one more piece than there are matches. Two seconds
			// give 3 lines only when the recorder is enabled, z 5 lies inside 0 to 10, and
			// recording was started by autoStartRecord or by the T key. A z of 20 yields nothing.
			Assert.Equal(logs, output.ToString().Split("TracePosition:").Length - 1);
		}

		[Theory]
		[InlineData(true, true, 1)]
		[InlineData(false, true, 0)]
		[InlineData(true, false, 0)]
		public void KeyReleaseClicksAListeningInteractableButton(bool listening, bool interactable, int clicks)
		{
			Fx.Fresh();
			var button = new GameObject("Close", typeof(Button)).GetComponent<Button>();
			button.interactable = interactable;
			button.gameObject.AddComponent<KeyboardClickEvent>().isListening = listening;
			int n = 0;
			button.onClick.AddListener(() => n++);
			Host.KeyDown(KeyCode.Escape);
			Host.RunFrames(1);
			// Pressing the key must not click; only the release may click, and only once on a
			// listening, interactable button.
			Assert.Equal(0, n);
			Host.KeyUp(KeyCode.Escape);
			Host.RunFrames(1);
			Assert.Equal(clicks, n);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ColorPaintsOnlyItsRenderersOwnMaterial(bool onMesh)
		{
			Fx.Fresh();
			var shared = new Material(Shader.Find("Standard"));
			var ball = new GameObject("Ball", typeof(MeshRenderer)).GetComponent<Renderer>();
			var mesh = new GameObject("Mesh", typeof(MeshRenderer)).GetComponent<Renderer>();
			// Both renderers share one material, which starts white.
			ball.sharedMaterial = mesh.sharedMaterial = shared;
			var painter = ball.gameObject.AddComponent<ColorRenderer>();
			painter.meshObject = onMesh ? mesh.gameObject : null;
			painter.RenderColor(Color.red);
			// The painted renderer ends up red while the other keeps white, so the color goes to a
			// material of the painted renderer's own and not into the shared one. With meshObject
			// set, the mesh is painted instead of the ball.
			Assert.Equal(Color.red, (onMesh ? mesh : ball).sharedMaterial.color);
			Assert.Equal(Color.white, (onMesh ? ball : mesh).sharedMaterial.color);
		}

		[Fact]
		public void OnLoadListedObjectsShowAndDestroyOnAwakeGoes()
		{
			Fx.Fresh();
			GameObject hidden = null;
			Fx.Scene(() =>
			{
				hidden = new GameObject("Hidden");
				hidden.SetActive(false);
				new GameObject("Shower").AddComponent<AutoActiveOnAwake>().gameObjects = new[] { hidden };
				new GameObject("EditorOnly", typeof(DestroyOnAwake));
			});
			Host.RunFrames(1);
			Assert.True(hidden.activeSelf);
			// DestroyOnAwake removes its own object within the first frame.
			Assert.Null(Host.FindPath("EditorOnly"));
		}

		[Theory]
		[InlineData(LocalAdEntry.Platform.GooglePlay, true)]
		[InlineData(LocalAdEntry.Platform.iOS, false)]
		public void LocalAdEntrySupportsEachPlatformItLists(LocalAdEntry.Platform platform, bool supported)
		{
			// A plain object that needs no scene, so no Fx.Fresh here. Android and GooglePlay are
			// listed, so GooglePlay counts as supported and iOS does not.
			var entry = new LocalAdEntry { supportedPlatforms = new[] { LocalAdEntry.Platform.Android, LocalAdEntry.Platform.GooglePlay } };
			Assert.Equal(supported, entry.IsSupportPlatform(platform));
		}
	}
}
