public enum LanguageName
{
	English,
	Korean,
	Vietnamese
}
