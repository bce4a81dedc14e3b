/// <summary>
/// Types d'usage (TypeUsage.ID) des questions QCM : quiz (1) et les deux autres types que
/// l'outil de modification par ChatGPT traite comme des QCM (52 et 39).
/// </summary>
public enum InfoTypeUsageQuestion
{
    QUIZ = 1,
    SPACIAL = 52,
    PERSO = 39
}
