using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The final judge: opening sentences, then the final question; once it is answered the closing
/// sentences, then the mask comes off and the credits roll.
/// </summary>
public class FFinalJudgeManager : MonoBehaviour {

	private List<string> list_sentences_initial = new List<string>();
	public List<string> ListSentencesInitial
	{
		get { return list_sentences_initial; }
		set { list_sentences_initial = value; }
	}

	private List<string> list_sentences_final = new List<string>();
	public List<string> ListSentencesFinal
	{
		get { return list_sentences_final; }
		set { list_sentences_final = value; }
	}

	private List<FAnswer> list_answer_final = new List<FAnswer>();
	public List<FAnswer> ListAnswerFinal
	{
		get { return list_answer_final; }
		set { list_answer_final = value; }
	}

	void Awake()
	{
		Singleton.Instance.FinalJudge = this;
	}

	public void StartDialogue()
	{
		Singleton.Instance.FinalUI.ShowSentences(list_sentences_initial, delegate(){
			Singleton.Instance.QuestionManager.ShowFinalAnswer();
		});
	}

	public void StartFinalDialogue()
	{
		Singleton.Instance.FinalUI.ShowSentences(list_sentences_final, delegate(){
			Singleton.Instance.GameManager.PutOffMask();
			Singleton.Instance.GameManager.ShowCredits();
		});
	}
}
