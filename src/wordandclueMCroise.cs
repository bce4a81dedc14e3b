/// <summary>
/// Pairs a question's first answer text as the word and its first question text as the clue,
/// keeping the question itself for later display.
/// </summary>
public class wordandclueMCroise
{
    public string word { get; set; }
    public string clue { get; set; }

    public QuestionEnLigne localQuestion;

    public wordandclueMCroise(QuestionEnLigne inQuestion)
    {
        this.word = inQuestion.reponses[0].texte;
        this.clue = inQuestion.question[0].texte;
        localQuestion = inQuestion;
    }
}
