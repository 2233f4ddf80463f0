using System.Collections.Generic;

/// <summary>
/// One answer to a judge's question, with what it adds to the judgement and the answers that
/// follow it.
/// </summary>
[System.Serializable]
public class FAnswer
{
	public string text_answer;
	public string crime = string.Empty;
	public int evilness_modifier;
	public bool restart;
	public List<FAnswer> list_answers = new List<FAnswer>();

	public FAnswer(string _text)
	{
		text_answer = _text;
	}
}
