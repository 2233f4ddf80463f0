/*
 * Shows a list of sentences one at a time on a panel, then runs an optional callback. Each
 * sentence cycles through fade in, a 0.1 second wait, fade out, a 0.2 second wait and
 * NextSentence, which loads the next text or finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FUIFinalJudge : MonoBehaviour {

	public FAlphaTweens alpha_panel;

	int index_show;

	 List<string> list_sentences = new List<string>();

	 UnityEngine.Events.UnityAction callback;

	void Awake()
	{
		Singleton.Instance.FinalUI = this;
		transform.GetChild(0).gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowSentences(List<string> _list, UnityEngine.Events.UnityAction _callback = null)
	{
		index_show = 0;

		transform.GetChild(0).gameObject.SetActive(true);

		// An empty list leaves the panel shown and keeps the previous callback.
		if(_list.Count <= 0)
			return;

		callback = _callback;

		// Keeps the caller's list itself, not a copy.
		list_sentences = _list;

		alpha_panel.GetComponent<CanvasGroup>().alpha = 0;

		alpha_panel.GetComponentInChildren<Text>().text = _list[0];
		
		alpha_panel.SetCallbackOnFinished(FadeInFinish);
		alpha_panel.AlphaToTarget(1,1,0);
	}

	void FadeInFinish()
	{
		Invoke("FadeOut",0.1f);
	}

	void FadeOut()
	{
		alpha_panel.SetCallbackOnFinished(FadeOutFinish);
		alpha_panel.AlphaToTarget(0,1,LengthToSeconds(list_sentences[index_show]));
	}

	void FadeOutFinish()
	{
		Invoke("NextSentence",0.2f);
	}

	void NextSentence()
	{
		if(index_show+1 < list_sentences.Count)
		{
			index_show++;
			
			alpha_panel.GetComponentInChildren<Text>().text = list_sentences[index_show];
			
			alpha_panel.SetCallbackOnFinished(FadeInFinish);
			alpha_panel.AlphaToTarget(1,1,0);
		}
		else
		{
			SentencesFinish();
		}
	}

	void SentencesFinish()
	{
		if(callback != null)
			callback();

		Debug.Log("End sentences");
	}

	float LengthToSeconds(string _str)
	{
		// Longer sentences get more time: 37 characters give 0.75 + 2 = 2.75 seconds.
		return 0.75f + (_str.Length / 18.5f);
	}
}
