/*
 * Reads an XML text asset once in Start and hands the parsed lists to the shared Singleton
 * managers. Under the root element "main" it reads a tree of answers, question texts, regret
 * answers, final-judgement answers and three lists of sentences. RecursiveIteration builds the
 * answer tree. Each list is built locally and assigned to QuestionManager, GameManager or
 * FinalJudge at the end of Start, so those objects receive the data only after this component has
 * started. Each section that is read must exist under "main", and each of its items needs a "text"
 * attribute.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;


public class TestingXML : MonoBehaviour
{
    /// <summary>
    /// Source XML; Start parses the asset's text content.
    /// </summary>
    public TextAsset xml_text_asset = new TextAsset();
    private XmlDocument xml_text = new XmlDocument();

    private string language = "english";

    /// <summary>
    /// Root answers, one per top-level Respuesta element; RecursiveIteration fills their subtrees.
    /// </summary>
    private List<FAnswer> list_answer_posibilities = new List<FAnswer>();
    

    // Use this for initialization
    void Start ()
    {
        // With no resolver, loading does not fetch external resources such as DTDs or external
        // entities.
        xml_text.XmlResolver = null;
        xml_text.LoadXml(xml_text_asset.text);
        // FirstChild is the document's first node. That is the XML declaration when one exists,
        // and a declaration has no children, so the loop below logs nothing; otherwise it is the
        // root element.
        XmlNode node = xml_text.FirstChild;
        XmlNode list_answers = xml_text.SelectSingleNode("main").SelectSingleNode("ListaRespuestas");

        for (int i = 0; i < xml_text.ChildNodes.Count; i++)
        {
        }
        if (node.HasChildNodes)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                Debug.Log("iterate node");
                Debug.Log(node.ChildNodes[i].InnerText);
            }
        }
        // SelectNodes with a bare name matches only direct children, so only first-level Respuesta
        // elements become roots here.
        for (int i = 0; i < list_answers.SelectNodes("Respuesta").Count; i++)
        {
            FAnswer current_respuesta = new FAnswer(list_answers.SelectNodes("Respuesta")[i].Attributes["text"].Value);

            // RecursiveIteration reassigns the root's text from the same attribute, then attaches
            // its nested answers.
            RecursiveIteration(list_answers.SelectNodes("Respuesta")[i], current_respuesta);
            
            list_answer_posibilities.Add(current_respuesta);
        }

        XmlNode list_questions = xml_text.SelectSingleNode("main").SelectSingleNode("ListaPreguntas");
        List<string> list_questions_texts = new List<string>();

        for (int i = 0; i < list_questions.SelectNodes("Pregunta").Count; i++)
        {
            list_questions_texts.Add(list_questions.SelectNodes("Pregunta")[i].Attributes["text"].Value);
        }
        XmlNode list_answers_regret = xml_text.SelectSingleNode("main").SelectSingleNode("ListaRespuestasArrepentirse");
        List<FAnswer> list_answers_regret_load = new List<FAnswer>();
        for (int i = 0; i < list_answers_regret.SelectNodes("Arrepentimiento").Count; i++)
        {
            FAnswer temp_reg = new FAnswer(list_answers_regret.SelectNodes("Arrepentimiento")[i].Attributes["text"].Value);
            // The "evil" attribute is optional. Convert.ToInt32 parses it as a decimal integer;
            // when it is absent, the FAnswer keeps its own default.
            if (list_answers_regret.SelectNodes("Arrepentimiento")[i].Attributes["evil"] != null)
            {
                temp_reg.evilness_modifier = System.Convert.ToInt32(list_answers_regret.SelectNodes("Arrepentimiento")[i].Attributes["evil"].Value);
                Debug.Log("has crime ");
            }

            // Convert.ToBoolean accepts only "True" or "False", ignoring case and surrounding
            // whitespace; any other text throws FormatException.
            if (list_answers_regret.SelectNodes("Arrepentimiento")[i].Attributes["restart"] != null)
            {
                temp_reg.restart = System.Convert.ToBoolean(list_answers_regret.SelectNodes("Arrepentimiento")[i].Attributes["restart"].Value);
                Debug.Log("has crime ");
            }
            list_answers_regret_load.Add(temp_reg);

        }

        // Final-judgement answers read only "text" and "evil"; any "restart" attribute here is
        // ignored.
        XmlNode list_answers_final_judgement = xml_text.SelectSingleNode("main").SelectSingleNode("ListaRespuestaFinal");
        List<FAnswer> list_answer_final_judgement = new List<FAnswer>();
        for (int i = 0; i < list_answers_final_judgement.SelectNodes("RespuestaFinal").Count; i++)
        {
            FAnswer temp_reg = new FAnswer(list_answers_final_judgement.SelectNodes("RespuestaFinal")[i].Attributes["text"].Value);
            if (list_answers_final_judgement.SelectNodes("RespuestaFinal")[i].Attributes["evil"] != null)
            {
                temp_reg.evilness_modifier = System.Convert.ToInt32(list_answers_final_judgement.SelectNodes("RespuestaFinal")[i].Attributes["evil"].Value);

            }
            list_answer_final_judgement.Add(temp_reg);

        }


        XmlNode list_dialog_judge = xml_text.SelectSingleNode("main").SelectSingleNode("DialogoFinal");
        List<string> list_dialog_judge_text = new List<string>();

        for (int i = 0; i < list_dialog_judge.SelectNodes("FraseDialogoFinal").Count; i++)
        {
            list_dialog_judge_text.Add(list_dialog_judge.SelectNodes("FraseDialogoFinal")[i].Attributes["text"].Value);
        }

        // The opening sentences come from Frase children of DialogoFinalInicio; the closing ones
        // above come from FraseDialogoFinal.
        XmlNode list_dialog_chair = xml_text.SelectSingleNode("main").SelectSingleNode("DialogoFinalInicio");
        List<string> list_dialog_chair_text = new List<string>();

        for (int i = 0; i < list_dialog_chair.SelectNodes("Frase").Count; i++)
        {
            list_dialog_chair_text.Add(list_dialog_chair.SelectNodes("Frase")[i].Attributes["text"].Value);
        }


        XmlNode dialog_restart = xml_text.SelectSingleNode("main").SelectSingleNode("RespuestaRestart");
        List<string> list_dialog_restart_text = new List<string>();

        for (int i = 0; i < dialog_restart.SelectNodes("Frase").Count; i++)
        {
            list_dialog_restart_text.Add(dialog_restart.SelectNodes("Frase")[i].Attributes["text"].Value);
        }

        // The same list object is stored in list_answers_initials and passed to SetAnswers.
        Singleton.Instance.QuestionManager.list_answers_initials = list_answer_posibilities;

        Singleton.Instance.QuestionManager.SetAnswers(list_answer_posibilities);
        Singleton.Instance.QuestionManager.SetAnswerRegret(list_answers_regret_load);
        Singleton.Instance.QuestionManager.SetQuestions(list_questions_texts);
        
        // Sentences from RespuestaRestart go to GameManager rather than to the judge.
        Singleton.Instance.GameManager.list_sentences = list_dialog_restart_text;
        Singleton.Instance.FinalJudge.ListSentencesInitial = list_dialog_chair_text;
        Singleton.Instance.FinalJudge.ListSentencesFinal = list_dialog_judge_text;
        Singleton.Instance.FinalJudge.ListAnswerFinal = list_answer_final_judgement;


    }
    /// <summary>
    /// Builds the answer tree depth-first. For each direct Respuesta child of _parent it creates an
    /// FAnswer, copying the optional "crime" as a string, "evil" as an int and "restart" as a bool.
    /// It appends that answer to _answer.list_answers and then recurses into the child. For
    /// example, Respuesta A containing B, which contains C, gives A.list_answers = [B] and
    /// B.list_answers = [C]. The recursion depth equals the XML nesting depth.
    /// </summary>
    void RecursiveIteration(XmlNode _parent, FAnswer _answer)
    {
        _answer.text_answer = _parent.Attributes["text"].Value;
        // A leaf element has no direct Respuesta child, so SelectSingleNode returns null and the
        // recursion stops.
        if (_parent.SelectSingleNode("Respuesta") != null)
        {
            
            for (int i = 0; i < _parent.SelectNodes("Respuesta").Count; i++)
            {
                FAnswer temp_respuesta = new FAnswer(_parent.SelectNodes("Respuesta")[i].Attributes["text"].Value);

                if (_parent.SelectNodes("Respuesta")[i].Attributes["crime"] != null)
                {
                    temp_respuesta.crime = _parent.SelectNodes("Respuesta")[i].Attributes["crime"].Value;
                    Debug.Log("has crime ");
                }
                if (_parent.SelectNodes("Respuesta")[i].Attributes["evil"] != null)
                {
                    temp_respuesta.evilness_modifier = System.Convert.ToInt32(_parent.SelectNodes("Respuesta")[i].Attributes["evil"].Value);
                    Debug.Log("has evil "+temp_respuesta.evilness_modifier);
                }

                if (_parent.SelectNodes("Respuesta")[i].Attributes["restart"] != null)
                {
                    temp_respuesta.restart = System.Convert.ToBoolean(_parent.SelectNodes("Respuesta")[i].Attributes["restart"].Value);
                    Debug.Log("has evil " + temp_respuesta.evilness_modifier);
                }
                _answer.list_answers.Add(temp_respuesta);
                RecursiveIteration(_parent.SelectNodes("Respuesta")[i], temp_respuesta);
            }
        }

    }
	// Update is called once per frame
	void Update () {
		
	}
}
