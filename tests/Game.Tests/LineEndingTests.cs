/*
 * Drives the scene to the line of initiates and through the final judgement, both resets, the
 * master volume, sentence timing, line slots and fade callbacks. ToLine answers every judge with
 * the top answer, JoinLine walks the player into the line, and OpenLine skips the intro and opens
 * the last door at once. Results are read from FLineLogic's lists, the final UI's sentence text,
 * the mixer's Volume, the credits state and the white fade's alpha.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The end of the game: the line of initiates, the final judgement, the resets, the music and the
/// rules they rest on.
/// </summary>
public class LineEndingTests
{
	// Answers each judge as soon as his question starts and walks on until Door5 has opened.
	static GameScene ToLine()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		FQuestionManager t_questions = Singleton.Instance.QuestionManager;
		foreach (FInteractiveJudge t_judge in t_scene.judges)
		{
			// Stops 3.4 units short of each judge, inside his range, and expects his question
			// within a second.
			Play.WalkTo(t_scene, t_judge.transform.position.z - 3.4f);
			Assert.True(Play.Until(() => t_questions.active, 1f));
			Play.Button("TopAnswer");
		}
		Play.WalkTo(t_scene, 74f);
		return t_scene;
	}

	// Walks on until the line's trigger takes the player in.
	static void JoinLine(GameScene _scene)
	{
		Input.SetAxis("Vertical", 1f);
		Assert.True(Play.Until(() => Singleton.Instance.Movement.actual_state == FPlayerMovement.State.INLINE, 20f));
		Input.SetAxis("Vertical", 0f);
	}

	// Opens the final door from where the player stands, as entering its range does.
	static GameScene OpenLine()
	{
		GameScene t_scene = GameScene.Build();
		// After a single step the last door is opened by hand, so the line starts without the
		// intro or any judge.
		Engine.Step();
		FInteractiveDoor t_door = t_scene.doors[t_scene.doors.Count - 1];
		t_door.can_interact = true;
		t_door.OnEnterRange();
		return t_scene;
	}

	static Text Sentence()
	{
		return Singleton.Instance.FinalUI.alpha_panel.GetComponentInChildren<Text>();
	}

	static float Volume(GameScene _scene)
	{
		float t_volume;
		Assert.True(_scene.audio.audio_mixer.GetFloat("Volume", out t_volume));
		return t_volume;
	}

	static void Near(Vector3 _expected, Vector3 _actual, float _tolerance)
	{
		Assert.True(Vector3.Distance(_expected, _actual) < _tolerance, "expected " + _expected + ", was " + _actual);
	}

	// Job 8: the front queuer leaves, the rest move up, one spawns, the player joins at the back.
	[Fact]
	public void LineMovesUpSpawnsAndTakesThePlayerAtTheBack()
	{
		GameScene t_scene = ToLine();
		FLineLogic t_line = t_scene.line;
		Assert.Equal(4, t_line.LineList.Count);
		List<GameObject> t_first = new List<GameObject>(t_line.LineList);
		float t_second_z = t_first[1].transform.position.z;

		// The front queuer leaves the list within 6 s and is at the judging position, within 0.6,
		// 1.5 s later; the second takes his place after moving more than a unit forward.
		Assert.True(Play.Until(() => !t_line.LineList.Contains(t_first[0]), 6f));
		Engine.Play(1.5f);
		Near(t_line.JudgingPosition.position, t_first[0].transform.position, 0.6f);
		Assert.Same(t_first[1], t_line.LineList[0]);
		Assert.True(t_first[1].transform.position.z > t_second_z + 1f);

		Assert.True(Play.Until(() => !t_first.Contains(t_line.LineList[t_line.LineList.Count - 1]), 6f));
		GameObject t_spawn = t_line.LineList[t_line.LineList.Count - 1];
		Near(new Vector3(6f, 1f, 88f), t_spawn.transform.position, 0.01f);
		// The spawn starts in DEFAULT at (6, 1, 88), and within 3 s it is INLINE and centred in x
		// to within 0.5.
		Assert.Equal(FInitiateBehaviour.MYSTATE.DEFAULT, t_spawn.GetComponent<FInitiateBehaviour>().current_state);
		Engine.Play(3f);
		Assert.Equal(FInitiateBehaviour.MYSTATE.INLINE, t_spawn.GetComponent<FInitiateBehaviour>().current_state);
		Assert.InRange(t_spawn.transform.position.x, -0.5f, 0.5f);
		Assert.True(t_first[0] == null);

		JoinLine(t_scene);
		Assert.True(t_line.StopSpawn);
		Assert.Same(t_scene.player, t_line.LineList[t_line.LineList.Count - 1]);
		List<GameObject> t_joined = new List<GameObject>(t_line.LineList);
		// The player gets up to 20 s to reach the front and 6 s more to pass z=91; meanwhile no
		// one outside the joined list may appear, because spawning has stopped.
		Assert.True(Play.Until(() => t_line.LineList.IndexOf(t_scene.player) == 0, 20f));
		Assert.True(Play.Until(() => t_scene.player.transform.position.z > 91f, 6f));
		Assert.All(t_line.LineList, g => Assert.Contains(g, t_joined));
	}

	// Job 9: opening sentences, final answers, closing sentences, mask off, credits, reset.
	[Fact]
	public void FinalJudgementEndsInCreditsAndTheGameStartsAgain()
	{
		GameScene t_scene = ToLine();
		JoinLine(t_scene);
		FQuestionManager t_questions = Singleton.Instance.QuestionManager;
		// Up to 40 s are allowed for the line to bring the player to the judgement and its first
		// opening sentence.
		Assert.True(Play.Until(() => Sentence().text == "Step forward, initiate.", 40f));
		Assert.True(Play.Until(() => Sentence().text == "The judges have spoken of you.", 6f));
		Assert.True(Play.Until(() => t_questions.active, 8f));
		Assert.Equal("2. Punishment.", t_scene.question_ui.left_answer_panel.GetComponent<Text>().text);

		Play.Button("LeftAnswer");
		Assert.Equal("Punishment.", t_questions.final_answer);
		Assert.True(Play.Until(() => Sentence().text == "We have heard enough.", 2f));
		Assert.True(Play.Until(() => Sentence().text == "Take off your mask, initiate.", 6f));
		Assert.True(Play.Until(() => t_scene.credits.credits_state == FCreditsManager.CreditsState.MOVING_DOWN, 15f));
		Assert.Contains("PutOff", t_scene.mask.GetComponent<Animator>().triggers);

		// The reset: by the time z drops under 1, the white fade is full, the player stands at (0,
		// 1.01, 0) in NORMAL state, the question index is 0 and every door is closed, with the
		// last one locked.
		Assert.True(Play.Until(() => t_scene.player.transform.position.z < 1f, 40f));
		Assert.Equal(1f, t_scene.white_fade.group.alpha);
		Near(new Vector3(0f, 1.01f, 0f), t_scene.player.transform.position, 0.01f);
		Assert.Equal(FPlayerMovement.State.NORMAL, Singleton.Instance.Movement.actual_state);
		Assert.Equal(0, t_questions.index_question);
		Assert.All(t_scene.doors, d => Assert.True(d.closed));
		Assert.False(t_scene.doors[4].can_interact);

		// A second roll scrolls again from the start, for its whole time.
		Singleton.Instance.GameManager.ShowCredits();
		Engine.Step();
		Assert.Equal(0f, t_scene.credits.rect_transform.anchoredPosition.y);
		Assert.True(Play.Until(() => t_scene.credits.credits_state == FCreditsManager.CreditsState.MOVING_DOWN, 5f));
		Engine.Play(1f);
		Assert.Equal(FCreditsManager.CreditsState.MOVING_DOWN, t_scene.credits.credits_state);
	}

	// Job 10: Alpha6 plays the restart sentences, then the white fade covers the reset.
	[Fact]
	public void Alpha6RestartsAfterItsSentencesUnderTheWhiteFade()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		Play.WalkTo(t_scene, 16.6f);
		Assert.True(Play.Until(() => Singleton.Instance.QuestionManager.active, 1f));
		Play.Button("TopAnswer");
		Play.WalkTo(t_scene, 26f);
		Assert.False(t_scene.doors[1].closed);

		Play.Key(KeyCode.Alpha6);
		Assert.True(Play.Until(() => Sentence().text == "Let us begin again.", 1f));
		// The restart sentence shows while the white fade is still clear; the fade is full once
		// the player is back under z=1, and clear again 2.5 s later.
		Assert.Equal(0f, t_scene.white_fade.group.alpha);
		Assert.True(Play.Until(() => t_scene.player.transform.position.z < 1f, 15f));
		Assert.Equal(1f, t_scene.white_fade.group.alpha);
		Assert.True(t_scene.doors[1].closed);
		Assert.False(t_scene.doors[1].can_interact);
		Assert.True(t_scene.judges[0].can_interact);
		Assert.Equal(0, Singleton.Instance.QuestionManager.index_question);
		Engine.Play(2.5f);
		Assert.Equal(0f, t_scene.white_fade.group.alpha);
	}

	// Job 11: the master volume fades in, sounds are routed by name and removed, the fade-out.
	[Fact]
	public void MusicFadesAndSoundsAreRoutedByName()
	{
		GameScene t_scene = GameScene.Build();
		Engine.Step();
		// The master volume starts near -80 dB, is about -40 dB roughly 3 s in, and reaches
		// exactly 0 by about 6 s.
		Assert.InRange(Volume(t_scene), -80f, -79f);
		Engine.Play(2.98f);
		Assert.InRange(Volume(t_scene), -40.5f, -39.5f);
		Engine.Play(3.1f);
		Assert.Equal(0f, Volume(t_scene));

		AudioSource t_fx = new GameObject("Fx").AddComponent<AudioSource>();
		t_fx.clip = t_scene.doors[0].door_sound;
		// PlaySound returns a new object at the given point whose source plays, fully 3D, through
		// Master/SFX; the judge's voice source is routed to Master/Music with no 3D blend.
		GameObject t_sfx = t_scene.audio.PlaySound(t_fx, new Vector3(1f, 2f, 3f));
		GameObject t_music = t_scene.audio.PlaySound(t_scene.judges[0].GetComponent<AudioSource>(), Vector3.zero);
		AudioSource t_sfx_source = t_sfx.GetComponent<AudioSource>();
		Assert.True(t_sfx_source.isPlaying);
		Assert.Equal("Master/SFX", t_sfx_source.outputAudioMixerGroup.name);
		Assert.Equal(1f, t_sfx_source.spatialBlend);
		Near(new Vector3(1f, 2f, 3f), t_sfx.transform.position, 0.01f);
		Assert.Equal("Master/Music", t_music.GetComponent<AudioSource>().outputAudioMixerGroup.name);
		Assert.Equal(0f, t_music.GetComponent<AudioSource>().spatialBlend);
		Engine.Play(1.6f);
		Assert.True(t_sfx == null);
		Assert.False(t_music == null);
		Engine.Play(3.5f);
		Assert.True(t_music == null);

		// The fade-out mirrors the fade-in: about -40 dB after 3 s, and -80 dB to two decimals
		// after about 6 s.
		t_scene.audio.StartFadeOut();
		Engine.Play(3f);
		Assert.InRange(Volume(t_scene), -40.5f, -39.5f);
		Engine.Play(3.1f);
		Assert.Equal(-80f, Volume(t_scene), 2);
	}

	// Each sentence holds 0.1 s after its fade-in plus its own reading time, 0.75 s + length / 18.5.
	[Fact]
	public void EachSentenceHoldsForItsOwnReadingTime()
	{
		GameScene.Build();
		Engine.Step();
		CanvasGroup t_group = Singleton.Instance.FinalUI.alpha_panel.GetComponent<CanvasGroup>();
		// Lengths 37 and 74 give reading times of 2 s and 4 s, so the holds are 0.85 + 2 = 2.85 s
		// and 4.85 s.
		string[] t_sentences = { new string('a', 37), new string('b', 74) };
		bool t_finished = false;
		Singleton.Instance.FinalUI.ShowSentences(new List<string>(t_sentences), () => t_finished = true);
		foreach (string t_sentence in t_sentences)
		{
			// Each hold is timed from the frame alpha reaches 1 to the frame it drops, within 0.05
			// s, and the callback must not run before the last sentence has ended.
			Assert.True(Play.Until(() => Sentence().text == t_sentence && t_group.alpha >= 1f, 3f));
			float t_start = Time.time;
			Assert.True(Play.Until(() => t_group.alpha < 1f, 8f));
			Assert.InRange(Time.time - t_start, 0.85f + t_sentence.Length / 18.5f - 0.05f, 0.85f + t_sentence.Length / 18.5f + 0.05f);
			Assert.False(t_finished);
		}
		Assert.True(Play.Until(() => t_finished, 1.5f));
	}

	[Fact]
	public void AnEmptySentenceListShowsThePanelButNeverFinishes()
	{
		GameScene.Build();
		Engine.Step();
		bool t_finished = false;
		Singleton.Instance.FinalUI.ShowSentences(new List<string>(), () => t_finished = true);
		Assert.True(Singleton.Instance.FinalUI.transform.GetChild(0).gameObject.activeSelf);
		Engine.Play(5f);
		Assert.False(t_finished);
	}

	// With three waypoints the leaver visits 0 and 1 and is destroyed; with none it stays put.
	[Theory]
	[InlineData(3, "01", true)]
	[InlineData(0, "", false)]
	public void LeaverClimbsAllButTheLastStairThenGoes(int _stairs, string _visited, bool _destroyed)
	{
		GameScene t_scene = OpenLine();
		// The copy keeps all three stair positions for the distance checks; RemoveRange then
		// removes none of them for 3 and all three for 0.
		List<GameObject> t_stairs = new List<GameObject>(t_scene.line.StairsBad);
		t_scene.line.StairsBad.RemoveRange(_stairs, 3 - _stairs);
		GameObject t_leaver = t_scene.line.LineList[0];
		string t_seen = "";
		// Each frame records each stair once, when the leaver is within 0.5 of it horizontally,
		// ignoring height; the Until result is dropped because with no stairs the leaver is never
		// destroyed and the wait times out.
		Play.Until(() =>
		{
			for (int i = 0; t_leaver != null && i < 3; i++)
			{
				Vector3 t_offset = t_stairs[i].transform.position - t_leaver.transform.position;
				if (new Vector3(t_offset.x, 0f, t_offset.z).magnitude < 0.5f && !t_seen.Contains(i.ToString())) t_seen += i;
			}
			return t_leaver == null;
		}, 15f);
		Assert.Equal(_visited, t_seen);
		Assert.Equal(_destroyed, t_leaver == null);
		if (!_destroyed) Assert.Equal(FInitiateBehaviour.MYSTATE.STAIRS, t_leaver.GetComponent<FInitiateBehaviour>().current_state);
	}

	// Slots are laid out behind the line along its own -forward, offset_between_points apart.
	[Fact]
	public void LineSlotsLieBehindItAlongItsOwnBackward()
	{
		GameScene t_scene = GameScene.Build();
		// A 90° yaw turns the line's forward to +x, so its backward runs along -x; the private
		// offset is set to 2 before the first step and before the door opens.
		t_scene.line.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		typeof(FLineLogic).GetField("offset_between_points", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t_scene.line, 2f);
		Engine.Step();
		FInteractiveDoor t_door = t_scene.doors[4];
		t_door.can_interact = true;
		t_door.OnEnterRange();
		Engine.Step();
		// Six slots lie at x = 0, -2, …, -10 on y 1 and z 92, and the first four queuers stand on
		// the first four slots, 0.02 higher.
		Assert.Equal(6, t_scene.line.LinePositions.Count);
		for (int i = 0; i < 6; i++)
			Near(new Vector3(-2f * i, 1f, 92f), t_scene.line.LinePositions[i].transform.position, 0.01f);
		for (int i = 0; i < 4; i++)
			Near(new Vector3(-2f * i, 1.02f, 92f), t_scene.line.LineList[i].transform.position, 0.01f);
	}

	// A callback runs once and is dropped before it runs, so it may start a fade and set the next.
	[Fact]
	public void FadeCallbackRunsOnceAndMayChainAnotherFade()
	{
		GameScene t_scene = GameScene.Build();
		Engine.Step();
		FAlphaTweens t_tweens = t_scene.white_fade;
		int t_first = 0, t_second = 0;
		// The first fade starts and runs for one step before the callback is set, so the callback
		// attaches to a fade already under way.
		t_tweens.AlphaToTarget(1f, 0.5f, 0f);
		Engine.Step();
		t_tweens.SetCallbackOnFinished(() =>
		{
			t_first++;
			t_tweens.AlphaToTarget(0f, 0.5f, 0.2f);
			t_tweens.SetCallbackOnFinished(() => t_second++);
		});
		Engine.Play(0.6f);
		// After 0.6 s the first fade has ended at 1 and its callback has run once; the fade it
		// started ends at 0 within the next second, and the second callback runs once.
		Assert.Equal(1, t_first);
		Assert.Equal(1f, t_tweens.group.alpha);
		Engine.Play(1f);
		Assert.Equal(0f, t_tweens.group.alpha);
		Assert.Equal(1, t_first);
		Assert.Equal(1, t_second);
		t_tweens.AlphaToTarget(1f, 0.2f, 0f);
		Engine.Play(0.5f);
		Assert.Equal(1, t_second);
	}
}
