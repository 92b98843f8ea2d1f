/// <summary>
/// Holder of text strings for score, continue, skip, best score, level and bonus.
/// </summary>
public class LanguageTexts
{
	public string Score;
	public string Continue;
	public string Skip;
	public string BestScore;
	public string Level;
	public string Bonus;
}
