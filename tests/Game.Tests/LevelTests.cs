/*
 * Plays a freshly built scene through the Play helpers by holding movement axes, tapping buttons
 * and keys, and stepping the engine, then checks doors, the world logo, the judges' questions,
 * head turning and the managers filled from the dialogue file. Most tests play the intro first,
 * then walk to fixed z values where doors and judges sit. Answers, crime and evilness are read
 * from the managers on Singleton.Instance and carry over from one judge to the next, so each
 * test's steps must run in the order written.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level: doors, the logo in the world, the judges' questions, the dialogue file and the judges.
/// </summary>
public class LevelTests
{
	// Walks backward until the player's z falls under the given value.
	static void WalkBackTo(GameScene _scene, float _z)
	{
		// The 10000-step cap ends the loop even if the player never gets under _z, so a broken
		// walk fails an assert instead of hanging; the axis is reset so later steps stop moving
		// him.
		Input.SetAxis("Vertical", -1f);
		for (int i = 0; i < 10000 && _scene.player.transform.position.z > _z; i++) Engine.Step();
		Input.SetAxis("Vertical", 0f);
	}

	static string Label(GameObject _panel)
	{
		return _panel.GetComponent<Text>().text;
	}

	[Fact]
	public void DoorOpensFromTheFrontClosesBehindAndWaitsForItsJudge()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		FInteractiveDoor t_door = t_scene.doors[0];
		FInteractiveDoor t_locked = t_scene.doors[1];
		Animator t_leaf = t_door.transform.GetChild(0).GetComponent<Animator>();
		Animator t_locked_leaf = t_locked.transform.GetChild(0).GetComponent<Animator>();
		int t_raised = 0;
		// Counts the event so the test can check it is raised exactly once when the first door
		// opens.
		t_door.OnOpenFirstDoor += () => t_raised++;

		Play.WalkTo(t_scene, 10f);
		Assert.Equal(new[] { "Open" }, t_leaf.triggers);
		Assert.True(t_door.list_objects_to_show[0].activeSelf);
		// Single throws unless exactly one source carries this name, so a second door sound also
		// fails the test.
		AudioSource t_sound = Object.FindObjectsOfType<AudioSource>().Single(a => a.name == "Audio: door_fx");
		Assert.True(t_sound.isPlaying);
		Assert.Equal(1, t_raised);

		Play.WalkTo(t_scene, 15f);
		Assert.Equal(new[] { "Open", "Close" }, t_leaf.triggers);
		Assert.True(t_door.closed);

		// Past the first judge without answering: the next door stays shut.
		Play.WalkTo(t_scene, 26f);
		Assert.True(t_locked.closed);
		Assert.Empty(t_locked_leaf.triggers);

		// Back to the judge, answer him, and come to the door again.
		WalkBackTo(t_scene, 22f);
		Play.Button("TopAnswer");
		Play.WalkTo(t_scene, 26f);
		Assert.Equal(new[] { "Open" }, t_locked_leaf.triggers);
		Assert.False(t_locked.closed);
	}

	[Fact]
	public void DoorLeftOnItsFrontSideStaysOpen()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		Play.WalkTo(t_scene, 10f);
		WalkBackTo(t_scene, 9f);
		Assert.False(t_scene.doors[0].closed);
		Assert.DoesNotContain("Close", t_scene.doors[0].transform.GetChild(0).GetComponent<Animator>().triggers);
	}

	[Fact]
	public void LogoFadesInAndOutAfterTheFirstDoorOpens()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		Material[] t_materials = t_scene.logo.GetComponent<Renderer>().materials;
		// True only when every material's _Opacity equals v exactly, so each fade must land
		// exactly on its target.
		System.Func<float, bool> t_all = v => t_materials.All(m => m.GetFloat("_Opacity") == v);

		// After the door opens, opacity is still 0 a second later, reaches 1 within a further 3.5
		// s, holds there for 2.5 s, then returns to 0 within 4 s.
		Play.WalkTo(t_scene, 10f);
		Engine.Play(1f);
		Assert.True(t_all(0f));
		Assert.True(Play.Until(() => t_all(1f), 3.5f));
		Engine.Play(2.5f);
		Assert.True(t_all(1f));
		Assert.True(Play.Until(() => t_all(0f), 4f));
	}

	[Fact]
	public void JudgesAskTheirQuestionsAndAnswersAddUp()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		FQuestionManager t_questions = Singleton.Instance.QuestionManager;
		FUIQuestionManager t_ui = t_scene.question_ui;

		Play.WalkTo(t_scene, 17f);
		Assert.True(t_ui.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal("Why have you come before us?", Label(t_ui.question_panel));
		// The answers fade in on their own CanvasGroup after the question shows, so their labels
		// are read only once its alpha reaches 1.
		Assert.True(Play.Until(() => t_ui.answers_panel.GetComponent<CanvasGroup>().alpha >= 1f, 7f));
		// Each label is the answer text with its number and a dot in front: top is 1, left is 2
		// and right is 3.
		Assert.Equal("1. I was called here.", Label(t_ui.top_answer_panel));
		Assert.Equal("2. I am lost.", Label(t_ui.left_answer_panel));
		Assert.Equal("3. I came to confess.", Label(t_ui.right_answer_panel));
		Play.Button("TopAnswer");
		Assert.False(t_scene.judges[0].can_interact);
		Assert.True(t_scene.doors[1].can_interact);

		// The second judge offers the chosen answer's follow-ups.
		Play.WalkTo(t_scene, 33f);
		Assert.Equal("1. I took what was not mine.", Label(t_ui.top_answer_panel));
		Play.Button("TopAnswer");
		// The crime comes from the chosen follow-up; the theft answer also carries an evilness
		// modifier of 2.
		Assert.Equal("theft", t_questions.crime_done);
		Play.WalkTo(t_scene, 49f);
		Play.Button("RightAnswer");
		Assert.True(t_questions.doubt);

		// The fourth judge asks question 3 with the regret answers; its crime is empty.
		Play.WalkTo(t_scene, 65f);
		Assert.Equal("Do you regret it?", Label(t_ui.question_panel));
		Assert.Equal("2. No.", Label(t_ui.left_answer_panel));
		Play.Button("LeftAnswer");
		// The sum is traced from the chosen answers: theft adds 2, the third judge's right answer
		// (the third follow-up) adds 0, and the left regret answer (the second) adds 3, giving 5.
		Assert.Equal(2 + 0 + 3, t_questions.subject_evilness);
		Assert.Equal("theft", t_questions.crime_done);
		Assert.Equal(4, t_questions.index_question);
		Assert.False(t_scene.judges[3].can_interact);
		Assert.True(t_scene.doors[4].can_interact);

		// A judge met after the fourth answer hands over to the final judge, whose answers count
		// only once they are shown.
		t_scene.judges[3].can_interact = true;
		t_scene.judges[3].OnEnterRange();
		// This answer only hands over, so final_answer stays empty; the final judge's answers
		// count once his question becomes active, up to 15 s later.
		Play.Button("LeftAnswer");
		Assert.Equal(string.Empty, t_questions.final_answer);
		Assert.True(Play.Until(() => t_questions.active, 15f));
		Play.Button("LeftAnswer");
		Assert.Equal("Punishment.", t_questions.final_answer);
	}

	[Fact]
	public void LeavingAJudgeUnansweredHidesTheQuestionAndLaterAnswersDoNotCount()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		GameObject t_panel = t_scene.question_ui.transform.GetChild(0).gameObject;
		Play.WalkTo(t_scene, 17f);
		// Stepping back to z=16 right after entering at z=17 leaves the panel up at first, and it
		// goes within 1.5 s.
		WalkBackTo(t_scene, 16f);
		Assert.True(t_panel.activeSelf);
		Assert.True(Play.Until(() => !t_panel.activeSelf, 1.5f));

		// An answer tapped after the panel has gone changes nothing: the index stays 0, judge 0
		// can still be met and doors[1] stays locked.
		Play.Button("TopAnswer");
		Assert.Equal(0, Singleton.Instance.QuestionManager.index_question);
		Assert.True(t_scene.judges[0].can_interact);
		Assert.False(t_scene.doors[1].can_interact);
	}

	[Fact]
	public void DialogueFileFillsTheManagers()
	{
		// Nothing but a single step follows the build, and that step is enough for the dialogue
		// file to fill every manager.
		GameScene.Build();
		Engine.Step();
		FQuestionManager t_questions = Singleton.Instance.QuestionManager;
		FFinalJudgeManager t_final = Singleton.Instance.FinalJudge;

		Assert.Equal(5, t_questions.list_questions.Count);
		Assert.Equal("What do you deserve?", t_questions.list_questions[4]);
		Assert.Equal(new[] { "I was called here.", "I am lost.", "I came to confess." }, t_questions.list_answers_initials.Select(a => a.text_answer));
		FAnswer t_theft = t_questions.list_answers_initials[0].list_answers[0];
		Assert.Equal(("I took what was not mine.", "theft", 2), (t_theft.text_answer, t_theft.crime, t_theft.evilness_modifier));
		// The theft answer's own follow-ups carry modifiers 2, -1 and 0, and only the third one
		// restarts; the regret answers have the same shape.
		Assert.Equal(new[] { 2, -1, 0 }, t_theft.list_answers.Select(a => a.evilness_modifier));
		Assert.Equal(new[] { false, false, true }, t_theft.list_answers.Select(a => a.restart));
		Assert.Equal(new[] { -2, 3, 0 }, t_questions.list_answers_regret.Select(a => a.evilness_modifier));
		Assert.True(t_questions.list_answers_regret[2].restart);

		Assert.Equal(new[] { "Step forward, initiate.", "The judges have spoken of you." }, t_final.ListSentencesInitial);
		Assert.Equal(new[] { "We have heard enough.", "Take off your mask, initiate." }, t_final.ListSentencesFinal);
		Assert.Equal(new[] { "Mercy.", "Punishment.", "Whatever you decide." }, t_final.ListAnswerFinal.Select(a => a.text_answer));
		Assert.Equal(new[] { -1, 1, 0 }, t_final.ListAnswerFinal.Select(a => a.evilness_modifier));
		Assert.Equal(new[] { "Let us begin again." }, Singleton.Instance.GameManager.list_sentences);
	}

	// Not XML at all; and XML whose first sections read but whose later ones are missing.
	[Theory]
	[InlineData("<main>")]
	[InlineData("<main><ListaRespuestas><Respuesta text='a'/></ListaRespuestas><ListaPreguntas><Pregunta text='q'/></ListaPreguntas></main>")]
	public void MalformedDialogueFileFillsNoManager(string _xml)
	{
		GameScene.Build();
		// The asset is swapped before the first step, so the managers are filled from this text
		// instead of the scene's own file.
		Object.FindObjectsOfType<TestingXML>()[0].xml_text_asset = new TextAsset(_xml);
		Engine.Step();
		FQuestionManager t_questions = Singleton.Instance.QuestionManager;
		// The second input has readable answer and question sections, yet every list stays empty,
		// so nothing from a partly missing file is kept; list_answers_initials stays null while
		// the others are empty lists.
		Assert.Empty(t_questions.list_questions);
		Assert.Null(t_questions.list_answers_initials);
		Assert.Empty(t_questions.list_answers_regret);
		Assert.Empty(Singleton.Instance.FinalJudge.ListSentencesInitial);
		Assert.Empty(Singleton.Instance.FinalJudge.ListAnswerFinal);
		Assert.Empty(Singleton.Instance.GameManager.list_sentences);
	}

	[Fact]
	public void JudgeTalksOnKeysWithSomeoneInsideAndFacesThePlayer()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		Transform t_player = t_scene.player.transform;
		FInteractiveJudge t_judge = t_scene.judges[0];
		AudioSource t_voice = t_judge.GetComponent<AudioSource>();
		Animator t_animator = t_judge.GetComponent<Animator>();

		Play.Key(KeyCode.F1);
		Assert.False(t_voice.isPlaying || t_animator.GetBool("Talking"));

		Play.WalkTo(t_scene, 17f);
		Play.Key(KeyCode.F1);
		// Inside judge 0's range, F1 starts his voice and sets his Talking flag, while the next
		// judge stays silent.
		Assert.True(t_voice.isPlaying && t_animator.GetBool("Talking"));
		Assert.False(t_scene.judges[1].GetComponent<AudioSource>().isPlaying);
		Play.Key(KeyCode.F2);
		Assert.False(t_voice.isPlaying || t_animator.GetBool("Talking"));

		Transform t_root = t_judge.transform.parent;
		Assert.True(Vector3.Angle(t_root.forward, t_player.position - t_root.position) < 1f);
		Transform t_head = t_judge.transform.GetChild(0);
		Assert.True(Vector3.Angle(t_head.forward, t_player.position - t_head.position) < 3f);
	}

	[Fact]
	public void HeadTurnsOnlyWithinItsAngleAndWhileItHasTo()
	{
		// The judge stops turning to the player, who starts behind him.
		GameScene t_scene = GameScene.Build();
		t_scene.judges[0].GetComponent<FJudgeController>().Staring = false;
		Play.Intro(t_scene);
		Transform t_head = t_scene.judges[0].transform.GetChild(0);
		Engine.Play(1f);
		// Staring is turned off before the intro runs, and a second after control is handed over
		// the head still has exactly the identity rotation.
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, t_head.rotation));

		Play.WalkTo(t_scene, 26f);
		Engine.Play(2f);
		// Once the player stands ahead of judge 0 at z=26, the head aims at him within 2° after 2
		// s.
		Assert.True(Vector3.Angle(t_head.forward, t_scene.player.transform.position - t_head.position) < 2f);

		// Stopped, it holds its rotation while the player steps aside; told to follow, it turns.
		SBoneModifier t_bone = t_head.GetComponent<SBoneModifier>();
		t_bone.StopRotating();
		Quaternion t_held = t_head.rotation;
		Input.SetAxis("Horizontal", -1f);
		Engine.Play(1.5f);
		Input.SetAxis("Horizontal", 0f);
		Engine.Play(2f);
		Assert.Equal(0f, Quaternion.Angle(t_held, t_head.rotation));
		t_bone.FollowTarget(t_scene.player.transform, 1f);
		Engine.Play(3f);
		Assert.True(Vector3.Angle(t_head.forward, t_scene.player.transform.position - t_head.position) < 2f);
	}
}
