/*
 * Shows a question and up to three answers on a panel, then hides them. ShowQuestionUI fades the
 * question in, and a chain of tween callbacks and 0.2 second Invoke delays then fades the question
 * out and the answer panel in. HideQuestionsUI fades either the whole panel or each answer, and
 * deactivates the root child when its tween ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FUIQuestionManager : MonoBehaviour {


	public GameObject question_panel;
	public GameObject answers_panel;

	public GameObject top_answer_panel;
	public GameObject left_answer_panel;
	public GameObject right_answer_panel;
	 List<GameObject> list_answers = new List<GameObject>();

	public float time_to_show = 1;


	void Awake()
	{
		Singleton.Instance.UI_Question = this;
		// This order sets which answer index each panel shows: 0 top, 1 left, 2 right.
		list_answers.Add(top_answer_panel);
		list_answers.Add(left_answer_panel);
		list_answers.Add(right_answer_panel);

		transform.GetChild(0).gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowQuestionUI(string _question_text, List<FAnswer> _list_answers)
	{
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 1;

		answers_panel.GetComponent<CanvasGroup>().alpha = 0;
		question_panel.GetComponent<CanvasGroup>().alpha = 0;

		question_panel.GetComponent<FAlphaTweens>().SetCallbackOnFinished(QuestionsFadeFinished);
		question_panel.GetComponent<FAlphaTweens>().AlphaToTarget(1,time_to_show,0);

		// Each answer index maps to one of the three panels, so _list_answers may hold at most
		// three entries; unused panels keep their earlier text and alpha.
		for(int i = 0; i < _list_answers.Count; i++)
		{
			// Mouse input numbers the answers 1., 2., 3.; other input labels them Y, X and B in
			// panel order.
			if(Singleton.Instance.InputManager.actual_type == InputManager.INPUT_TYPE.MOUSE)
			{
				string num = (i+1).ToString() + ". ";
				list_answers[i].GetComponentInChildren<Text>().text = num + _list_answers[i].text_answer;
			}
			else
			{
				string type = string.Empty;
				if(i == 0)
					{type = "Y. ";}
				else if(i == 1)
					{type = "X. ";}
				else if(i == 2)
					{type = "B. ";}
			
				list_answers[i].GetComponentInChildren<Text>().text = type + _list_answers[i].text_answer;
			}

			list_answers[i].GetComponent<CanvasGroup>().alpha = 1;
		}

		question_panel.GetComponentInChildren<Text>().text = _question_text;
	}

	public void HideQuestionsUI()
	{
		// Returns when the UI is already hidden, so repeated calls start no new tween.
		if(!transform.GetChild(0).gameObject.activeInHierarchy)
			return;

		transform.GetChild(0).GetComponent<FAlphaTweens>().AlphaToTarget(0,time_to_show,0);
		transform.GetChild(0).GetComponent<FAlphaTweens>().SetCallbackOnFinished(DeactivateUI);

	}

	public void HideQuestionsUI(int _index_answer)
	{
		if(!transform.GetChild(0).gameObject.activeInHierarchy)
			return;

		for(int i = 0; i < list_answers.Count; i++)
		{
			// Only the chosen answer's tween deactivates the UI, over 2 seconds; with time_to_show
			// 1 the others fade in 0.5 seconds. An index outside 0..2 leaves the root active.
			if(i == _index_answer)
			{
				list_answers[i].gameObject.GetComponent<FAlphaTweens>().AlphaToTarget(0,2,0);
				list_answers[i].gameObject.GetComponent<FAlphaTweens>().SetCallbackOnFinished(DeactivateUI);
			}
			else
			{
				list_answers[i].gameObject.GetComponent<FAlphaTweens>().AlphaToTarget(0,time_to_show * 0.5f,0);
			}
		}

	}

	void DeactivateUI()
	{
		transform.GetChild(0).gameObject.SetActive(false);
	}

	void QuestionsFadeFinished()
	{
		Debug.Log("start fade out questions");
		Invoke("StartFadeOutQuestions",0.2f);

	}

	void StartFadeOutQuestions()
	{
		question_panel.GetComponent<FAlphaTweens>().AlphaToTarget(0,time_to_show,2);
		question_panel.GetComponent<FAlphaTweens>().SetCallbackOnFinished(QuestionsFadeOutFinished);
	}

	void QuestionsFadeOutFinished()
	{
		Invoke("StartFadeInAnswers",0.2f);
		Debug.Log("finish fade out questions");

	}

	void StartFadeInAnswers()
	{
		answers_panel.GetComponent<FAlphaTweens>().SetCallbackOnFinished(FadeInAnswersFinished);
		answers_panel.GetComponent<FAlphaTweens>().AlphaToTarget(1,time_to_show,0);
	}

	void FadeInAnswersFinished()
	{

	}
}
