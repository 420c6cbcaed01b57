/*
 * xUnit checks of the menu flow, each building a Game from optional "key=value" saved preferences
 * and driving it with text commands passed to Run, whose returned text the asserts search. Shows
 * pairs an object name with a fragment expected in that object's description, and Get reads a
 * vector property. Every Game is disposed by its using block; the last test instead runs
 * Program.Main on redirected console streams and a temporary prefs file.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BootKeepsTheScreenAwakeAndOpensTheSplashThenTheMenu ()
	{
		using (Game g = new Game ()) {
			// The first show comes before Continue, so the splash scene is already loaded at
			// start, with its time scale, volume and sleep settings in place.
			Assert.Contains ("scene Splash: time scale 1, volume 1, screen never sleeps", g.Run ("show"));
			Assert.Contains ("scene Main Menu", g.Run ("click Continue", "show"));
		}
	}

	[Fact]
	public void MenuOpensOnSavedProgress ()
	{
		// The saved values seed the menu: $3000 cash, sound off, three unlocked levels and
		// upgradeH1 at 2, which later shows Machine Gun 2 and the Upgraded 2 mark.
		using (Game g = new Game ("Cash=3000", "Sound=0", "Unlocked Levels=3", "upgradeH1=2")) {
			Assert.Contains ("ad: banner at bottom", g.Run ("click Continue"));
			Assert.Contains ("volume 0,", g.Run ("show"));
			g.Shows ("Sound", "Image Sound Off");
			g.Shows ("Cash", "Text \"$3000\"");
			// With Unlocked Levels=3, Level 3 is a plain interactable button and Level 4 is not.
			g.Shows ("Level 3", "  Button\n");
			g.Shows ("Level 4", "Button not interactable");
			g.Shows ("Main Panel", ": active");
			Assert.Contains ("0=0", g.Run ("prefs"));
			g.Run ("click Play");
			g.Shows ("Helicopter 0", ": active");
			g.Shows ("Machine Gun 2", ": active");
			g.Shows ("Locked", "inactive");
			g.Shows ("Battle", "  Button\n");
			g.Run ("click Upgrade");
			g.Shows ("Upgraded 2", ": active");
		}
	}

	[Fact]
	public void SoundButtonMutesAndUnmutes ()
	{
		using (Game g = new Game ()) {
			// The first Sound click stores Sound=0 and sets volume 0; the second brings volume 1
			// back.
			g.Run ("click Continue", "click Sound");
			Assert.Contains ("volume 0,", g.Run ("show"));
			g.Shows ("Sound", "Image Sound Off");
			Assert.Contains ("Sound=0", g.Run ("prefs"));
			g.Run ("click Sound");
			Assert.Contains ("volume 1,", g.Run ("show"));
			g.Shows ("Sound", "Image Sound On");
		}
	}

	[Fact]
	public void HelicopterSelectionBrowsesTheThreeHelicopters ()
	{
		using (Game g = new Game ("Cash=2500")) {
			g.Run ("click Continue", "click Play");
			Assert.Contains ("snapshot Helicopter Selection", g.Run ("show"));
			g.Shows ("Cash", "\"$2500\"");
			g.Shows ("Previous Helicopter", "inactive");
			// Starting at helicopter 0 with $2500, helicopter 1 costs $2000, so Purchase is
			// offered and Battle stays disabled until it is owned; helicopter 2 costs $5000,
			// Purchase is hidden, and as the last one its Next button is hidden too.
			g.Run ("click \"Next Helicopter\"");
			g.Shows ("Helicopter 0", "inactive");
			g.Shows ("Helicopter 1", ": active");
			g.Shows ("Price", "\"$2000\"");
			g.Shows ("Purchase", ": active");
			g.Shows ("Battle", "not interactable");
			g.Run ("click \"Next Helicopter\"");
			g.Shows ("Price", "\"$5000\"");
			g.Shows ("Purchase", "inactive");
			g.Shows ("Next Helicopter", "inactive");
			g.Run ("click \"Previous Helicopter\"", "click \"Previous Helicopter\"");
			g.Shows ("Helicopter 0", ": active");
			g.Shows ("Locked", "inactive");
			g.Run ("click \"Helicopter Back\"");
			Assert.Contains ("snapshot Other Sounds", g.Run ("show"));
			g.Shows ("Main Panel", ": active");
			g.Shows ("Helicopter Selection", "inactive");
		}
	}

	[Fact]
	public void PurchaseOwnsTheHelicopterForGood ()
	{
		using (Game g = new Game ("Cash=2500")) {
			// 2500 − 2000 leaves Cash=500; after Restart, Battle stays enabled and $500 is shown,
			// so the purchase is kept in saved preferences.
			g.Run ("click Continue", "click Play", "click \"Next Helicopter\"", "click Purchase");
			Assert.Contains ("Cash=500", g.Run ("prefs"));
			g.Shows ("Battle", "  Button\n");
			g.Shows ("Locked", "inactive");
			g.Restart ();
			g.Run ("click Continue", "click Play", "click \"Next Helicopter\"");
			g.Shows ("Battle", "  Button\n");
			g.Shows ("Cash", "\"$500\"");
		}
	}

	[Fact]
	public void GunUpgradesAreBoughtInOrderWithEnoughCash ()
	{
		// With $600, Tier 2 fails first with Not Enough Coins, while Tier 1 leaves $100, so Tier 1
		// costs 500 and Tier 2 then fails again.
		using (Game g = new Game ("Cash=600")) {
			g.Run ("click Continue", "click Play", "click Upgrade");
			g.Shows ("Upgrade Panel", ": active");
			g.Run ("click Upgrade");
			g.Shows ("Upgrade Panel", "inactive");
			g.Run ("click Upgrade", "click \"Tier 2\"");
			g.Shows ("Are You Sure", ": active");
			g.Run ("click Yes");
			g.Shows ("Are You Sure", "inactive");
			g.Shows ("Not Enough Coins", ": active");
			// 91 frames are enough for the warning to close itself.
			g.Run ("frames 91");
			g.Shows ("Not Enough Coins", "inactive");
			g.Run ("click \"Tier 1\"", "click Yes");
			g.Shows ("Machine Gun 1", ": active");
			g.Shows ("Upgraded 1", ": active");
			g.Shows ("Cash", "\"$100\"");
			Assert.Contains ("upgradeH1=1", g.Run ("prefs"));
			g.Run ("click \"Tier 2\"", "click Yes");
			g.Shows ("Not Enough Coins", ": active");
			g.Shows ("Machine Gun 2", "inactive");
			g.Run ("click \"Tier 1\"", "click No");
			g.Shows ("Are You Sure", "inactive");
		}
	}

	[Fact]
	public void LevelSelectionPagesAndStartsALevel ()
	{
		using (Game g = new Game ("Unlocked Levels=2")) {
			g.Run ("click Continue", "click Play", "click Battle");
			Assert.Contains ("Active Helicopter=0", g.Run ("prefs"));
			// The first page ends at Level 5; after three Next Page clicks the fourth page starts
			// at Level 16 with a Sea background and no Next Page, so pages hold 1–5, 6–10, 11–15
			// and 16 onward.
			g.Shows ("Level 5", ": active");
			g.Shows ("Level 6", "inactive");
			g.Shows ("Previous Page", "inactive");
			g.Run ("click \"Next Page\"", "click \"Next Page\"", "click \"Next Page\"");
			g.Shows ("Level Background", "Image Sea");
			g.Shows ("Level 16", ": active");
			g.Shows ("Level 15", "inactive");
			g.Shows ("Next Page", "inactive");
			g.Run ("click \"Previous Page\"", "click \"Previous Page\"", "click \"Previous Page\"");
			g.Shows ("Level 1", ": active");
			g.Run ("click \"Level Back\"");
			g.Shows ("Level Selection", "inactive");
			g.Shows ("Helicopter Selection", ": active");
			// Run reports a refused click as returned error text, so Level 3 above the two
			// unlocked levels can be checked without an exception.
			Assert.Contains ("error: no active, interactable button Level 3", g.Run ("click Battle", "click \"Level 3\""));
			string shown = g.Run ("click \"Level 2\"");
			Assert.Contains ("ad: interstitial\nad: hide banner", shown);
			Assert.Contains ("Level=2", g.Run ("prefs"));
			Assert.Contains ("scene Gameplay", g.Run ("show"));
		}
	}

	[Fact]
	public void RewardedVideoShowsCongratsFiveSecondsLater ()
	{
		using (Game g = new Game ()) {
			// A second Watch Video shows no ad but the Video Not Available notice; 91 frames clear
			// it, and Congrats appears only after 60 more, 151 frames after that click.
			Assert.Contains ("ad: rewarded video", g.Run ("click Continue", "click \"Watch Video\""));
			Assert.DoesNotContain ("ad:", g.Run ("click \"Watch Video\""));
			g.Shows ("Video Not Available", ": active");
			g.Run ("frames 91");
			g.Shows ("Video Not Available", "inactive");
			g.Shows ("Congrats", "inactive");
			g.Run ("frames 60");
			g.Shows ("Congrats", ": active");
			g.Run ("click Cross");
			g.Shows ("Congrats", "inactive");
		}
	}

	[Fact]
	public void RateMoreGamesAndShareOpenTheStoreAndThePhoneIntent ()
	{
		using (Game g = new Game ()) {
			g.Run ("click Continue");
			// Rate and More Games print the store URL they open; Share prints the Android intent
			// calls, with the store link as the shared text.
			Assert.Matches ("^open url: market://details\\?id=", g.Run ("click Rate"));
			Assert.Matches ("^open url: market://search", g.Run ("click \"More Games\""));
			string shared = g.Run ("click Share");
			Assert.Contains ("setAction(\"ACTION_SEND\")", shared);
			Assert.Contains ("putExtra(\"EXTRA_SUBJECT\"", shared);
			Assert.Contains ("putExtra(\"EXTRA_TEXT\", \"market://details?id=", shared);
			Assert.Contains ("currentActivity.startActivity(android.content.Intent)", shared);
		}
	}

	[Fact]
	public void EscapeOpensTheQuitDialogOnlyOnTheMainPanel ()
	{
		using (Game g = new Game ()) {
			// One frame runs after each Escape so the key is read; on helicopter selection it does
			// nothing, on the main panel it opens the quit dialog.
			g.Run ("click Continue", "click Play", "key Escape", "frames 1");
			g.Shows ("Quit Dialog", "inactive");
			g.Run ("click \"Helicopter Back\"", "key Escape", "frames 1");
			g.Shows ("Quit Dialog", ": active");
			g.Run ("click \"Quit No\"");
			g.Shows ("Quit Dialog", "inactive");
			Assert.Contains ("quit", g.Run ("key Escape", "frames 1", "click \"Quit Yes\""));
		}
	}

	[Fact]
	public void PromotedGameShowsOneGameAndItsLink ()
	{
		using (Game g = new Game ()) {
			g.Run ("click Continue");
			HashSet<string> seen = new HashSet<string> ();
			// Twenty returns to the main panel through Play and Helicopter Back must show more
			// than one promoted game.
			for (int i = 0; i < 20; i++) {
				// The regex captures the word before " Game": a name text "Foo Game" gives Foo,
				// which must match the image "Foo Icon" and appear as "example.foo" in the
				// download output.
				string name = Regex.Match (g.Run ("show \"Promoted Name\""), "Text \"(\\w+) Game\"").Groups [1].Value;
				seen.Add (name);
				g.Shows ("Promoted Icon", "Image " + name + " Icon");
				Assert.Contains ("example." + name.ToLower (), g.Run ("click Download"));
				g.Run ("click Play", "click \"Helicopter Back\"");
			}
			Assert.True (seen.Count > 1);
		}
	}

	[Fact]
	public void MenuCameraTurnsByItselfAndByDragWithinLimits ()
	{
		using (Game g = new Game ()) {
			// After 30 frames the camera has turned 0.5 to 5 degrees by itself; after 900 more it
			// is at 59 to 60.
			g.Run ("click Continue", "frames 30");
			Assert.InRange (g.Get ("Camera Rotation Point", "rotation").y, 0.5f, 5);
			g.Run ("frames 900");
			Assert.InRange (g.Get ("Camera Rotation Point", "rotation").y, 59, 60.01f);
			// A 300-unit upward drag tilts x to about 30; a −9000 sideways drag turns y backwards,
			// and 300–320 degrees is the same angle as −60 to −40.
			g.Run ("drag \"Swipe Area\" 0 300", "frames 60");
			Assert.InRange (g.Get ("Camera Rotation Point", "rotation").x, 29, 30.01f);
			g.Run ("drag \"Swipe Area\" -9000 0", "frames 60");
			Assert.InRange (g.Get ("Camera Rotation Point", "rotation").y, 300, 320);
		}
	}

	[Fact]
	public void TheStartAnswersAMistakeInOneLineAndGoesOnUntilQuit ()
	{
		string prefs = System.IO.Path.GetTempFileName ();
		System.IO.StringWriter output = new System.IO.StringWriter ();
		System.IO.TextWriter before = System.Console.Out;
		// Of six input lines, the first two give one-line errors, Continue prints its ad line,
		// Rate prints the store URL, and quit ends the loop, so the last click Rate gives nothing
		// and exactly four lines appear.
		System.Console.SetIn (new System.IO.StringReader ("fly away\nclick Nothing\nclick Continue\nclick Rate\nquit\nclick Rate\n"));
		System.Console.SetOut (output);
		try {
			// The --prefs argument points Main at an empty temporary file, which the finally
			// deletes even if Main throws.
			Program.Main (new[] { "--prefs", prefs });
		} finally {
			System.Console.SetOut (before);
			System.IO.File.Delete (prefs);
		}
		string[] lines = output.ToString ().Split ('\n', System.StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal (4, lines.Length);
		Assert.StartsWith ("error: unknown command fly", lines [0]);
		Assert.Equal ("error: no active, interactable button Nothing", lines [1]);
		Assert.StartsWith ("open url: market://details?id=", lines [3]);
	}
}
