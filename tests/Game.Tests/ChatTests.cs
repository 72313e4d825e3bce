/*
 * Exercises the emoji chat, the online chat, the global rating table, the text censor, the chat
 * crypto and the saved chat history through the game's own components. Each UI case builds its
 * controller with a builder method that wires named children onto the controller's fields. It then
 * runs frames or timed steps and reads the result back through Texts or Ids. The online cases
 * point the chat's host at a JsonStoreServer and use Send to plant other players' data or to read
 * what the code stored. Stopping that server drives the warning paths, and EngineHost.Reset
 * between phases checks what survives a relaunch through PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text;
using ChatServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J23-J25: emoji chat, online chat, global rating; the censor, crypto and history rules.</summary>
public class ChatTests : T2Test
{
	/// <summary>
	/// One client shared by every Send call, so the test reaches the server directly, outside the
	/// game's request path.
	/// </summary>
	static readonly HttpClient http = new HttpClient();

	/// <summary>Starts the chat and rating server stand-in and points the code's host at it.</summary>
	static JsonStoreServer Server()
	{
		// The host of WWWChat.BASE_URL is mapped to what Start returns, so the game's chat and
		// rating requests reach this server; callers dispose it with using.
		JsonStoreServer server = new JsonStoreServer();
		EngineHost.HostMap[new Uri(WWWChat.BASE_URL).Host] = server.Start();
		return server;
	}

	static string Send(HttpMethod method, JsonStoreServer server, string path, string json = null)
	{
		// Sends synchronously and returns the body as text; a null json sends no body, as a GET
		// needs. Status codes are not checked, so callers assert on the body itself.
		HttpRequestMessage request = new HttpRequestMessage(method, server.BaseUrl + path);
		if (json != null)
		{
			request.Content = new StringContent(json, Encoding.UTF8);
		}
		return http.Send(request).Content.ReadAsStringAsync().Result;
	}

	static string[] Texts(Transform content)
	{
		List<string> lines = new List<string>();
		// Reads the log in child order as "name: text", so one assertion checks the sender label,
		// the shown message and the order; every child must carry a ChatMessageItem.
		foreach (Transform child in content)
		{
			ChatMessageItem item = child.GetComponent<ChatMessageItem>();
			lines.Add(item.m_UserName.text + ": " + item.m_Message.text);
		}
		return lines.ToArray();
	}

	ChatViewController EmojiChat()
	{
		// Runs inside Build, so the components start up only after every field below is set.
		return Build(() =>
		{
			new GameObject("DataManager").AddComponent<DataManager>();
			ChatInstance chat = new GameObject("ChatInstance").AddComponent<ChatInstance>();
			chat.m_Library = ScriptableObject.CreateInstance<EmojiLibrary>();
			chat.m_Library.m_Emojis = new List<EmojiBase>();
			// Four emojis with ids 0 to 3 and the words the log shows; each gets its own group,
			// cast from its index.
			string[] words = { "hi", "gg", "oops", "wow" };
			for (int i = 0; i < words.Length; i++)
			{
				chat.m_Library.m_Emojis.Add(new EmojiBase { m_Id = i, m_IdLocalizeWord = words[i], m_EmojiGroup = (EmotionGroup)i });
			}

			GameObject go = new GameObject("ChatView");
			ChatViewController view = go.AddComponent<ChatViewController>();
			GameObject button = EngineHost.CreatePrefab("SendMessageView");
			view.m_ButtonPrefab = button.AddComponent<SendMessageView>();
			view.m_ButtonPrefab.m_Button = button.AddComponent<Button>();
			view.m_ButtonPrefab.m_Icon = Prefabs.Child(button, "icon").AddComponent<Image>();
			view.m_ButtonPrefab.m_Message = Label(button, "text");
			view.m_AllButtonPanel = Prefabs.Child(go, "allPanel");
			view.m_AllButtonPanel.AddComponent<ScrollRect>();
			view.m_AllButtonHolder = Prefabs.Child(view.m_AllButtonPanel, "holder").AddComponent<RectTransform>();
			view.m_RateButtonPanel = Prefabs.Child(go, "ratePanel");
			view.m_RateButtonHolder = Prefabs.Child(view.m_RateButtonPanel, "holder").AddComponent<RectTransform>();
			view.m_ShowAllButton = Prefabs.Child(go, "showAll");
			view.m_Animator = go.AddComponent<Animator>();
			view.BotChatItemEnemy = MessagePrefab("enemy");
			view.BotChatItemAlly = MessagePrefab("ally");
			view.BotChatItemPlayer = MessagePrefab("player");
			view.ContentPanel = Prefabs.Child(go, "content").transform;
			view.snapRect = Prefabs.Child(go, "log").AddComponent<ScrollRect>();
			view.Notify = Group(Prefabs.Child(go, "notify"));
			view.MsgCountText = Label(view.Notify.gameObject, "count");
			view.m_BlurBack = Prefabs.Child(go, "blur");
			go.AddComponent<MyGameChatHelper>().m_ChatController = view;
			return view;
		});
	}

	static int[] Ids(Transform holder)
	{
		List<int> ids = new List<int>();
		// Collects each button's m_Id in child order, so an assertion checks both which emojis a
		// panel holds and their order.
		foreach (Transform child in holder)
		{
			ids.Add(child.GetComponent<SendMessageView>().m_Id);
		}
		return ids.ToArray();
	}

	[Fact]
	public void EmojiTapsGoToTheLogAndTheMostUsedRowKeepsTheirCountsPerAppVersion()
	{
		ChatViewController view = EmojiChat();
		EngineHost.Frame();
		// All four emojis fill the full panel; with no counts yet, the most-used row holds the
		// first three ids, 0, 1 and 2.
		Assert.Equal(new[] { 0, 1, 2, 3 }, Ids(view.m_AllButtonHolder));
		Assert.Equal(new[] { 0, 1, 2 }, Ids(view.m_RateButtonHolder));

		view.ShowWindow();
		EngineHost.Frame();
		Assert.True(view.m_Animator.GetBool("showed"));
		Assert.True(view.m_BlurBack.activeSelf);
		view.ShowAllSmile();
		// Taps wow, gg, wow and oops, which leaves the counts at id 3 → 2, id 1 → 1 and id 2 → 1.
		foreach (int i in new[] { 3, 1, 3, 2 })
		{
			Tap(view.m_AllButtonHolder.GetChild(i).GetComponent<Button>());
		}
		Assert.Equal(new[] { "Player: wow", "Player: gg", "Player: wow", "Player: oops" }, Texts(view.ContentPanel));

		// Most used first; a tie puts the higher id first. The row's buttons send their emoji.
		view.ToggleWindow();
		EngineHost.Frame();
		// From those counts, 3 leads with two uses, and 1 and 2 tie at one, so 2 comes before 1.
		Assert.Equal(new[] { 3, 2, 1 }, Ids(view.m_RateButtonHolder));
		// Child 1 of the row is id 2 (oops). Its tap raises that count to 2, tying it with id 3,
		// as the next two asserts show.
		Tap(view.m_RateButtonHolder.GetChild(1).GetComponent<Button>());
		Assert.Equal("Player: oops", Texts(view.ContentPanel)[4]);
		Assert.Equal(2, ChatInstance.Instance.RateList[0].m_UsedCount);
		Assert.Equal(2, ChatInstance.Instance.RateList[1].m_UsedCount);
		// Turned off and on again, the chat still sends.
		ChatInstance chat = ChatInstance.Instance;
		chat.gameObject.SetActive(false);
		chat.gameObject.SetActive(true);
		Tap(view.m_RateButtonHolder.GetChild(0).GetComponent<Button>());
		Assert.Equal("Player: wow", Texts(view.ContentPanel)[5]);

		// The counts come back on the next launch of the same version, and not after an update.
		EngineHost.Reset();
		// A fresh build after Reset reads the saved counts back and gives the same 3, 2, 1 row.
		view = EmojiChat();
		EngineHost.Frame();
		Assert.Equal(new[] { 3, 2, 1 }, Ids(view.m_RateButtonHolder));
		string version = EngineServices.Version;
		try
		{
			EngineHost.Reset();
			// Appending ".1" makes a different app version. The finally block restores it because
			// EngineServices.Version is static and would carry into later tests.
			EngineServices.Version = version + ".1";
			view = EmojiChat();
			Assert.Empty(ChatInstance.Instance.RateList);
		}
		finally
		{
			EngineServices.Version = version;
		}
	}

	WWWChatUIController OnlineChat()
	{
		return Build(() =>
		{
			new GameObject("DataManager").AddComponent<DataManager>();
			new GameObject("WWWChat").AddComponent<WWWChat>();
			GameObject go = new GameObject("OnlineChat");
			WWWChatUIController ui = go.AddComponent<WWWChatUIController>();
			ui.m_ShowEmoji = go.AddComponent<ShowOffEmoji>();
			ui.m_Animator = go.AddComponent<Animator>();
			ui.m_Input = Prefabs.Child(go, "input").AddComponent<InputField>();
			ui.m_Input.textComponent = Label(ui.m_Input.gameObject, "text");
			ui.m_ButtonSend = Prefabs.Child(go, "send").AddComponent<Button>();
			ui.m_ButtonSend.onClick.AddListener(ui.PostMessage);
			ui.BotChatItemEnemy = MessagePrefab("enemy");
			ui.BotChatItemAlly = MessagePrefab("ally");
			ui.BotChatItemPlayer = MessagePrefab("player");
			ui.ContentPanel = Prefabs.Child(go, "content").transform;
			ui.m_BackGround = Prefabs.Child(go, "background");
			ui.m_InternetWarning = Prefabs.Child(go, "warning");
			ui.snapRect = Prefabs.Child(go, "log").AddComponent<ScrollRect>();
			ui.Notify = Group(Prefabs.Child(go, "notify"));
			ui.MsgCountText = Label(ui.Notify.gameObject, "count");
			ui.textCensoreAsset = new[] { new TextAsset("darn\nheck\n") };
			return ui;
		});
	}

	[Fact]
	public void OnlineChatPostsHiddenTextPollsOthersCensorsAndKeepsItsHistory()
	{
		using JsonStoreServer server = Server();
		Game.GameStatus = StateGame.None;
		WWWChatUIController ui = OnlineChat();
		EngineHost.Frame();
		DataManager.Instance.Profile.nameUser = "Tester";

		// Leading and trailing spaces, double quotes and a listed word. The log shows hi '****'
		// you, so the text is trimmed, double quotes become single ones, and "darn" is starred.
		ui.m_Input.text = "  hi \"darn\" you ";
		Tap(ui.m_ButtonSend);
		// The field clears at once on the tap. The 0.2 s step lets the post finish, so the send
		// button is interactable again and the line is in the log.
		Assert.Equal(string.Empty, ui.m_Input.text);
		EngineHost.Step(0.2f);
		Assert.True(ui.m_ButtonSend.interactable);
		Assert.Equal(new[] { "Tester: hi '****' you" }, Texts(ui.ContentPanel));
		Assert.True(WWWChat.Instance.History[0].m_IsMine);
		Assert.True(WWWChat.Instance.History[0].m_TimeStamp > 0);

		// The server holds neither the name nor the text in plain.
		JSONObject stored = new JSONObject(Send(HttpMethod.Get, server, "onlinechat.json")).list[0];
		// Reads the stored entry back straight from the server: the author is Base64 but not the
		// plain name, and the value does not hold the word in plain.
		Assert.True(WWWChat.IsBase64String(stored.GetField("author").str));
		Assert.DoesNotContain("Tester", stored.GetField("author").str);
		Assert.DoesNotContain("darn", stored.GetField("value").str);

		// Another player's line comes with the next poll (every 10 s while closed) and counts unread.
		Send(HttpMethod.Post, server, "onlinechat.json", "{\"author\":\"Bob\",\"timestamp\":{\".sv\":\"timestamp\"},\"value\":\"heck no\"}");
		// 11 s passes the 10 s poll interval that applies while the window is closed.
		EngineHost.Step(11f);
		Assert.Equal(new[] { "Tester: hi '****' you", "Bob: **** no" }, Texts(ui.ContentPanel));
		// After the poll the history saved under ONLINECHATKEY holds both lines.
		HistoryList saved = new HistoryList();
		saved.LoadFromPrefs("ONLINECHATKEY");
		Assert.Equal(2, saved.m_HistoryList.Count);
		// Bob's line arrived while the window was closed, so one message counts as unread and the
		// notify group is fully shown; ShowWindow then fades it to 0.
		Assert.Equal("1", ui.MsgCountText.text);
		Assert.Equal(1f, ui.Notify.alpha);
		ui.ShowWindow();
		EngineHost.Frame();
		Assert.Equal(0f, ui.Notify.alpha);
		Assert.True(ui.m_BackGround.activeSelf);
		Assert.False(ui.m_InternetWarning.activeSelf);

		// Without the server the next poll (every 3 s while open) fails and the warning shows.
		server.Stop();
		// 4 s covers one 3 s poll while the window is open, and the failed request turns the
		// internet warning on.
		EngineHost.Step(4f);
		Assert.True(ui.m_InternetWarning.activeSelf);

		// The next launch shows the saved history, with nothing unread.
		EngineHost.Reset();
		// On a relaunch with prefs kept, the log is rebuilt from the saved history and nothing
		// counts as unread.
		ui = OnlineChat();
		EngineHost.Frame();
		Assert.Equal(new[] { "Tester: hi '****' you", "Bob: **** no" }, Texts(ui.ContentPanel));
		Assert.Equal(0f, ui.Notify.alpha);
	}

	RatingViewController Rating()
	{
		return Build(() =>
		{
			GameObject go = new GameObject("RatingWindow");
			RatingViewController view = go.AddComponent<RatingViewController>();
			view.m_ContentHolder = Prefabs.Child(go, "content").AddComponent<RectTransform>();
			// Row prefab for the table; the rows later found under m_ContentHolder are RatingView
			// components, one per user.
			GameObject row = EngineHost.CreatePrefab("RatingView");
			RatingView rowView = row.AddComponent<RatingView>();
			rowView.m_BackGround = row.AddComponent<Image>();
			rowView.m_CanvasGroup = Group(row);
			rowView.m_Nick = Label(row, "nick");
			rowView.m_Level = Label(row, "level");
			rowView.m_WinLose = Label(row, "winLose");
			rowView.m_WinRate = Label(row, "winRate");
			rowView.m_Score = Label(row, "score");
			view.m_RatingViewObject = rowView;
			view.m_Warning = Prefabs.Child(go, "warning");
			view.m_Loading = Prefabs.Child(go, "loading");
			view.m_ScrollView = go.AddComponent<ScrollRect>();
			// A sprite of its own, so Assert.Same can pick out the player's row by its background.
			view.m_PlayerBack = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
			return view;
		});
	}

	[Fact]
	public void GlobalRatingSendsOwnDataAndFillsTheTableByScore()
	{
		using JsonStoreServer server = Server();
		// A profile without a uid is another player's.
		Send(HttpMethod.Put, server, "users/a0.json", "{\"score\":50,\"level\":1,\"winCount\":0,\"loseCount\":0,\"playerName\":\"Cid\"}");
		// Ann and Bob carry uids. With Cid and the player this makes four rows.
		Send(HttpMethod.Put, server, "users/u1.json", "{\"uid\":\"u1\",\"score\":500,\"level\":7,\"winCount\":3,\"loseCount\":1,\"playerName\":\"Ann\"}");
		Send(HttpMethod.Put, server, "users/u2.json", "{\"uid\":\"u2\",\"score\":100,\"level\":2,\"winCount\":0,\"loseCount\":0,\"playerName\":\"Bob\"}");
		Build(() => new GameObject("DataManager").AddComponent<DataManager>());
		ProfileData profile = DataManager.Instance.Profile;
		profile.nameUser = "Tester";
		profile.score = 300;
		profile.wincount = 1;
		profile.losecount = 3;
		// Sends the player's profile. After a frame it is stored under users/<uid>.json, which is
		// read back below with the uid the code reports.
		PlayerGlobalRating.Instance.SendDataToServer();
		EngineHost.Frame();
		string uid = PlayerGlobalRating.Instance.GetUIDPlayer();
		PlayerGlobalData mine = JsonUtility.FromJson<PlayerGlobalData>(Send(HttpMethod.Get, server, "users/" + uid + ".json"));
		Assert.Equal("Tester", mine.playerName);
		Assert.Equal(300, mine.score);

		RatingViewController view = Rating();
		// Loading shows as soon as the window is built. One second later the fetch is done, and
		// both loading and warning are off.
		Assert.True(view.m_Loading.activeSelf);
		EngineHost.Step(1f);
		Assert.False(view.m_Loading.activeSelf);
		Assert.False(view.m_Warning.activeSelf);
		RatingView[] rows = view.m_ContentHolder.GetComponentsInChildren<RatingView>();
		// Sorted by score, highest first: 500, 300, 100, 50, whatever order the users were put in.
		Assert.Equal(new[] { "Ann", "Tester", "Bob", "Cid" }, Array.ConvertAll(rows, r => r.m_Nick.text));
		Assert.Equal(new[] { "500", "300", "100", "50" }, Array.ConvertAll(rows, r => r.m_Score.text));
		Assert.Equal("3/1", rows[0].m_WinLose.text);
		// Win rate is wins over all games, so Ann's 3/(3+1) gives 75.0%. Bob, with no games, shows
		// 0.0%. F1 follows the current culture, so both sides are formatted the same way.
		Assert.Equal(75.0.ToString("F1") + "%", rows[0].m_WinRate.text);
		Assert.Equal(0.0.ToString("F1") + "%", rows[2].m_WinRate.text);
		// The player's own row, Tester at index 1, uses m_PlayerBack as its background.
		Assert.Same(view.m_PlayerBack, rows[1].m_BackGround.sprite);

		// Without the server the table stays empty and the warning shows.
		server.Stop();
		// Toggling the window fetches again. With the server stopped, after a second the warning
		// shows, loading hides and no rows remain.
		view.gameObject.SetActive(false);
		view.gameObject.SetActive(true);
		EngineHost.Step(1f);
		Assert.True(view.m_Warning.activeSelf);
		Assert.False(view.m_Loading.activeSelf);
		Assert.Equal(0, view.m_ContentHolder.childCount);
	}

	[Fact]
	public void CensorStarsEveryListedWordWhereverItStands()
	{
		List<string> words = new List<string> { "darn", "heck" };
		// The list is changed after the Censor is built, and "hi" stays as it is, so later changes
		// to the list don't reach the censor.
		Censor censor = new Censor(words);
		words.Add("hi");
		// Words are starred inside longer words ("hecked" → "****ed") and next to punctuation.
		// Each four-letter word here becomes four stars.
		Assert.Equal("hi ****, ****ed, ****!", censor.CensorText("hi darn, hecked, darn!"));
		Assert.Equal(string.Empty, censor.CensorText(string.Empty));
	}

	[Fact]
	public void ChatCryptoRoundTripsAnyTextAndNeverSendsItPlain()
	{
		// Reads the private static key through reflection, so the crypto here uses the same key as
		// WWWChat.
		string key = (string)typeof(WWWChat).GetField("KEYCRYPTO", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		MyNotVerySecureCrypto crypto = new MyNotVerySecureCrypto(key);
		// Cyrillic text checks that multi-byte UTF-8 round-trips; the one-letter "a" covers the
		// shortest input.
		foreach (string text in new[] { "Tester", "hi 'there' you", "Привет, мир!", "a" })
		{
			string sent = crypto.Encrypt(text);
			Assert.True(WWWChat.IsBase64String(sent));
			// The output must differ from plain Base64 of the UTF-8 bytes, which rules out
			// encoding alone.
			Assert.NotEqual(Convert.ToBase64String(Encoding.UTF8.GetBytes(text)), sent);
			// A new instance decrypts it, so decryption needs only the key and no state from the
			// encrypting instance.
			Assert.Equal(text, new MyNotVerySecureCrypto(key).Decrypt(sent));
		}
		// Zero bytes of the key are dropped; another key reads something else.
		Assert.Equal(crypto.Encrypt("abc"), new MyNotVerySecureCrypto("\0" + key + "\0").Encrypt("abc"));
		Assert.NotEqual("abc", new MyNotVerySecureCrypto("another").Decrypt(crypto.Encrypt("abc")));
	}

	[Fact]
	public void ChatHistoryRoundTripsThroughPrefsAndABrokenEntryLoadsEmpty()
	{
		HistoryList history = new HistoryList();
		// A numeric timestamp string must load as the long 1700000000123; the Cyrillic author and
		// the quoted value must survive the save.
		history.m_HistoryList.Add(new HistoryChatItem("-Kx1", "1700000000123", "Петя", "say \"hi\"", true));
		// An unparsable time must load as 0.
		history.m_HistoryList.Add(new HistoryChatItem("-Kx2", "not a time", "Bob", "yo", false));
		history.m_MyMessagesUIDList.Add("-Kx1");
		history.SaveToPrefs("ONLINECHATKEY");
		// The saved string holds no plain author name.
		Assert.DoesNotContain("Bob", PlayerPrefs.GetString("ONLINECHATKEY"));

		HistoryList loaded = new HistoryList();
		loaded.LoadFromPrefs("ONLINECHATKEY");
		Assert.Equal(2, loaded.m_HistoryList.Count);
		HistoryChatItem first = loaded.m_HistoryList[0];
		Assert.Equal(("-Kx1", 1700000000123L, "Петя", "say \"hi\"", true), (first.m_UID, first.m_TimeStamp, first.m_Author, first.m_Value, first.m_IsMine));
		Assert.Equal(0L, loaded.m_HistoryList[1].m_TimeStamp);
		Assert.False(loaded.m_HistoryList[1].m_IsMine);
		Assert.Equal(new[] { "-Kx1" }, loaded.m_MyMessagesUIDList);

		// Invalid Base64 under the key must not throw when loaded; both lists come back empty.
		PlayerPrefs.SetString("ONLINECHATKEY", "{not base64}");
		HistoryList broken = new HistoryList();
		broken.LoadFromPrefs("ONLINECHATKEY");
		Assert.Empty(broken.m_HistoryList);
		Assert.Empty(broken.m_MyMessagesUIDList);
	}
}
