using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void Shows (Game g, string name, params string[] lines)
	{
		string shown = g.Run ("show \"" + name + "\"");
		foreach (string line in lines)
			Assert.Contains (line, shown);
	}

	[Fact]
	public void BootKeepsTheScreenAwakeAndOpensTheSplashThenTheMenu ()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		using (Game g = new Game ()) {
			Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
			Assert.Contains ("scene Splash", g.Run ("show"));
			Assert.Contains ("scene Main Menu", g.Run ("click Continue", "show"));
		}
	}

	[Fact]
	public void MenuOpensOnSavedProgress ()
	{
		using (Game g = new Game ("Cash=3000", "Sound=0", "Unlocked Levels=3", "upgradeH1=2")) {
			Assert.Contains ("ad: banner at bottom", g.Run ("click Continue"));
			Assert.Equal (0, AudioListener.volume);
			Shows (g, "Sound", "Image Sound Off");
			Shows (g, "Cash", "Text \"$3000\"");
			Shows (g, "Level 3", "  Button\n");
			Shows (g, "Level 4", "Button not interactable");
			Shows (g, "Main Panel", "active");
			Assert.Contains ("0=0", g.Run ("prefs"));
			g.Run ("click Play");
			Shows (g, "Helicopter 0", ": active");
			Shows (g, "Machine Gun 2", ": active");
			Shows (g, "Locked", "inactive");
			Shows (g, "Battle", "  Button\n");
			g.Run ("click Upgrade");
			Shows (g, "Upgraded 2", ": active");
		}
	}

	[Fact]
	public void SoundButtonMutesAndUnmutes ()
	{
		using (Game g = new Game ()) {
			g.Run ("click Continue", "click Sound");
			Assert.Equal (0, AudioListener.volume);
			Shows (g, "Sound", "Image Sound Off");
			Assert.Contains ("Sound=0", g.Run ("prefs"));
			g.Run ("click Sound");
			Assert.Equal (1, AudioListener.volume);
			Shows (g, "Sound", "Image Sound On");
		}
	}

	[Fact]
	public void HelicopterSelectionBrowsesTheThreeHelicopters ()
	{
		using (Game g = new Game ("Cash=2500")) {
			g.Run ("click Continue", "click Play");
			Shows (g, "Cash", "\"$2500\"");
			Shows (g, "Previous Helicopter", "inactive");
			g.Run ("click \"Next Helicopter\"");
			Shows (g, "Helicopter 0", "inactive");
			Shows (g, "Helicopter 1", ": active");
			Shows (g, "Price", "\"$2000\"");
			Shows (g, "Purchase", ": active");
			Shows (g, "Battle", "not interactable");
			g.Run ("click \"Next Helicopter\"");
			Shows (g, "Price", "\"$5000\"");
			Shows (g, "Purchase", "inactive");
			Shows (g, "Next Helicopter", "inactive");
			g.Run ("click \"Previous Helicopter\"", "click \"Previous Helicopter\"");
			Shows (g, "Helicopter 0", ": active");
			Shows (g, "Locked", "inactive");
			g.Run ("click \"Helicopter Back\"");
			Shows (g, "Main Panel", ": active");
			Shows (g, "Helicopter Selection", "inactive");
		}
	}

	[Fact]
	public void PurchaseOwnsTheHelicopterForGood ()
	{
		using (Game g = new Game ("Cash=2500")) {
			g.Run ("click Continue", "click Play", "click \"Next Helicopter\"", "click Purchase");
			Assert.Contains ("Cash=500", g.Run ("prefs"));
			Shows (g, "Battle", "  Button\n");
			Shows (g, "Locked", "inactive");
			g.Restart ();
			g.Run ("click Continue", "click Play", "click \"Next Helicopter\"");
			Shows (g, "Battle", "  Button\n");
			Shows (g, "Cash", "\"$500\"");
		}
	}

	[Fact]
	public void GunUpgradesAreBoughtInOrderWithEnoughCash ()
	{
		using (Game g = new Game ("Cash=600")) {
			g.Run ("click Continue", "click Play", "click Upgrade");
			Shows (g, "Upgrade Panel", ": active");
			g.Run ("click Upgrade");
			Shows (g, "Upgrade Panel", "inactive");
			g.Run ("click Upgrade", "click \"Tier 2\"");
			Shows (g, "Are You Sure", ": active");
			g.Run ("click Yes");
			Shows (g, "Are You Sure", "inactive");
			Shows (g, "Not Enough Coins", ": active");
			g.Run ("frames 91");
			Shows (g, "Not Enough Coins", "inactive");
			g.Run ("click \"Tier 1\"", "click Yes");
			Shows (g, "Machine Gun 1", ": active");
			Shows (g, "Upgraded 1", ": active");
			Shows (g, "Cash", "\"$100\"");
			Assert.Contains ("upgradeH1=1", g.Run ("prefs"));
			g.Run ("click \"Tier 2\"", "click Yes");
			Shows (g, "Not Enough Coins", ": active");
			Shows (g, "Machine Gun 2", "inactive");
			g.Run ("click \"Tier 1\"", "click No");
			Shows (g, "Are You Sure", "inactive");
		}
	}

	[Fact]
	public void LevelSelectionPagesAndStartsALevel ()
	{
		using (Game g = new Game ("Unlocked Levels=2")) {
			g.Run ("click Continue", "click Play", "click Battle");
			Assert.Contains ("Active Helicopter=0", g.Run ("prefs"));
			Shows (g, "Level 5", ": active");
			Shows (g, "Level 6", "inactive");
			Shows (g, "Previous Page", "inactive");
			g.Run ("click \"Next Page\"", "click \"Next Page\"", "click \"Next Page\"");
			Shows (g, "Level Background", "Image Sea");
			Shows (g, "Level 16", ": active");
			Shows (g, "Level 15", "inactive");
			Shows (g, "Next Page", "inactive");
			g.Run ("click \"Previous Page\"", "click \"Previous Page\"", "click \"Previous Page\"");
			Shows (g, "Level 1", ": active");
			g.Run ("click \"Level Back\"");
			Shows (g, "Level Selection", "inactive");
			Shows (g, "Helicopter Selection", ": active");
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
			Assert.Contains ("ad: rewarded video", g.Run ("click Continue", "click \"Watch Video\""));
			Assert.DoesNotContain ("ad:", g.Run ("click \"Watch Video\""));
			Shows (g, "Video Not Available", ": active");
			g.Run ("frames 91");
			Shows (g, "Video Not Available", "inactive");
			Shows (g, "Congrats", "inactive");
			g.Run ("frames 60");
			Shows (g, "Congrats", ": active");
			g.Run ("click Cross");
			Shows (g, "Congrats", "inactive");
		}
	}

	[Fact]
	public void RateMoreGamesAndShareOpenTheStoreAndThePhoneIntent ()
	{
		using (Game g = new Game ()) {
			g.Run ("click Continue");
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
			g.Run ("click Continue", "click Play", "key Escape", "frames 1");
			Shows (g, "Quit Dialog", "inactive");
			g.Run ("click \"Helicopter Back\"", "key Escape", "frames 1");
			Shows (g, "Quit Dialog", ": active");
			g.Run ("click \"Quit No\"");
			Shows (g, "Quit Dialog", "inactive");
			Assert.Contains ("quit", g.Run ("key Escape", "frames 1", "click \"Quit Yes\""));
		}
	}

	[Fact]
	public void PromotedGameShowsOneGameAndItsLink ()
	{
		using (Game g = new Game ()) {
			g.Run ("click Continue");
			for (int i = 0; i < 5; i++) {
				string name = Regex.Match (g.Run ("show \"Promoted Name\""), "Text \"(\\w+) Game\"").Groups [1].Value;
				Shows (g, "Promoted Icon", "Image " + name + " Icon");
				Assert.Contains ("example." + name.ToLower (), g.Run ("click Download"));
				g.Run ("click Play", "click \"Helicopter Back\"");
			}
		}
	}

	[Fact]
	public void MenuCameraTurnsByItselfAndByDragWithinLimits ()
	{
		using (Game g = new Game ()) {
			g.Run ("click Continue", "frames 30");
			Assert.InRange (Rotation (g).y, 0.5f, 5);
			g.Run ("frames 900");
			Assert.InRange (Rotation (g).y, 59, 60.01f);
			g.Run ("drag \"Swipe Area\" 0 300", "frames 60");
			Assert.InRange (Rotation (g).x, 29, 30.01f);
			g.Run ("drag \"Swipe Area\" -9000 0", "frames 60");
			Assert.InRange (Rotation (g).y, 300, 320);
		}
	}

	static Vector3 Rotation (Game g)
	{
		Match m = Regex.Match (g.Run ("show \"Camera Rotation Point\""), "rotation \\(([-\\d.]+), ([-\\d.]+), ([-\\d.]+)\\)");
		return new Vector3 (float.Parse (m.Groups [1].Value), float.Parse (m.Groups [2].Value), float.Parse (m.Groups [3].Value));
	}
}
