/*
 * Tests the scores scene and the Facebook features by playing the game from its start, restarting
 * with StartToMainMenu to prove what was saved. A restart by itself is not enough, because the FB
 * class keeps its signed-in flags and posted scores in static state; NewFacebookSession clears
 * them wherever a test restarts, in the constructor and in Dispose. Environment variables steer
 * the outside world: FB_FRIENDS gives the friends as "id:name:score" entries, NEWSLETTER_URL gives
 * where the sign-up is posted, and UNITY_INTERNET_REACHABILITY gives the connection state. Several
 * tests rely on signing in paying 1000 meats, which is what later meat totals are counted from.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// ScoresScene (high scores, achievements and their prizes, the leaderboard, back) and the Facebook jobs: sign-in,
	// the newsletter, invites and sharing a score, played from the start through the player.
	public class ScoresTests : PlayerTest
	{
		/// <summary>
		/// Each test instance starts signed out, whatever an earlier test left in FB's static
		/// state.
		/// </summary>
		public ScoresTests() => NewFacebookSession();

		public override void Dispose()
		{
			// These variables are set by only some tests, so they are cleared here to keep them
			// out of the next test.
			foreach (var setting in new[] { "FB_FRIENDS", "NEWSLETTER_URL", "UNITY_INTERNET_REACHABILITY" }) Environment.SetEnvironmentVariable(setting, null);
			NewFacebookSession();
			base.Dispose();
		}

		// The Facebook SDK is signed out at each start of the program: the stand-in's session ends with the process.
		static void NewFacebookSession()
		{
			// The flags and the private static scores dictionary are reset through reflection;
			// clearing the scores keeps scores posted in one test out of the next test's
			// leaderboard.
			foreach (var flag in new[] { "IsInitialized", "IsLoggedIn" }) typeof(FB).GetProperty(flag).SetValue(null, false);
			((IDictionary)typeof(FB).GetField("scores", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		}

		/// <summary>
		/// Sixty frames give the scene load time to finish before the scene name is checked.
		/// </summary>
		static void ToScores()
		{
			Run("click Score");
			Run("frames 60");
			Assert.Equal(Constants.GAME_SCENE_SCORES, Application.loadedLevelName);
		}

		/// <summary>
		/// Single throws unless exactly one row has the title, so a duplicate or missing row fails
		/// the test.
		/// </summary>
		static AchievementRow Row(string title) => UnityEngine.Object.FindObjectsOfType<AchievementRow>().Single(r => r.title == title);
		static bool PrizeShown(AchievementRow row) => row.transform.Find("bar/GetPrize").gameObject.activeSelf;

		[Fact]
		public void HighScoresListTheCompletedLevelsWithScoreTimeAndCanines()
		{
			StartToMainMenu();
			var levels = GameManagerScript.Instance.gameLevels.gameLevelsArray;
			// Levels 1 to 3 get scores 1000, 2000 and 3000, times of 61, 62 and 63 seconds, and
			// one, two and three canines; level 4 is only unlocked, so it must not be listed.
			for (int i = 0; i < 3; i++)
			{
				levels[i].LevelStatus = LevelStatuses.Completed;
				levels[i].bestScore = 1000 * (i + 1);
				levels[i].bestTime = 61 + i;
				levels[i].levelProgress = (LevelProgress)(i + 1);
			}
			levels[3].LevelStatus = LevelStatuses.Unlocked;
			ToScores();
			Run("call Scores scores");

			var rows = UnityEngine.Object.FindObjectsOfType<HighscoreRow>().OrderBy(r => r.level).ToArray();
			Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => r.level));
			// Level 2's row shows 2000 points, and its 62 seconds are written as minutes and
			// seconds, "01:02".
			Assert.Equal(new[] { "2000", "01:02" }, new[] { "points", "time" }.Select(t => rows[1].transform.Find("level_canvas/" + t).GetComponent<UnityEngine.UI.Text>().text));
			var fangs = rows[1].transform.Find("fangs").GetComponent<Fangs>();
			Assert.Equal(2, fangs.GetComponentsInChildren<SpriteRenderer>().Count(r => r.sprite == fangs.doneSprite));
			Assert.True(UnityEngine.Object.FindObjectOfType<HighscoreTableGenerator>().enabled);
			Assert.False(UnityEngine.Object.FindObjectOfType<AchievementsTableGenerator>().enabled);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AnAchievementAtItsGoalPaysItsPrizeOnceAndTheNextRankFollows()
		{
			StartToMainMenu();
			Run("click Facebook"); // the sign-in prize: 1000 meats reach Meat Eater I (500)
			ToScores();
			Assert.True(PrizeShown(Row("Meat Eater I")));
			Assert.False(PrizeShown(Row("Pack Leader I")));
			Assert.True(GameObject.Find("attention").activeSelf);

			Run("call GetPrize GetPrizeClick");
			// The 1000 sign-in meats plus 100 from claiming the prize give 1100.
			Assert.Equal(1100, Hero.currentMeatsCollected);
			var next = Row("Meat Eater II");
			// After claiming, the next rank's row shows the first medal already won and no prize
			// yet.
			Assert.Equal(new[] { true, false, false }, next.medal.Select(m => m.scored));
			Assert.False(PrizeShown(next));
			Assert.False(GameObject.Find("attention").activeSelf);
			Assert.Empty(EngineHost.Exceptions);

			// Restarting with a new session proves that the claim was saved, and that it is not
			// paid a second time.
			NewFacebookSession();
			StartToMainMenu();
			Assert.True(GameManagerScript.Instance.achievementsData.structure.Single(a => a.title == "Meat Eater I").Obtained);
			Assert.Equal(1100, Hero.currentMeatsCollected);
		}

		// Each goal's row shows the progress of its own counter; at 100% the bar gives way to the prize button.
		[Theory]
		[InlineData("totalMeatsCollected", 500, "Meat Eater I")]
		[InlineData("friendsInvited", 1, "Pack Leader I")]
		[InlineData("trophiesCollected", 3, "Collector I")]
		[InlineData("vsEnemiesKilled", 5, "Fighter I")]
		[InlineData("perfectLevels", 1, "Untouchable I")]
		[InlineData("bossesKilled", 1, "Boss Hunter I")]
		[InlineData("meatsSpent", 500, "Big Spender I")]
		[InlineData("levelsFinished", 5, "Explorer I")]
		[InlineData("totalDistance", 5000f, "Runner I")]
		[InlineData("fastFinishedLevels", 1, "Speedster I")]
		public void EachGoalsProgressComesFromItsCounter(string counter, object value, string title)
		{
			StartToMainMenu();
			// The value is boxed as object so that the same theory can set the int counters and
			// the float totalDistance; SetValue needs the boxed type to match the property's type.
			typeof(HeroGameState).GetProperty(counter).SetValue(Hero, value);
			ToScores();
			var rows = UnityEngine.Object.FindObjectsOfType<AchievementRow>();
			// Exactly one of the ten goal rows may reach 100% and offer its prize, which shows
			// each row reads only its own counter.
			Assert.Equal(10, rows.Length);
			Assert.Equal(new[] { title }, rows.Where(r => r.progress == 100f).Select(r => r.title));
			Assert.Equal(new[] { title }, rows.Where(PrizeShown).Select(r => r.title));
			Assert.False(Row(title).transform.Find("bar/BarTexture").gameObject.activeSelf);
		}

		[Fact]
		public void TheLastRankClaimedLeavesTheGoalCompleteWithThreeMedals()
		{
			StartToMainMenu();
			typeof(HeroGameState).GetProperty("trophiesCollected").SetValue(Hero, 9);
			ToScores();
			// Nine trophies satisfy all three Collector ranks, so three claims in a row reach the
			// last rank; 850 is the sum of the three prizes, because the hero starts with no meats
			// here.
			for (int claim = 0; claim < 3; claim++) Run("call GetPrize GetPrizeClick");
			var row = Row("Collector III");
			Assert.True(row.transform.Find("bar/Complete").gameObject.activeSelf);
			Assert.False(PrizeShown(row));
			Assert.All(row.medal, m => Assert.True(m.scored));
			Assert.Equal(850, Hero.currentMeatsCollected);
		}

		[Fact]
		public void TheFacebookButtonSignsInAndPaysTheSignInPrizeOnce()
		{
			StartToMainMenu();
			Run("click Facebook");
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(1000, Hero.currentMeatsCollected);
			// Once signed in, the menu hides its social buttons.
			Assert.False(GameObject.Find("GUI").transform.Find("Btns/Social").gameObject.activeSelf);

			NewFacebookSession();
			StartToMainMenu();
			Run("click Facebook");
			// The second sign-in sets the prize flag again but pays nothing, so the meats stay at
			// 1000.
			Assert.True(FB.IsLoggedIn && Hero.isFBLoginPrizeRecived);
			Assert.Equal(1000, Hero.currentMeatsCollected);
		}

		[Fact]
		public void WithoutAConnectionTheFacebookButtonShowsTheErrorDialog()
		{
			Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABILITY", "NotReachable");
			StartToMainMenu();
			Run("click Facebook");
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<ErrorDialogScript>());
			Assert.False(FB.IsLoggedIn);
			Assert.Equal(0, Hero.currentMeatsCollected);
		}

		[Fact]
		public async System.Threading.Tasks.Task TheNewsletterSignUpIsTriedAgainAfterAFailureAndMadeOnce()
		{
			// Binding to port 0 lets the system choose a free port; the listener is stopped at
			// once so that the first sign-up finds nothing listening.
			var port = new TcpListener(IPAddress.Loopback, 0);
			port.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
			port.Stop();
			Environment.SetEnvironmentVariable("NEWSLETTER_URL", url);
			StartToMainMenu();
			Run("click Facebook"); // nothing listens yet: the sign-up fails
			Assert.False(Hero.isSingUpToNewsletter);

			using (var newsletter = new HttpListener())
			{
				newsletter.Prefixes.Add(url);
				newsletter.Start();
				// The request body is read before the response is closed, and the task completes
				// with that body.
				var received = newsletter.GetContextAsync().ContinueWith(t =>
				{
					string body = new StreamReader(t.Result.Request.InputStream).ReadToEnd();
					t.Result.Response.Close();
					return body;
				});
				NewFacebookSession();
				StartToMainMenu();
				Run("click Facebook");
				// The sign-up is posted as a form-encoded email and name, with the @ escaped as
				// %40.
				Assert.Equal("email=player%40example.com&name=Player", await received);
			}
			// The flag is set only after a successful post, and the restart below shows that it
			// was saved.
			Assert.True(Hero.isSingUpToNewsletter);
			NewFacebookSession();
			StartToMainMenu();
			Assert.True(Hero.isSingUpToNewsletter);
			Run("click Facebook"); // signed up: nothing is sent (nothing listens now)
			Assert.True(Hero.isSingUpToNewsletter);
		}

		[Fact]
		public void TheLeaderboardPostsTheScoreAndListsTheFriendsScoresWithPictures()
		{
			// Cid has no score, and the expected rows show that such a friend is not listed.
			Environment.SetEnvironmentVariable("FB_FRIENDS", "2:Ann:4200,3:Bob:900,4:Cid");
			StartToMainMenu();
			typeof(HeroGameState).GetProperty("totalScore").SetValue(Hero, 2500f);
			ToScores();
			Run("call Scores leaderboard");
			Run("frames 90");

			var rows = UnityEngine.Object.FindObjectsOfType<LeaderboardRow>().OrderBy(r => r.index).ToArray();
			// The rows are ordered by score: the player's 2500 comes from totalScore and is posted
			// between Ann's 4200 and Bob's 900.
			Assert.Equal(new[] { "Ann 4200", "Player 2500", "Bob 900" }, rows.Select(r => r.name + " " + r.score));
			Assert.All(rows, r => Assert.Contains(r.transform.Find("avatar").GetComponent<SpriteRenderer>().sprite.texture, FacebookManager.friendImages.Values));
			// The only meats are the 1000 sign-in prize, since opening the leaderboard signs in
			// first.
			Assert.Equal(1000, Hero.currentMeatsCollected);
		}

		// A friend's picture still on its way when the table is made: the row is listed without it.
		[Fact]
		public void ALeaderboardRowWhosePictureHasNotComeYetIsListedWithoutIt()
		{
			Environment.SetEnvironmentVariable("FB_FRIENDS", "2:Ann:4200,3:Bob:900");
			StartToMainMenu();
			ToScores();
			Run("call Scores leaderboard");
			// Bob's picture is removed after the table has been asked for but before any frame
			// runs, so it is missing when the rows are built.
			FacebookManager.friendImages.Remove("3");
			Run("frames 60");

			var rows = UnityEngine.Object.FindObjectsOfType<LeaderboardRow>().OrderBy(r => r.index).ToArray();
			// Without a posted score, the player is listed with 0 and ends up last.
			Assert.Equal(new[] { "Ann 4200", "Bob 900", "Player 0" }, rows.Select(r => r.name + " " + r.score));
			Assert.Null(rows[1].transform.Find("avatar").GetComponent<SpriteRenderer>().sprite);
			Assert.Empty(EngineHost.Exceptions);
		}

		// The SDK's start and sign-in "in the background" run on the calling (main) thread, where its engine calls work.
		[Fact]
		public void TheBackgroundStartAndSignInRunTheSdkOnTheMainThread()
		{
			StartToMainMenu();
			System.Threading.Thread signedInOn = null;
			// The handler records the thread the login finished on, so that it can be compared
			// with the test's own thread.
			UnityEngine.Object.FindObjectOfType<FacebookManager>().LoginHandler += (sender, e) => signedInOn = System.Threading.Thread.CurrentThread;
			Run("call Facebook FacebookInitBg");
			Assert.True(FB.IsInitialized);
			Run("call Facebook loguseringBg");
			Assert.Same(System.Threading.Thread.CurrentThread, signedInOn);
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(1000, Hero.currentMeatsCollected);
		}

		// Invites count the friends asked; at 10 invited the prize of 500 meats is paid once and saved, with the count.
		[Theory]
		[InlineData(9, 18)]
		[InlineData(10, 10)]
		public void InvitesCountTheFriendsAndPayThePrizeOnceAtTen(int friends, int savedWithThePrize)
		{
			// Friend ids start at 2 and carry no scores, as in "2:Friend2,3:Friend3".
			Environment.SetEnvironmentVariable("FB_FRIENDS", string.Join(",", Enumerable.Range(2, friends).Select(i => i + ":Friend" + i)));
			StartToMainMenu();
			ToScores();
			Run("call Scores addFriend"); // signs in first (1000 meats)
			for (int invite = 1; invite <= 2; invite++)
			{
				Run("call Scores addFriend");
				// Each invite asks every friend, so the count grows by the number of friends: with
				// 9 friends it goes 9 then 18, and with 10 friends 10 then 20.
				Assert.Equal(friends * invite, Hero.friendsInvited);
				Assert.Equal(Hero.friendsInvited >= 10 ? 1500 : 1000, Hero.currentMeatsCollected);
			}
			NewFacebookSession();
			StartToMainMenu();
			// Only the save made with the prize keeps its count: with 9 friends the second invite
			// pays and saves 18, while with 10 friends the first invite saves 10 and the later
			// count of 20 is not saved.
			Assert.Equal(savedWithThePrize, Hero.friendsInvited);
			Assert.Equal(1500, Hero.currentMeatsCollected);
		}

		[Fact]
		public void ShareScoreInTheRunnersDialogsPostsTheScoreToTheFeed()
		{
			var log = new StringWriter();
			StartToMainMenu();
			Run("click Play");
			Run("click Stage_1");
			Run("click Level_1_1");
			// Each round steps 30 frames, up to 100 rounds, waiting for the runner scene to load.
			for (int i = 0; i < 100 && Application.loadedLevelName != Constants.GAME_SCENE_RUN; i++) Run("frames 30");
			// The log is captured only from here on, so only the share lines are counted.
			EngineHost.Log = log;
			Run("click ShareScore"); // signs in and shares
			Run("click ShareScore");
			// Both clicks post a story, the first one after signing in, and the runner controller
			// stays in place.
			Assert.Equal(2, log.ToString().Split('\n').Count(l => l.StartsWith("story: {\"id\":")));
			Assert.IsType<RunnerGameController>(GUIController.Instance);
		}

		[Theory]
		[InlineData("call Scores back")]
		[InlineData("key Escape")]
		public void BackReturnsToTheMainMenu(string back)
		{
			StartToMainMenu();
			ToScores();
			Run(back);
			Run("frames 60");
			Assert.Equal(Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
			// Both the Back call and Escape record the scores scene as the scene that was left.
			Assert.Equal("ScoresScene", GameManagerScript.Instance.previouslyLoadedScene);
		}

		[Fact]
		public void ThePrizeInTheMenusAchievementPopupOpensTheScoresAndBackReturnsToTheMenu()
		{
			StartToMainMenu();
			Run("click Facebook"); // Meat Eater I is due: the menu shows it in its popup
			// The prize button here is the one in the menu's achievement popup, and it opens the
			// scores scene on the achievements table.
			Run("call GetPrize GetPrizeClick");
			Run("frames 60");
			Assert.Equal(Constants.GAME_SCENE_SCORES, Application.loadedLevelName);
			Assert.True(UnityEngine.Object.FindObjectOfType<AchievementsTableGenerator>().enabled);
			Run("call Scores back");
			Run("frames 60");
			Assert.Equal(Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
		}
	}
}
