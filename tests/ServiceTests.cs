using System.Globalization;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// The ship store, the boards and achievements, Facebook and the house ads, through the game scene.
public class ServiceTests
{
	static string Sprite(Launch g, string name) { return g.Get<SpriteText>(name).Text; }

	[Fact]
	public void TheSelectedShipFliesAndStaysSelectedAfterARelaunch()
	{
		using (Launch g = new Launch())
		{
			g.Do("UnlockManager Select5");
			Assert.Equal("Item5", Sprite(g, "CurrentName"));
			g.Fly();
			Assert.Equal("Ship5(Clone)", g.Player.currentShipModel.name);
			Assert.Equal(6, g.Player.currentShipModel.transform.localScale.x);
			g.Relaunch();
			Assert.Equal(5, g.Get<UnlockManager>("UnlockManager").currentlySelectedIndex);
			g.Fly();
			Assert.Equal("Ship5(Clone)", g.Player.currentShipModel.name);
		}
	}

	[Fact]
	public void ARunEarnsATenthOfItsScoreInPointsKeptAcrossLaunches()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			// A crash at 257 gives 25 points, the tenth rounded down; the relaunch loads the 25
			// back, and AddMorePoints adds 5000, giving 5025.
			g.Crash(257);
			Assert.Equal("25", Sprite(g, "PointsGameOver"));
			Assert.Equal("My Points: 25", Sprite(g, "TotalPointsGameOver"));
			g.Relaunch();
			Assert.Equal(25, g.Get<UnlockManager>("UnlockManager").currentCoins);
			g.Do("UnlockManager AddMorePoints");
			Assert.Equal("My Points: 5025", Sprite(g, "TotalPoints"));
		}
	}

	[Fact]
	public void APurchaseIsRefusedUnpaidAndThePurchaseCanvasOpensAndCloses()
	{
		using (Launch g = new Launch())
		{
			Canvas purchase = g.Get<Canvas>("PurchaseCanvas");
			Assert.False(purchase.enabled);
			g.Do("UnlockManager RemoveADS");
			Assert.True(purchase.enabled);
			g.Do("UnlockManager Purchase_Close");
			Assert.False(purchase.enabled);
			// After the buy click the canvas is still open at 0.9 seconds and closed by 1.1, with
			// the refusal printed.
			g.Do("UnlockManager RemoveADS", "UnlockManager purchaseBtn_Click", "wait 0.9");
			Assert.True(purchase.enabled);
			g.Do("wait 0.2");
			Assert.Contains("Billing: add.free.new.tunnels refused, unpaid", g.Output);
			Assert.False(purchase.enabled);
			g.Do("UnlockManager Enter");
			Assert.DoesNotContain("no receiver", g.Output);
		}
	}

	[Fact]
	public void UnlockItemSpendsPointsOnlyWhenThereAreMoreThanItsCost()
	{
		using (Launch g = new Launch())
		{
			UnlockManager store = g.Get<UnlockManager>("UnlockManager");
			// 5000 added points less item 3's cost leave 2000, and item 3 is saved as unlocked.
			g.Do("UnlockManager AddMorePoints", "UnlockManager Select3", "UnlockManager UnlockItem");
			Assert.Equal(2000, store.currentCoins);
			Assert.Equal("My Points: 2000", Sprite(g, "TotalPoints"));
			Assert.True(ES2.Load<bool>("Item3"));
			// With 2000 left, items 2 and 7 are each refused: points stay, nothing is saved, and
			// each refusal prints one line.
			g.Do("UnlockManager Select2", "UnlockManager UnlockItem", "UnlockManager Select7", "UnlockManager UnlockItem");
			Assert.Equal(2000, store.currentCoins);
			Assert.False(ES2.Exists("Item2") || ES2.Exists("Item7"));
			Assert.Equal(2, g.Count("notenoughpoints"));
		}
	}

	[Fact]
	public void SignInAMomentAfterStartShowsTheBoardsWithTheSavedBests()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			g.Crash(257);
			Assert.Equal(1, g.Count("257 sent to LEADERBOARD_ID_SURVIVAL"));
			g.Relaunch();
			// The first launch already printed one sign-in; the relaunch's sign-in lands between
			// 1.1 and 1.3 seconds, bringing the count to 2, and the boards then show the saved
			// best of 257.
			g.Do("wait 1.1");
			Assert.Equal(1, g.Count("player signed in"));
			g.Do("wait 0.2");
			Assert.Equal(2, g.Count("player signed in"));
			Assert.Contains("Google Play boards: LEADERBOARD_ID_SURVIVAL 257", g.Output);
		}
	}

	[Fact]
	public void AnAchievementIsSentOnceEvenAcrossLaunches()
	{
		using (Launch g = new Launch())
		{
			// A repeated submit prints one unlock, and the submit after the relaunch prints none,
			// so the sent state is kept across launches.
			g.Do("GamePlayGlobal SubmitAchievements 3", "GamePlayGlobal SubmitAchievements 3", "GamePlayGlobal ShowAchievements");
			Assert.Equal(1, g.Count("ACHIEVEMENT_ID_3 unlocked"));
			Assert.Contains("Google Play achievements: ACHIEVEMENT_ID_3", g.Output);
			g.Relaunch();
			g.Do("GamePlayGlobal SubmitAchievements 3");
			Assert.Equal(1, g.Count("ACHIEVEMENT_ID_3 unlocked"));
		}
	}

	[Fact]
	public void LogInPostsAScreenshotOfTheScreenASecondLater()
	{
		using (Launch g = new Launch())
		{
			string image = Path.Combine(g.Data, "image");
			g.Do("Facebook LogIn", "wait 0.9");
			// The screenshot file is absent at 0.9 seconds and present by 2 seconds, and the
			// printed post reports its exact length.
			Assert.False(File.Exists(image));
			g.Do("wait 1.1");
			byte[] png = File.ReadAllBytes(image);
			Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
			Assert.Equal(new byte[] { 0, 0, 5, 0, 0, 0, 2, 208 }, png.Skip(16).Take(8));
			Assert.Contains("FB: POST me/photos kept " + png.Length + " bytes", g.Output);
		}
	}

	[Fact]
	public void AShareUnlocksMineModeWithSevenMinesATunnelAfterTheFirst()
	{
		using (Launch g = new Launch())
		{
			g.Do("Facebook Share", "GamePlay MineMode", "wait 0.02");
			Assert.Equal(1, g.Spawn.currGameMode);
			// Active tunnels are ordered by z, nearest first: it holds no mines, the next two hold
			// seven each, and every child of a tunnel is a mine.
			Transform[] tunnels = Engine.objects.Where(o => o.GetComponent<Tunnel>() != null && o.activeInHierarchy).Select(o => o.transform).OrderBy(t => t.position.z).ToArray();
			Assert.Equal(new[] { 0, 7, 7 }, tunnels.Select(t => t.Cast<Transform>().Count(c => c.name.StartsWith("Mine"))));
			Assert.All(tunnels, t => Assert.Equal(t.Cast<Transform>().Count(c => c.name.StartsWith("Mine")), t.Cast<Transform>().Count()));
		}
	}

	[Fact]
	public void OnlyASuccessfulShareUnlocksMineMode()
	{
		// A cancelled or failed share leaves mine mode locked and shows the share canvas instead
		// of the player; a result with a post id, or an empty one, unlocks it.
		foreach (var outcome in new[] { new { result = new Result { Cancelled = true }, unlocks = false }, new { result = new Result { Error = "network" }, unlocks = false },
			new { result = new Result { PostId = "post_9" }, unlocks = true }, new { result = new Result(), unlocks = true } })
			using (Launch g = new Launch())
			{
				g.Obj("Facebook").SendMessage("OnShare", outcome.result);
				g.Do("GamePlay MineMode");
				Assert.Equal(outcome.unlocks, g.Player.gameObject.activeSelf);
				Assert.Equal(!outcome.unlocks, g.Get<Canvas>("ShareCanvas").enabled);
			}
	}

	[Fact]
	public void TheChosenRowsAdCyclesItsFramesAndOpensItsGameLink()
	{
		using (Launch g = new Launch())
		{
			Material frame = g.Get<Renderer>("MovieTexture").material;
			g.Do("wait 0.1", "AddsManger PlayVideoAddGlowNight", "wait 0.02");
			// Rows: name*frames base*frame count*seconds per frame*game link.
			string[] row = File.ReadLines(Path.Combine(WWW.serverFolder, "ads.example", "glownight", "GlowNightAdds.txt")).Select(l => l.Split('*')).First(r => g.Output.Contains(r[4]));
			float seconds = float.Parse(row[3], CultureInfo.InvariantCulture);
			Assert.True(g.Obj("AddMenu").activeSelf);
			Assert.Equal(row[0] + "_0.png", frame.mainTexture.name);
			// One and a half frame times lands mid second frame; the further wait of frame count
			// less one brings the total to count plus a half frames, wrapping to frame 0, e.g. 4
			// frames of 0.5 seconds: 0.75 plus 1.5 is 2.25 seconds.
			g.Do("wait " + (seconds * 1.5f).ToString(CultureInfo.InvariantCulture));
			Assert.Equal(row[0] + "_1.png", frame.mainTexture.name);
			g.Do("wait " + (seconds * (int.Parse(row[2]) - 1)).ToString(CultureInfo.InvariantCulture));
			Assert.Equal(row[0] + "_0.png", frame.mainTexture.name);
			// Yes prints the link and closes the menu; No closes it without opening anything.
			g.Do("AddsManger YesPressed");
			Assert.Contains("OpenURL " + row[4], g.Output);
			Assert.False(g.Obj("AddMenu").activeSelf);
			g.Do("AddsManger PlayVideoAddGlowNight", "AddsManger NoPressed");
			Assert.False(g.Obj("AddMenu").activeSelf);
		}
	}

	[Fact]
	public void NoAdListOrAShortRowGivesNoAdAndTheGameRunsOn()
	{
		string server = WWW.serverFolder;
		WWW.serverFolder = Path.Combine(Path.GetTempPath(), "tunnel-ads-" + System.Guid.NewGuid().ToString("N"));
		try
		{
			using (Launch g = new Launch())
			{
				g.Do("wait 0.1", "AddsManger PlayVideoAddGlowNight");
				Assert.False(g.Obj("AddMenu").activeSelf);
				g.Fly();
				g.Do("wait 1");
				// The player moved forward, so the missing list did not stop the run.
				Assert.True(g.Player.transform.position.z > 1);
				string list = Path.Combine(WWW.serverFolder, "ads.example", "glownight");
				Directory.CreateDirectory(list);
				// This row has four fields, no game link at index 4, and still gives no ad.
				File.WriteAllText(Path.Combine(list, "GlowNightAdds.txt"), "C*http://ads.example/glownight/frames/C_*1*0.5\n");
				g.Relaunch();
				g.Do("wait 0.1", "AddsManger PlayVideoAddGlowNight");
				Assert.False(g.Obj("AddMenu").activeSelf);
			}
		}
		finally
		{
			// The static folder is restored so later tests read the real list; tests run one at a
			// time, per the collection attribute.
			if (Directory.Exists(WWW.serverFolder)) Directory.Delete(WWW.serverFolder, true);
			WWW.serverFolder = server;
		}
	}
}
