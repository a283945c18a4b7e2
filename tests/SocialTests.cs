/*
 * Drives the game through a test harness to check its social features end to end: sign-in,
 * friend-invite reward tiers, the request inbox and daily request limits, cloud save and load
 * across restarts, and the platform sign-in popup. Five of the six tests begin with
 * start_connected, which returns a game whose login is already done. The tests click UI handlers
 * by path and advance time with run, so that pending work settles before each assertion. Several
 * tests finish by checking that the harness recorded no errors, and use errors to build the
 * failure message.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SocialTests
	{
		/// <summary>
		/// Runs two seconds after the connect click so the login can finish before it is asserted.
		/// The second clear_popups removes any popups that appeared during login, so callers start
		/// on the plain screen.
		/// </summary>
		private static GameHarness start_connected()
		{
			GameHarness game = GameHarness.start(tutorials_done: true);
			FestivalTests.clear_popups(game);
			Assert.True(game.click("on_facebook_connect_click"));
			game.run(2f);
			Assert.True(GCFacebookManager.Instance.IsLoggedIn);
			FestivalTests.clear_popups(game);
			return game;
		}

		/// <summary>
		/// Opens the invite popup again, as the player comes back to it: it offers the claim for the
		/// friends who joined when it opens.
		/// </summary>
		private static void reopen_invite(GameHarness game)
		{
			// The reopen click targets ScreenRewardCrates, so that screen must be open under the
			// popup; otherwise click returns false and the assertion fails.
			Assert.True(game.click("PopupFacebookInvite/on_dismiss_click"));
			game.run(1f);
			Assert.True(game.click("ScreenRewardCrates/on_facebook_invite_click"));
			game.run(1f);
		}

		private static string errors(GameHarness game)
		{
			// A log line counts when it starts with "Exception" or contains " at ", as stack-trace
			// frames do. The joined text is used only as the assertion message.
			return string.Join("\n", game.Log.Where(x => x.StartsWith("Exception") || x.Contains(" at ")));
		}

		[Fact]
		public void connecting_signs_in_and_inviting_friends_moves_the_reward_tier_on_and_its_reward_is_collected()
		{
			using GameHarness game = start_connected();
			Assert.Equal("Sam Player", GCFacebookManager.Instance.CurrentUser.FullName);
			Assert.Equal(0, FacebookRewardManager.CurrentFriendTier);
			Assert.False(FacebookRewardManager.can_claim_friend_reward());

			ScreenManager.show<ScreenRewardCrates>(UIShowSource.ScreenMenuButtonRewardCrates);
			game.run(1f);
			Assert.True(game.click("ScreenRewardCrates/on_facebook_invite_click"));
			game.run(1f);
			// Before any invite, the first tier asks for one friend.
			Assert.Contains("label m_label_progress: 0/1", game.ui());
			Assert.True(game.click("PopupFacebookInvite/on_facebook_invite_click"));
			game.run(1f);
			// The invite reports 13 friends, more than the one friend the tier needs, so the claim
			// becomes available.
			Assert.Equal(13, FacebookRewardManager.NumFriends);
			Assert.True(FacebookRewardManager.can_claim_friend_reward());

			// The popup offers the claim only when it opens, so it is reopened before claim is
			// clicked.
			reopen_invite(game);
			double tokens = PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaBronze);
			Assert.True(game.click("PopupFacebookInvite/on_claim_click"));
			game.run(1f);
			Assert.True(game.click("PopupReward/on_claim_click"), game.ui());
			game.run(3f);
			// The claim for tier 0 pays one bronze gacha token and moves the tier to 1, whose
			// label reads 1/2.
			Assert.Equal(tokens + 1, PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaBronze));
			Assert.Equal(1, FacebookRewardManager.CurrentFriendTier);
			Assert.False(FacebookRewardManager.can_claim_friend_reward());
			Assert.Contains("label m_label_progress: 1/2", game.ui());
			Assert.True(game.Errors.Count == 0, errors(game));

			// The ninth tier has no requirement of its own: it asks for as many friends as the last one.
			SaveSystem.set_int("Social::InviteTier", 8);
			// With all 13 current friends marked as claimed, none are left beyond those already
			// counted, so the last tier must refuse the claim.
			FacebookRewardManager.NumFriendsClaimed = 13;
			Assert.False(FacebookRewardManager.can_claim_friend_reward());
		}

		[Fact]
		public void a_request_is_answered_and_the_daily_request_limit_stops_the_next_one()
		{
			using GameHarness game = start_connected();
			double soft = PlayerResourceManager.get_amount(PlayerResourceType.CurrencySoftA), keys = PlayerResourceManager.get_amount(PlayerResourceType.CrateKey);
			ScreenManager.show<ScreenRewardCrates>(UIShowSource.ScreenMenuButtonRewardCrates);
			game.run(1f);

			Assert.True(game.click("on_facebook_inbox_click"));
			game.run(1f);
			// Three requests are selected and then accepted together. After three seconds the
			// inbox is empty, a reply has gone back to the crate key sender, and one soft currency
			// and one crate key have been added.
			foreach (string request in new[] { "req-0001", "req-0002", "req-0003" }) { Assert.True(game.click(request + "/on_select_click")); }
			Assert.True(game.click("ScreenFacebookInbox/on_accept_click"));
			game.run(3f);
			Assert.Empty(GCFacebookManager.Instance.Requests);
			Assert.Contains(GCFacebookManager.Instance.History, x => x.StartsWith("request AgreementCrateKey to 1000000000000002") && x.EndsWith(" sent you a Crate Key!"));
			Assert.Equal(soft + 1, PlayerResourceManager.get_amount(PlayerResourceType.CurrencySoftA));
			Assert.Equal(keys + 1, PlayerResourceManager.get_amount(PlayerResourceType.CrateKey));

			Assert.True(game.click("ScreenRewardCrates/on_facebook_request_click"));
			game.run(1f);
			Assert.True(game.click("1000000000000002/on_select_click"));
			Assert.True(game.click("on_request_click"));
			game.run(1f);
			// One request out of a daily allowance of 10 leaves 9.
			Assert.Equal(9, FacebookRewardManager.get_num_requests_remaining("CrateKey"));

			Assert.True(game.click("ScreenRewardCrates/on_facebook_request_click"));
			game.run(1f);
			// A friend who has already been asked today is left out of the list.
			Assert.DoesNotContain("1000000000000002:", game.ui());
			// Select-all uses up at least the nine requests still left, which brings the remainder
			// to zero.
			Assert.True(game.click("m_toggle_select_all"));
			Assert.True(game.click("on_select_all_click"));
			Assert.True(game.click("on_request_click"));
			game.run(1f);
			Assert.Equal(0, FacebookRewardManager.get_num_requests_remaining("CrateKey"));

			Assert.True(game.click("ScreenRewardCrates/on_facebook_request_click"));
			game.run(1f);
			// With no requests remaining, the button opens the limit popup instead of the request
			// screen.
			Assert.Contains("popup PopupFacebookLimitReached", game.ui());
			Assert.False(ScreenManager.is_active<ScreenFacebookRequest>());
			Assert.True(game.Errors.Count == 0, errors(game));
		}

		[Fact]
		public void a_cloud_save_made_on_one_start_is_loaded_on_another()
		{
			// No using here, because restart reassigns game; the using block at the end disposes
			// the last instance.
			GameHarness game = start_connected();
			ScreenManager.show<ScreenRewardCrates>(UIShowSource.ScreenMenuButtonRewardCrates);
			game.run(1f);
			Assert.True(game.click("ScreenRewardCrates/on_facebook_invite_click"));
			Assert.True(game.click("PopupFacebookInvite/on_facebook_invite_click"));
			reopen_invite(game);
			Assert.True(game.click("PopupFacebookInvite/on_claim_click"));
			game.run(1f);
			Assert.True(game.click("PopupReward/on_claim_click"));
			game.run(3f);
			Assert.Equal(1, FacebookRewardManager.CurrentFriendTier);
			// Adding 100 premium gives the cloud copy a value that a fresh start lacks, so the
			// load can be checked against it.
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyPremium, 100d, PlayerResourceSource.Debug);
			double premium = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium);

			PopupManager.dismiss_all();
			ScreenManager.show<ScreenSettings>(UIShowSource.ScreenMenuButtonSettings);
			game.run(1f);
			Assert.True(game.click("on_cloud_save_click"));
			game.run(1f);
			Assert.True(game.click("PopupCloudSaveConfirmation/on_confirm_click"));
			game.run(1f);
			Assert.True(game.logged("CloudSaveHandler: posted"));

			game.quit();
			// Deleting the local save and the login session makes the restart come up signed out,
			// with fresh data. A tier of 0 after reconnecting then shows that the cloud data has
			// not been loaded yet.
			File.Delete(Path.Combine(game.DataPath, "TycoonSave.sav"));
			File.Delete(Path.Combine(game.DataPath, "facebook_session"));
			game = game.restart();
			FestivalTests.clear_popups(game);
			Assert.False(GCFacebookManager.Instance.IsLoggedIn);
			Assert.True(game.click("on_facebook_connect_click"));
			game.run(1f);
			Assert.Equal(0, FacebookRewardManager.CurrentFriendTier);

			ScreenManager.show<ScreenSettings>(UIShowSource.ScreenMenuButtonSettings);
			game.run(1f);
			Assert.True(game.click("on_cloud_load_click"));
			game.run(1f);
			Assert.True(game.click("PopupCloudSaveRestore/on_cloud_click"));
			game.run(1f);
			Assert.Equal(1, FacebookRewardManager.CurrentFriendTier);
			Assert.Equal(premium, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			// Besides the stored amount, the premium widget must also show the restored value.
			Assert.Matches(@"m_widget_currency_premium:\s+label m_label: " + premium + "\n", game.ui());
			Assert.True(game.Errors.Count == 0, errors(game));

			// A third start confirms that the loaded tier was written to the local save.
			using (game = game.restart())
			{
				Assert.Equal(1, FacebookRewardManager.CurrentFriendTier);
			}
		}

		[Fact]
		public void the_platform_sign_in_opens_its_leaderboards_and_achievements_and_signs_out()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			FestivalTests.clear_popups(game);
			Assert.False(GameSocialManager.IsLoggedIn);

			Assert.True(game.click("on_game_social_click"));
			game.run(1f);
			Assert.True(GameSocialManager.IsLoggedIn);
			Assert.Contains("label m_label_title: Google Play", game.ui());
			Assert.True(game.click("PopupGameSocial/on_leaderboards_click"));
			Assert.True(game.click("PopupGameSocial/on_achievements_click"));
			game.run(1f);
			Assert.True(game.logged("LeaderboardsManager: GooglePlayGamesLeaderboardsAdapter shows leaderboard"));

			// Saving pushes the player level to the leaderboard as the "level" score.
			Main.save(true, true);
			game.run(1f);
			Assert.Equal(PlayerManager.Level, LeaderboardsManager.Scores["level"]);

			Assert.True(game.click("PopupGameSocial/on_sign_out_click"));
			game.run(1f);
			// Signing out needs a second confirmation popup.
			Assert.True(game.click("PopupGooglePlaySignOut/on_sign_out_click"));
			game.run(1f);
			Assert.False(GameSocialManager.IsLoggedIn);
			Assert.True(game.Errors.Count == 0, errors(game));
		}

		[Fact]
		public void requests_count_each_friend_once_a_day_and_the_limit_ends_at_the_daily_reset()
		{
			using GameHarness game = start_connected();
			ScreenManager.show<ScreenRewardCrates>(UIShowSource.ScreenMenuButtonRewardCrates);
			game.run(1f);
			Assert.True(game.click("ScreenRewardCrates/on_facebook_request_click"));
			game.run(1f);
			Assert.True(game.click("m_toggle_select_all"));
			Assert.True(game.click("on_select_all_click"));
			Assert.True(game.click("on_request_click"));
			// The repeat send goes to a friend that select-all has already asked. The sent count
			// stays at 11, one per friend, which is over the limit, so further sends are blocked.
			GCFacebookManager.Instance.send_app_request("again", "title", "CrateKey", null, new System.Collections.Generic.List<string> { "1000000000000002" });
			Assert.Equal(11, FacebookRewardManager.get_num_requests_sent("CrateKey"));
			Assert.False(FacebookRewardManager.can_send_requests("CrateKey"));
			// The wait until the reset must be at least one second and no more than one day.
			Assert.InRange(FacebookRewardManager.get_seconds_remaining("CrateKey"), 1d, 86400d);

			// Moving the clock 60 seconds past the reset clears the limit. After that the full 10
			// requests and all 11 friends are available again.
			Main.debug_set_date(Main.Date.AddSeconds(FacebookRewardManager.get_seconds_remaining("CrateKey") + 60));
			game.run(1f);
			Assert.True(FacebookRewardManager.can_send_requests("CrateKey"));
			Assert.Equal(10, FacebookRewardManager.get_num_requests_remaining("CrateKey"));
			Assert.Equal(11, FacebookRewardManager.get_available_friends("CrateKey").Count);
		}

		[Fact]
		public void loading_from_a_cloud_without_a_save_keeps_the_local_game()
		{
			using GameHarness game = start_connected();
			// Removing the cloud folder leaves nothing to load.
			Directory.Delete(CloudSaveHandler.CloudPath, true);
			int session = Main.Session;
			ScreenManager.show<ScreenSettings>(UIShowSource.ScreenMenuButtonSettings);
			game.run(1f);
			Assert.True(game.click("on_cloud_load_click"));
			game.run(1f);
			Assert.True(game.click("PopupCloudSaveRestore/on_cloud_click"));
			game.run(1f);
			Assert.Contains("popup PopupGenericMessage", game.ui());
			Assert.False(game.logged("GCCloudSaveManager: loading"));
			// An unchanged session number shows that the game was not reloaded. Only a message
			// popup appears, and no load is logged.
			Assert.Equal(session, Main.Session);
		}
	}
}
