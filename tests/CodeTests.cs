/*
 * Tests the invite code, serial code and profile screens from a returning player's home. Home
 * builds a GameRun, creates the player with a direct request and restarts into home; each test
 * disposes the run at its end. Each test sends a wrong input first and checks the refusal dialog
 * and that the screen still takes input. It then sends a good one and checks the result in the
 * game's UserData as well as on screen.
 */
using UnityEngine;
using Xunit;

// The invite code screen, the serial code screen, the profile edit; each with a wrong and a good input.
public class CodeTests {
	// a returning player (name たま, birthday 1996-05-01) at home
	static GameRun Home() {
		// The constructor has already loaded the title, which CreatePlayer's request goes through
		// before StartAgain restarts into home.
		var run = new GameRun();
		GameRun.CreatePlayer();
		run.StartAgain();
		return run;
	}

	/// <summary>
	/// Each use reads Instance again rather than holding one object, so the polling waits below see
	/// later values.
	/// </summary>
	static UserData User => LoadDataBase<UserData>.Instance;

	[Fact]
	public void InviteScreenShowsTheCodeCopiesItAndTakesAnotherPlayersCodeOnce() {
		using (var run = Home()) {
			Player.Tap("buttonInviteCode");
			Assert.True(GameRun.WaitUntil(() => Player.Find("w11/buttonCopy") == null));	// clientInfo's answer shows the select window
			Player.Tap("w1_buttonMyInvite");
			string code = GameRun.Label("w11_playerCode");
			// The player code is digits, one space, then exactly four digits.
			Assert.Matches(@"^\d+ \d{4}$", code);
			Assert.Equal("0", GameRun.Label("w11_numPersonInvited"));
			Assert.Equal("10", GameRun.Label("w11_numPersonToBeInvited"));
			Assert.Equal("5", GameRun.Label("w11_num_item"));
			Player.Tap("buttonCopy");
			// The clipboard gets the code with its space turned into a dot.
			Assert.Equal(code.Replace(" ", "."), UniPasteBoard.GetClipBoardString());

			Player.Tap("w11/buttonBack");
			Player.Tap("w1_buttonInputInviteCode");
			// A code the server doesn't accept: the error dialog appears and the input window
			// stays for another try.
			Player.Type("w12_inviteCodeInput", "99990000");
			Player.Tap("w12/buttonSend");
			Assert.True(GameRun.WaitUntil(() => Player.Find("confirmPopupPrefab/messageLabel") != null));
			Assert.Equal("入力したコードが間違ってるにゃ！", GameRun.Label("confirmPopupPrefab/messageLabel"));
			Player.Tap("confirmPopupPrefab/Button_ok");

			// The fish count before a good code, so the reward can be checked as exactly +5, the
			// same 5 the screens showed.
			int fish = User.userData.getValue("fish", 0);
			Player.Type("w12_inviteCodeInput", "20160222");
			Player.Tap("w12/buttonSend");
			Assert.True(GameRun.WaitUntil(() => Player.Find("w121/w121_num_item") != null));
			Assert.Equal("5", GameRun.Label("w121_num_item"));
			Player.Tap("w121/buttonOk");
			// The reward reaches UserData only after OK, and the invite screen closes.
			Assert.True(GameRun.WaitUntil(() => User.userData.getValue("fish", 0) == fish + 5));
			Assert.Null(Player.Find("InviteCodeMain"));

			// once a code is in, the input button is off
			Player.Tap("buttonInviteCode");
			Assert.True(GameRun.WaitUntil(() => Player.Find("w11/buttonCopy") == null));
			Player.Tap("w1_buttonInputInviteCode");
			Player.Wait(2);
			// Two frames let the input screen build; the missing send button shows input is locked
			// once a code was used.
			Assert.Null(Player.Find("w12/buttonSend"));
		}
	}

	[Fact]
	public void SerialScreenClearsAWrongCodeForAnotherTryAndGivesTheGiftOfAKnownOneThenReloadsHome() {
		using (var run = Home()) {
			Player.Tap("buttonSerialCode");
			Player.Type("SerialCodeMainPrefab/serialCode", "NYANKO0000");
			Player.Tap("SerialCodeMainPrefab/buttonSend");
			Assert.True(GameRun.WaitUntil(() => Player.Find("LiliyaAnnounceDialog") != null));
			Assert.Equal("シリアルコードが間違ってるにゃ", GameRun.Label("confirmPopupPrefab/messageLabel"));
			// A refused serial code also clears the input field.
			Assert.Equal("", Player.Find("SerialCodeMainPrefab/serialCode").GetComponent<UIInput>().value);
			Player.Tap("confirmPopupPrefab/button_type_OK/buttonYes");

			// the dialog closed, the screen takes another code
			int bell = User.status.bell;
			Player.Type("SerialCodeMainPrefab/serialCode", "NYANKO2016");
			Player.Tap("SerialCodeMainPrefab/buttonSend");
			Assert.True(GameRun.WaitUntil(() => Player.Find("LiliyaAnnounceDialog") != null));
			Assert.StartsWith("シリアルコードのプレゼントにゃ！", GameRun.Label("confirmPopupPrefab/messageLabel"));
			Player.Tap("confirmPopupPrefab/button_type_OK/buttonYes");
			// The known code adds 1000 bells to the count read just before it.
			Assert.True(GameRun.WaitUntil(() => User.status.bell == bell + 1000));
			Assert.Null(Player.Find("SerialCodeMain"));
		}
	}

	[Fact]
	public void ProfileButtonEditsTheNameAndBirthdayAfterATooLongNameIsRefused() {
		using (var run = Home()) {
			Player.Tap("ButtonProfile");
			Player.Wait(2);
			// The form opens with the stored name and the birthday 1996-05-01 split into month 5
			// and day 1.
			Assert.Equal("たま", Player.Find("uiInput_username").GetComponent<UIInput>().value);
			Assert.Equal("5", GameRun.Label("monthNumberList/numberLabel"));
			Assert.Equal("1", GameRun.Label("dayNumberList/numberLabel"));

			Player.Type("uiInput_username", "ながいながいながいなまえ");
			Player.Tap("profilePrefab/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("LiliyaAnnounceDialog") != null));
			Assert.Equal("名前は10文字までにしてほしいにゃ", GameRun.Label("annoucePopupPrefab/messageLabel"));
			Player.Tap("annoucePopupPrefab/button_type_OK/buttonYes");

			Player.Type("uiInput_username", "みけ");
			// Next on the month then Prev on the day turn 5/1 into 6/30: the day steps back from 1
			// and wraps to June's last day, as the saved 1996-06-30 shows.
			Player.Tap("monthNumberList/buttonNext");
			Player.Tap("dayNumberList/buttonPrev");
			Player.Tap("profilePrefab/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("button_type_IIE_HAI/buttonYes") != null));
			Player.Tap("button_type_IIE_HAI/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("button_type_OK/buttonYes") != null));
			Assert.Equal("プロフィールを変更したにゃ", GameRun.Label("profileConfirmDialogPrefab/messageLabel"));
			// The name is unchanged until the final OK; only then does UserData hold the new name
			// and birthday.
			Assert.Equal("たま", User.status.name);
			Player.Tap("button_type_OK/buttonYes");
			Assert.Equal("みけ", User.status.name);
			Assert.Equal("1996-06-30", User.status.birthday);
			Assert.Null(Player.Find("ProfileMain"));
		}
	}
}
