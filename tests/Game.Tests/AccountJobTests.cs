/*
 * Runs the game's account flows end to end against TelbetoServer: nickname change, e-mail
 * register, password reset and change, logout and login, resume from the background, reconnect,
 * and Facebook and Google friend flows. Each test boots through GameHost.Boot and puts the dialog
 * prefabs its flow needs on the ShellManager. It then calls dialog action methods as taps would.
 * It steps the engine with EngineHost.Step or GameHost.StepUntil until the server's asynchronous
 * answer shows. Checks look at both sides: the client's user and storage state, and the server's
 * player record. Job03 changes the shared ASocial_Wrapper instance and the static Play Games
 * friends list, and resets both in its finally block.
 */
using System;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;
using Zenmetor.Plugins.ASocial.PlayGameServices;

public class AccountJobTests
{
	/// <summary>A filled dialog prefab, with the controller that dismisses it (the one its Show takes).</summary>
	static GameObject Dialog<T>() where T : UIDialog
	{
		GameObject prefab = GameHost.Prefab<T>();
		// The controller is added to the prefab's own object, so the dialog's controller field
		// points inside the prefab and not at some scene object.
		prefab.GetComponent<T>().controller = prefab.AddComponent<ControlStateController>();
		return prefab;
	}

	[Fact]
	public void Job05_ChangeNickname()
	{
		GameHost.Boot();
		// A second account whose nickname the test later tries to take, to reach the name-taken
		// path.
		TelbetoServer.Player other = TelbetoServer.LoginDevice("other-device", "GOOGLE_PLAY");
		ShellManager shell = GameHost.Shell();
		shell.changeNicknameDialogPrefab = Dialog<DialogChangeNickname>();
		CommonFooter footer = new GameObject("Footer").AddComponent<CommonFooter>();
		footer.UserNameLabel = footer.gameObject.AddComponent<UILabel>();
		// One engine step before the tap, so the new footer and shell have run a frame.
		EngineHost.Step();

		// SendMessage calls OnNameTapped by name, as the footer's tap would.
		footer.SendMessage("OnNameTapped");
		DialogChangeNickname dialog = GameHost.Popup<DialogChangeNickname>(shell);
		Assert.Equal(GameHost.User.Name, dialog.nicknameInput.text);
		// Checked right after the dialog opens, before any save.
		Assert.True(GameHost.User.UserStatData.HasChangedHisName);

		// The prompt text is kept so the wait below can see the server's answer as any change to
		// the label.
		string strPrompt = dialog.messageLabel.text;
		dialog.nicknameInput.text = other.nickName;
		dialog.SaveAction();
		GameHost.StepUntil(() => dialog.messageLabel.text != strPrompt);
		// A taken name is refused with a suggestion, which is the other nickname with "1" added: a
		// nickname "Ace" gives a message that contains "Ace1".
		Assert.Contains(other.nickName + "1", dialog.messageLabel.text);

		dialog.nicknameInput.text = "Sluggers";
		dialog.SaveAction();
		// A successful save closes the dialog, and the destroyed dialog then reads as null, which
		// ends the wait.
		GameHost.StepUntil(() => dialog == null);
		Assert.Equal("Sluggers", GameHost.User.Name);
		Assert.Equal("Sluggers", TelbetoServer.GetPlayer(GameHost.User.ID).nickName);
		// The footer shows the saved name in upper case.
		Assert.Equal("SLUGGERS", footer.UserNameLabel.text);
	}

	[Fact]
	public void Job04_EmailAccountRegisterLoginPasswordLogout()
	{
		GameHost.Boot();
		TelbetoServer.Player other = TelbetoServer.LoginDevice("other-device", "GOOGLE_PLAY");
		// Gives the other account an e-mail login, which the last part of the test logs into.
		TelbetoServer.RegisterEmail(other.playerId, "pro@example.com", "secret");
		string strID = GameHost.User.ID;
		ShellManager shell = GameHost.Shell();
		shell.createEmailAccountPrefab = Dialog<DialogCreateEmailAccount>();
		shell.emailLoginPrefab = Dialog<DialogEmailLogin>();
		shell.forgotEmailPasswordDialogPrefab = Dialog<DialogForgotEmailPassword>();
		shell.changeEmailPasswordDialogPrefab = Dialog<DialogChangeEmailPassword>();
		// The success notice and the logout confirmation are shown with these two prefabs.
		shell.notificationDialogPrefab = Dialog<DialogNotification>();
		shell.dialogAreYouSurePrefab = Dialog<DialogAreYouSure>();
		EngineHost.Step();

		// Register: the device account gets the e-mail credential.
		shell.ShowEmailRegistrationDialog();
		DialogCreateEmailAccount create = GameHost.Popup<DialogCreateEmailAccount>(shell);
		// The mixed case is deliberate: the server record below holds the address in lower case.
		create.email.text = "Me@Example.com";
		create.password.text = create.passwordConfirmation.text = "pw1";
		create.CreateEmailAccount();
		// Waits for both the notice and Ready, since the switch to e-mail login ends after the
		// popup may appear.
		GameHost.StepUntil(() => GameHost.Popup<DialogNotification>(shell) != null && GameHost.Storage.State == StorageManagerState.Ready);
		Assert.Equal("Successfully created account", GameHost.Popup<DialogNotification>(shell)._info.text);
		Assert.Equal(StorageManagerLoginType.Email, GameHost.Storage.GetLoginType());
		// Registering keeps the account id, so the device account gains the e-mail login and is
		// not replaced.
		Assert.Equal(strID, GameHost.User.ID);
		Assert.Equal("me@example.com", TelbetoServer.GetPlayer(strID).email);
		GameHost.Popup<DialogNotification>(shell).OKAction();
		EngineHost.Step();

		// Forgot and change password.
		shell.ShowEmailLoginDialog();
		GameHost.Popup<DialogEmailLogin>(shell).ForgotPasswordAction();
		DialogForgotEmailPassword forgot = GameHost.Popup<DialogForgotEmailPassword>(shell);
		forgot.email.text = "ME@example.com";
		forgot.SendAction();
		GameHost.StepUntil(() => forgot == null);
		Assert.Equal("A new password was sent to me@example.com", GameHost.Popup<DialogNotification>(shell)._info.text);
		GameHost.Popup<DialogNotification>(shell).OKAction();
		shell.ChangePasswordPressed();
		DialogChangeEmailPassword change = GameHost.Popup<DialogChangeEmailPassword>(shell);
		change.oldPassword.text = "pw1";
		change.newPassword.text = change.newPasswordConfirmation.text = "pw2";
		change.ChangeAction();
		GameHost.StepUntil(() => change == null);
		Assert.Equal("pw2", TelbetoServer.GetPlayer(strID).password);
		GameHost.Popup<DialogNotification>(shell).OKAction();
		EngineHost.Step();

		// Log out: back to the device login.
		shell.EmailLogout();
		// Choice2Action confirms the logout the are-you-sure dialog asks about.
		GameHost.Popup<DialogAreYouSure>(shell).Choice2Action();
		GameHost.StepUntil(() => GameHost.Storage.GetLoginType() == StorageManagerLoginType.Device && GameHost.Storage.State == StorageManagerState.Ready);

		// Log in: a wrong password keeps the dialog open with the error; the right one loads that account.
		shell.ShowEmailLoginDialog();
		DialogEmailLogin login = GameHost.Popup<DialogEmailLogin>(shell);
		login.email.text = "Pro@example.com";
		login.password.text = "wrong";
		login.EmailLogin();
		// A wrong password leaves the dialog open with the error. The wait also needs Ready, so
		// the second attempt starts only after storage has settled.
		GameHost.StepUntil(() => login.ErrorMessage.text == "Invalid username or password" && GameHost.Storage.State == StorageManagerState.Ready);
		login.password.text = "secret";
		login.EmailLogin();
		// The right password loads the other player's account, not the one registered above.
		GameHost.StepUntil(() => GameHost.Storage.State == StorageManagerState.Ready && GameHost.User.ID == other.playerId);
		Assert.Equal(StorageManagerLoginType.Email, GameHost.Storage.GetLoginType());
		// The other account was never played, so its soft currency is still the configured
		// new-user default.
		Assert.Equal(GameHost.Storage.Configuration.NewUserDefaults.DefaultSoftCurrency, GameHost.User.SoftCurrency);
	}

	[Fact]
	public void Job02_ResumeBackgroundAndNetworkRecovery()
	{
		GameHost.Boot();
		AppManager app = AppManager.Instance;
		ShellManager shell = GameHost.Shell();
		// Waits until start-up allows a restart before it sends the app to the background.
		GameHost.StepUntil(() => app.AllowRestart);
		string strID = GameHost.User.ID;

		// A short trip to the background: on resume the game invites that came in meanwhile are accepted.
		app.SendMessage("OnApplicationPause", true);
		TelbetoServer.Player other = TelbetoServer.LoginDevice("other-device", "GOOGLE_PLAY");
		TelbetoServer.Group game = new TelbetoServer.Group { groupId = "game1", groupType = "Game", ownerId = other.playerId };
		game.members.Add(other.playerId);
		TelbetoServer.Groups[game.groupId] = game;
		// The game and invite are created while the app is paused, so only the resume handling can
		// pick them up.
		TelbetoServer.Invites.Add(new TelbetoServer.Invite { invitationId = "invite1", groupId = game.groupId, senderId = other.playerId, recipientId = strID });
		EngineHost.Step(30);
		app.SendMessage("OnApplicationPause", false);
		// Accepting the invite adds this user to the game group's members.
		GameHost.StepUntil(() => game.members.Contains(strID));
		Assert.Equal(StorageManagerState.Ready, GameHost.Storage.State);

		// The connection drops: the shell offers a retry, and tapping it logs back in.
		GameHost.Storage.OnTelbetoDisconnected(DisconnectReason.CONNECTION_LOST, "lost");
		GameHost.StepUntil(() => NetworkPopupsManager.Instance.GetComponentInChildren<DialogOk>() != null);
		// Storage stays stopped while the retry popup is up.
		Assert.Equal(StorageManagerState.Stop, GameHost.Storage.State);
		// Closing the OK popup is the retry tap that starts the new login.
		NetworkPopupsManager.Instance.GetComponentInChildren<DialogOk>().Close();
		GameHost.StepUntil(() => GameHost.Storage.State == StorageManagerState.Ready);

		// Away longer than half an hour: the game reboots from Boot and loads the same user again.
		UserData before = GameHost.User;
		app.SendMessage("OnApplicationPause", true);
		// If there are 30 steps a second, this is 30 × 60 × 30 = 54000 steps (30 minutes) plus 30
		// steps (one second), just past the half hour.
		EngineHost.Step(30 * 60 * 30 + 30);
		app.SendMessage("OnApplicationPause", false);
		// Straight after the resume the state is no longer Ready, which shows the reboot has
		// begun.
		Assert.NotEqual(StorageManagerState.Ready, GameHost.Storage.State);
		// A full reboot gets a larger step budget of 3000.
		GameHost.StepUntil(() => GameHost.Storage.State == StorageManagerState.Ready, 3000);
		// A new UserData object is loaded for the same account id.
		Assert.NotSame(before, GameHost.User);
		Assert.Equal(strID, GameHost.User.ID);
	}

	[Fact]
	public void Job03_FacebookConnectPlayAFriendAndLogout()
	{
		// The friend: a second device whose account is tied to a Facebook id.
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "device-2");
		GameHost.Boot();
		TelbetoServer.Player friend = TelbetoServer.GetPlayer(GameHost.User.ID);
		TelbetoServer.RegisterFacebook(friend.playerId, "fb-friend");
		// From here GameHost.User is the player the test acts as, and the friend exists only on
		// the server.
		GameHost.SwitchDevice(null);
		string strID = GameHost.User.ID;
		ShellManager shell = GameHost.Shell();
		shell.errorMessagePrefab = Dialog<DialogErrorMessage>();
		shell.dialogAreYouSurePrefab = Dialog<DialogAreYouSure>();
		GameObject select = Dialog<FacebookFriendSelect>();
		select.GetComponent<FacebookFriendSelect>().facebookFriendPrefab = EngineHost.Prefab<FacebookFriend>();
		select.GetComponent<FacebookFriendSelect>().facebookFriendCheckboxPrefab = EngineHost.Prefab<FacebookFriendCheckbox>();
		shell.facebookFriendSelectDialogPrefab = select;
		DialogStartNewGame start = new GameObject("StartNewGame").AddComponent<DialogStartNewGame>();
		EngineHost.Step();

		// Signed out of Facebook: the connect fails with a message and the device account stays.
		start.StartGameWithFacebook();
		GameHost.StepUntil(() => GameHost.Popup<DialogErrorMessage>(shell) != null && GameHost.Storage.State == StorageManagerState.Ready);
		Assert.Equal("Login to Facebook failed", GameHost.Popup<DialogErrorMessage>(shell)._info.text);
		Assert.Equal(StorageManagerLoginType.Device, GameHost.Storage.GetLoginType());
		Assert.Equal(strID, GameHost.User.ID);
		Assert.Null(GameHost.Popup<FacebookFriendSelect>(shell));

		try
		{
			// A Facebook account of another store: its message, and the connect's follow-up (the friends query) is dropped, leaving no progress up.
			ASocial_Wrapper.Instance.Facebook.id = "fb-friend";
			ASocial_Wrapper.Instance.Facebook.status = FacebookStatus.COMPLETE;
			// Putting the friend's account on another store makes the connect with its Facebook id
			// end in the "previously used" message.
			friend.store = "OTHER";
			EngineHost.Step(30);
			start.StartGameWithFacebook();
			GameHost.StepUntil(() => GameHost.Popup<DialogErrorMessage>(shell)._info.text.Contains("previously used") && GameHost.Storage.State == StorageManagerState.Ready);
			EngineHost.Step(30);
			// After the refused connect, no dialog is left up in the network popups.
			Assert.Null(NetworkPopupsManager.Instance.GetComponentInChildren<UIDialog>());

			// Signed in on the plug-in: the connect ties Facebook to this account, and the friends it reports can be played.
			ASocial_Wrapper.Instance.Facebook.id = "fb-me";
			ASocial_Wrapper.Instance.Facebook.status = FacebookStatus.COMPLETE;
			EngineHost.Step(30);
			start.StartGameWithFacebook();
			GameHost.StepUntil(() => GameHost.Storage.GetLoginType() == StorageManagerLoginType.Facebook && GameHost.Storage.State == StorageManagerState.Ready);
			Assert.Equal(strID, GameHost.User.ID);
			Assert.Equal("fb-me", TelbetoServer.GetPlayer(strID).facebookId);
			// Passes the friends-query result in directly, as if the query had answered. Only
			// "Pal" (uid fb-friend) is marked as an app user.
			shell.FBFriendDriver(new FacebookFQLQueryEventArgs("[{\"name\":\"Pal\",\"is_app_user\":true,\"pic_square\":\"\",\"uid\":\"fb-friend\"},"
				+ "{\"name\":\"Stranger\",\"is_app_user\":false,\"pic_square\":\"\",\"uid\":\"fb-other\"}]"));
			GameHost.StepUntil(() => GameHost.Popup<FacebookFriend>(shell) != null);
			// Tapping the friend row starts a game and sends the friend an invite.
			GameHost.Popup<FacebookFriend>(shell).DoAction();
			GameHost.StepUntil(() => TelbetoServer.Invites.Exists(i => i.senderId == strID && i.recipientId == friend.playerId));
			// The sender is a member of the group that the invite belongs to.
			Assert.Contains(strID, TelbetoServer.Groups[TelbetoServer.Invites[0].groupId].members);

			// Google off the device login: the friends Play Games reports are listed by name (the list offers no game to start).
			shell.googleFriendSelectDialogPrefab = Dialog<GoogleFriendSelect>();
			shell.googleFriendSelectDialogPrefab.GetComponent<GoogleFriendSelect>().friendPrefab = EngineHost.Prefab<UILabel>();
			EngineHost.Step(10);
			start.StartGameWithGoogle(null);
			// Google under a Facebook login shows a progress dialog until the friends are
			// reported.
			Assert.NotNull(NetworkPopupsManager.Instance.GetComponentInChildren<UIDialog>());
			PlayGameServices.FriendsList.Add(new Friend { DisplayName = "Pal", HasAppInstalled = true });
			// Stands in for the plug-in's friends-loaded callback.
			shell.GoogleFriendsAreLoaded();
			EngineHost.Step();
			Assert.Null(NetworkPopupsManager.Instance.GetComponentInChildren<UIDialog>());
			Assert.Equal("Pal", GameHost.Popup<GoogleFriendSelect>(shell).InstalledFriendsTable.GetComponentInChildren<UILabel>().text);

			// Log out of Facebook: back on the device login.
			shell.FacebookLogout();
			GameHost.Popup<DialogAreYouSure>(shell).Choice2Action();
			GameHost.StepUntil(() => GameHost.Storage.GetLoginType() == StorageManagerLoginType.Device && GameHost.Storage.State == StorageManagerState.Ready);

			// Google on the device login asks Play Games to sign in and open the friends after it; signed out, the account stays.
			EngineHost.Step(10);
			start.StartGameWithGoogle(null);
			EngineHost.Step(30);
			// The flag asks for the friends list to open once Play Games sign-in succeeds, but
			// sign-in never happens here.
			Assert.True(ASocial_Wrapper.Instance.AndroidGameServices.ShowFriendDialog);
			Assert.False(ASocial_Wrapper.Instance.AndroidGameServices.IsSignedIn);
			Assert.Equal(StorageManagerLoginType.Device, GameHost.Storage.GetLoginType());
		}
		finally
		{
			// Puts back a fresh wrapper and an empty friends list so later tests do not see the
			// Facebook id, status or friends set here.
			ASocial_Wrapper.Instance = new ASocial_Wrapper();
			PlayGameServices.FriendsList.Clear();
		}
	}
}
