using UnityEngine;
using System.Collections.Generic;

// Gestiona preguntas y respuestas.
// Las preguntas las he escrito en la inspector, 
// en orden. Si se quieren añadir, hay que seguir 
// el mismo patron de respuestas. Luego gestiono
// cada respuesta, sus acciones y su nivel de ofensa,
// crimen y miserces para realizar la evaluacion final
// y caso de crimen.
// De esta manera, simplemente puedo cambiar el texto en
// inspector y evitar rehacer el proyecto o codigo.
public class FQuestionManager : MonoBehaviour {
	public List<string> list_questions = new List<string>();
    public int index_question;
    public FAnswer current_answer;
    private List<FAnswer> list_answers;
    public List<FAnswer> list_answers_regret = new List<FAnswer>();
    private FInteractiveJudge actual_judge;
    public string crime_done = string.Empty;

    // Es un inicializador, el rato que pongo las respuestas,
    // para poder volver a repregar.
    public List<FAnswer> list_answers_initials;
    public string final_answer = string.Empty;

    public int subject_evilness;
    public bool doubt;

    public bool active;

	void Awake ()
	{
		Singleton.Instance.QuestionManager = this;
	}

	void Start ()
	{
		
	}

	void Update () 
	{
        if (Input.GetButtonUp("TopAnswer"))
        {
            OnInputTopAnswerDown();
        }

        if (Input.GetButtonUp("LeftAnswer"))
        {
            OnInputLeftAnswerDown();
        }

        if (Input.GetButtonUp("RightAnswer"))
        {
            OnInputRightAnswerDown();
        }
	}


    public void SetAnswers(List<FAnswer> _list)
    {
        Debug.Log("Seteo answers");
        list_answers = _list;
    }

    public void SetQuestions(List<string> _list)
    {
        list_questions = _list;
    }

    public void SetAnswerRegret(List<FAnswer> _list_regret)
    {
        list_answers_regret = _list_regret;
    }

    public void StartQuestion(FInteractiveJudge _judge)
    {
        actual_judge = _judge;
        // Indices 0 to 2 use the answers set by the previous answer; 3 swaps in the regret set; 4
        // hands over to the final judge.
        if (index_question <= 2)
        {
            Singleton.Instance.UI_Question.ShowQuestionUI(list_questions[index_question],list_answers);
        }
        else if(index_question == 3)
        {
            // Stored as well as shown, so AnswerDone indexes the regret answers on this question.
            list_answers = list_answers_regret;
            Singleton.Instance.UI_Question.ShowQuestionUI(list_questions[index_question],list_answers_regret);
        }
        else if(index_question == 4)
        {
            Singleton.Instance.FinalJudge.StartDialogue();
            // The final answers are stored but not shown here; ShowFinalAnswer displays them later
            // with the same list.
            list_answers = Singleton.Instance.FinalJudge.ListAnswerFinal;
            // Not active yet: ShowFinalAnswer sets it once the answers are shown.
            return;
        }

        active = true;
    }

    public void ShowFinalAnswer()
    {
        list_answers = Singleton.Instance.FinalJudge.ListAnswerFinal;
        Singleton.Instance.UI_Question.ShowQuestionUI(list_questions[4],list_answers);
        // Forced to 4 so AnswerDone takes the final branch whatever index the flow reached.
        index_question = 4;
        active = true;
    }

    public void Reset()
    {
        index_question = 0;
        // Restores the first question's answers, because each answer replaces list_answers with
        // its follow-ups.
        list_answers = list_answers_initials;
        crime_done = string.Empty;
        final_answer = string.Empty;
        subject_evilness = 0;
        doubt = false;
    }

    public void HideQuestions()
    {
        Singleton.Instance.UI_Question.HideQuestionsUI();
        active = false;
    }

    public void HideQuestions(int _index)
    {
        Singleton.Instance.UI_Question.HideQuestionsUI(_index);
        active = false;
    }

    public void OnInputTopAnswerDown()
    {
        AnswerDone(0);
    }
    public void OnInputLeftAnswerDown()
    {
        AnswerDone(1);
    }
    public void OnInputRightAnswerDown()
    {
        AnswerDone(2);
    }

    private void AnswerDone(int _index)
    {        
        Debug.Log("Answerdone "+_index);

        // Button presses arrive every frame from Update and from the player; without this guard
        // they would count while no question is shown.
        if (!active)
        {
            return;        
        }
        if (index_question == 4) // El caso final
        {
            // Only the text is kept here; the final answer adds no evilness and records no crime.
            final_answer = list_answers[_index].text_answer;
            Singleton.Instance.FinalJudge.StartFinalDialogue();
            HideQuestions(_index);
        }
        else
        {
            current_answer = list_answers[_index];
            if (current_answer.restart)
            {
                // El juez duda, te da otra oportunidad
                doubt = true;
                Debug.Log("restart");
            }

            if (!string.IsNullOrEmpty(current_answer.crime))
            {
                // A later answer with a crime overwrites an earlier one; an empty crime keeps the
                // previous value.
                crime_done = current_answer.crime;
                Debug.Log("the crime done is " + current_answer.crime);
            }

            // The guilt score is a plain sum, for example answers of +2, -1 and +3 give 4.
            subject_evilness += current_answer.evilness_modifier;
            Debug.Log(" Evilness "+ subject_evilness+" modify by "+ current_answer.evilness_modifier);
            actual_judge.can_interact = false;
            actual_judge.UnlockDoor();
            index_question++;
            HideQuestions(_index);

            // Must come after the judge and hide calls; the next question uses the chosen answer's
            // own follow-up list.
            list_answers = current_answer.list_answers;
        }

    }
}
