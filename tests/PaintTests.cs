/*
 * Drives the paint scene through command lines and checks which craft shows, how GUI clicks edit
 * the chosen craft's procedural material and icons, and how the sun's light changes. Clicks aim at
 * rectangles the GUI recorded in the last frame, so a short wait must follow any change that
 * brings up new controls.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The paint scene's jobs, through the scene that the start builds.
public class PaintTests
{
	static ProceduralMaterial Substance(Launch g, int craft) { return (ProceduralMaterial)g.Get<Renderer>("Spacecraft0" + craft).sharedMaterial; }

	// A click at a fraction of the nth control of that text, as drawn in the last frame.
	static string Click(string text, float fx, float fy, int nth = 0)
	{
		Rect r = GUI.drawn.Where(d => d.Key == text).ElementAt(nth).Value;
		// Invariant culture keeps a dot as the decimal point in the command; a rect at x 100 with
		// width 200 and fx 0.25 gives x 150.
		return string.Format(CultureInfo.InvariantCulture, "click {0} {1}", r.x + r.width * fx, r.y + r.height * fy);
	}

	static int[] Shown(Launch g) { return Enumerable.Range(1, 6).Where(i => g.Obj("Spacecraft" + i).activeSelf).ToArray(); }

	[Fact]
	public void AChosenCraftShowsAloneAndItsSubstanceIsEditedInTheWindow()
	{
		using (Launch g = new Launch("paint"))
		{
			// Only craft 3 shows at start, and clicking the button drawn as 5 swaps it for craft
			// 5.
			Assert.Equal(new[] { 3 }, Shown(g));
			g.Do(Click("5", 0.5f, 0.5f));
			Assert.Equal(new[] { 5 }, Shown(g));
			ProceduralMaterial craft = Substance(g, 5);
			Assert.Same(craft, g.Get<Renderer>("previewMaterial").sharedMaterial);
			g.Do("wait 0.02");
			Assert.Equal(new[] { "Select_Model", "Parts_Color", "Glass_Color", "Shine", "Pattern" }, GUI.drawn.Select(d => d.Key).Where(k => craft.GetProceduralPropertyDescriptions().Any(p => p.name == k)));
			g.Do(Click("slider", 0.25f, 0.5f, 1));
			Assert.Equal(0.25f, craft.GetProceduralFloat("Shine"), 2);
			Color before = craft.GetProceduralColor("Parts_Color");
			g.Do(Click("picker", 0.3f, 0.3f));
			Color parts = craft.GetProceduralColor("Parts_Color");
			Assert.NotEqual(before, parts);
			Assert.Equal(0.5f, parts.b);
			// A click nine tenths down the three-entry grid is expected to pick index 2.
			g.Do(Click("Plain|Stripes|Checks", 0.5f, 0.9f), "wait 0.02");
			Assert.Equal(2, craft.GetProceduralEnum("Pattern"));
			// The chosen craft's icon takes its parts color, while the other five icons take its
			// glass color.
			Assert.Equal(parts, g.Get<GUITexture>("Icon5").color);
			Assert.All(new[] { 1, 2, 3, 4, 6 }, i => Assert.Equal(craft.GetProceduralColor("Glass_Color"), g.Get<GUITexture>("Icon" + i).color));
			float turn = g.Obj("Spacecraft1").transform.eulerAngles.y;
			g.Do("wait 2");
			// Spacecraft1 turns 30 degrees in two seconds, 15 a second.
			Assert.Equal(turn + 30, g.Obj("Spacecraft1").transform.eulerAngles.y, 1);
		}
	}

	[Fact]
	public void TheSunsIntensityFollowsATwentySecondCycle()
	{
		using (Launch g = new Launch("paint"))
		{
			Light sun = g.Get<Light>("Sun");
			Assert.Equal(0.3f, sun.intensity, 3);
			g.Do("wait 5");
			// Intensity falls 0.5 every five seconds: 0.3, then -0.2, then -0.7.
			Assert.Equal(-0.2f, sun.intensity, 2);
			g.Do("wait 5");
			Assert.Equal(-0.7f, sun.intensity, 2);
		}
	}
}
